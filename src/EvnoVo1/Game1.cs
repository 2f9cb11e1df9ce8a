using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using EvnoVo;
using EvnoVo.Common;
using EvnoVo.GraphicsProcessing;
using EvnoVo.ScreenManagerGroup;

namespace EvnoVo1
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        ScreenManager screenManager;
        public static ContentManager ContentStatic;

        public Game1()
        {
            // Content is a reference, so ContentStatic also sees the RootDirectory set on the next
            // line.
            ContentStatic = Content;            
            Content.RootDirectory = "Content";

            Console.WriteLine("LoadConfigData starting...\n");
            // This must follow the RootDirectory assignment because the config path is built from
            // it, giving "<application folder>/Content/Config".
            LoadConfigData(Content);
            Console.WriteLine("LoadConfigData done...\n");

            graphics = new GraphicsDeviceManager(this);
            graphics.PreferMultiSampling = false;
            graphics.PreferredBackBufferWidth = 960;
            graphics.PreferredBackBufferHeight = 544;

            screenManager = new ScreenManager(this);
            Components.Add(screenManager);

            screenManager.AddScreen(new SplashScreen("GarlarenTitle", 4000),
                null);
        }

        private void LoadConfigData(ContentManager content)
        {
            DirectoryInfo dir = new DirectoryInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, content.RootDirectory, "Config"));

            if (!dir.Exists)
            {
                // A missing config directory aborts game construction.
                throw new DirectoryNotFoundException(dir.FullName);
            }

            // Only a file named exactly Config.xml is read. If it is absent, nothing is loaded and
            // no error is raised.
            FileInfo[] xmlInfos = dir.GetFiles("*.xml*");
            foreach (FileInfo info in xmlInfos)
            {
                if (info.Name == "Config.xml")
                {
                    XmlDocument doc = new XmlDocument();
                    doc.Load(info.FullName);

                    // An absent or empty element makes SelectSingleNode or its text() return null,
                    // so .Value throws. Entries are split on commas and are not trimmed.
                    string passableTilesText = doc.SelectSingleNode("Data/GlobalSettings/PassableTiles/text()").Value;
                    string[] splitStrings = passableTilesText.Split(',');
                    Global.PassableTiles = new List<string>(splitStrings);

                    string cameraScaleText = doc.SelectSingleNode("Data/GlobalSettings/CameraScale/text()").Value;
                    string[] splitVectors = cameraScaleText.Split(',');
                    // At least three comma-separated parts are required and extra parts are
                    // ignored. For example, "2,2,1" gives Vector3(2, 2, 1). float.Parse follows
                    // the current culture.
                    Global.CameraScale = new Vector3(float.Parse(splitVectors[0]), float.Parse(splitVectors[1]), float.Parse(splitVectors[2]));

                    // Each setting must be a whole number within Int32 range, or Parse throws.
                    Global.TileSizeX = Int32.Parse(doc.SelectSingleNode("Data/GlobalSettings/TileSizeX/text()").Value);
                    Global.TileSizeY = Int32.Parse(doc.SelectSingleNode("Data/GlobalSettings/TileSizeY/text()").Value);
                    Global.ScreenWidth = Int32.Parse(doc.SelectSingleNode("Data/GlobalSettings/ScreenWidth/text()").Value);
                    Global.ScreenHeight = Int32.Parse(doc.SelectSingleNode("Data/GlobalSettings/ScreenHeight/text()").Value);
                    Global.EntityPoolSize = Int32.Parse(doc.SelectSingleNode("Data/GlobalSettings/EntityPoolSize/text()").Value);
                    Global.EventPoolSize = Int32.Parse(doc.SelectSingleNode("Data/GlobalSettings/EventPoolSize/text()").Value);

                    XmlElement root = doc.DocumentElement;

                    XmlNodeList nonTileFrames = root.SelectNodes("/Data/NonTileFrames/Frame");
                    
                    foreach(XmlNode node in nonTileFrames)
                    {
                        string id = node.Attributes["id"].Value;
                        int milliseconds = Int32.Parse(node.Attributes["milliseconds"].Value);
                        string stringToSplit = node.InnerText;
                        string[] splitString = stringToSplit.Split(',');
                        // Parts are x, y, width, height. For example, "0,32,16,16" is a 16x16
                        // rectangle at (0, 32). Fewer than four parts throws.
                        Rectangle frameToEnter = new Rectangle(Int32.Parse(splitString[0]), Int32.Parse(splitString[1]), Int32.Parse(splitString[2]), Int32.Parse(splitString[3]));

                        // Dictionary.Add throws on a duplicate frame id.
                        Global.frameDictionary.Add(id, new Frame(frameToEnter, milliseconds));
                    }

                    XmlNodeList animations = root.SelectNodes("/Data/Animations/Animation");
                    foreach (XmlNode node in animations)
                    {
                        string id = node.Attributes["id"].Value;
                        string stringToSplit = node.InnerText;
                        string[] splitString = stringToSplit.Split(',');
                        // Animation entries are stored as raw strings without checking them, and a
                        // duplicate id throws.
                        Global.animationDictionary.Add(id, new List<string>(splitString));
                    }
                }
            }

        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            // Clearing before base.Draw lets the screen manager's screens draw over the black.
            GraphicsDevice.Clear(Color.Black);

            base.Draw(gameTime);
        }
    }
}
