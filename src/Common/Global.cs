/*
 * Process-wide settings and tuning values kept as static fields, plus text layout for dialogue
 * boxes. fitTextToTextbox first wraps words into lines that fit the box width, then groups those
 * lines into pages that fit its height.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using EvnoVo.GraphicsProcessing;

namespace EvnoVo.Common
{
    public static class Global
    {
        /// <summary>
        /// Assigned outside this class and zero until then. Camera and Entity size tiles and
        /// hitboxes from these values.
        /// </summary>
        public static int TileSizeX;
        public static int TileSizeY;
        public static Vector2 ImageSize;
        public static int ScreenWidth;
        public static int ScreenHeight;
        public static int DeviceWidth;
        public static int DeviceHeight;
        public static int OffsetX;
        public static int OffsetY;
        public static int EntityPoolSize;
        public static int EventPoolSize;
        /// <summary>
        /// Null until assigned. Entity.Activate calls Contains on it for every activation.
        /// </summary>
        public static List<string> PassableTiles;
        public static List<string> LootTiles;

        public static Random random = new Random();
        public static bool OneToOne = true;
        public static bool fullScreen = false;
        public static Vector3 CameraScale;
        /// <summary>
        /// Layer depths handed to sprites. Entity.Activate picks tileLayer, passableTileLayer or
        /// hollowTileLayer.
        /// </summary>
        public static float playerLayer = .2f;
        public static float eventLayer = 0.000000001f;
        public static float tileLayer = .3f;
        public static float UILayer = .25f;
        public static float hollowTileLayer = .0000000001f;
        public static float passableTileLayer = .8f;
        public static Dictionary<string, string> flagDictionary = new Dictionary<string, string>();
        public static int walkSpeed = 10;
        public static int runSpeed = 16;
        public static int jumpSpeed = 280;
        public static int runningJumpSpeed = 65;
        public static int dragX = 190;
        public static int dragXRunning = 250;
        public static int dragY = 150;
        public static int maxVelocityX = 140;
        public static int maxVelocityXRunning = 200;
        public static int maxVelocityY = 280;
        public static int maxVelocityYRunning = 330;
        public static int accelerationY = 1200;
        public static Dictionary<string, List<string>> animationDictionary = new Dictionary<string, List<string>>();
        public static Dictionary<string, Frame> frameDictionary = new Dictionary<string, Frame>();
        public static int maxAnimationFrames = 10;

        public static List<string> fitTextToTextbox(SpriteFont gameFont, Rectangle dialogueBox, Vector2 dialogueOffset, Vector2 scale, string text)
        {
            string wrappedText = parseText(gameFont, dialogueBox, dialogueOffset, scale, text);
            return convertParsedText(gameFont, dialogueBox, dialogueOffset, scale, wrappedText);
        }

        /// <summary>
        /// Greedy word wrap. A line breaks before a word only if the line is non-empty and the line
        /// plus the word would be wider than the box minus the horizontal offset on both sides. A
        /// single word wider than the box therefore stays alone on its own line. Each line keeps a
        /// trailing space, and consecutive spaces in text produce empty words that add extra
        /// spaces.
        /// </summary>
        private static string parseText(SpriteFont gameFont, Rectangle dialogueBox, Vector2 dialogueOffset, Vector2 scale, string text)
        {
            string line = string.Empty;
            string returnString = string.Empty;
            string[] wordArray = text.Split(' ');

            foreach (string word in wordArray)
            {
                if (line.Length > 0 && gameFont.MeasureString(line + word).X
                    > dialogueBox.Width - dialogueOffset.X * 2)
                {
                    returnString = returnString + line + '\n';
                    line = string.Empty;
                }

                line = line + word + ' ';
            }

            returnString = returnString + line;

            return (returnString);
        }

        /// <summary>
        /// Splits the wrapped text back into lines and fills pages while the measured height stays
        /// under the box height minus 5 and the vertical offset. Every line is followed by a blank
        /// line. The last page is always added, so empty text still yields one page.
        /// </summary>
        private static List<string> convertParsedText(SpriteFont gameFont, Rectangle dialogueBox, Vector2 dialogueOffset, Vector2 scale, string text)
        {
            List<string> pages = new List<string>();
            string[] parsedText = text.Split('\n');
            string captured = string.Empty;

            foreach (string paragraph in parsedText)
            {
                if (gameFont.MeasureString(captured + paragraph).Y < dialogueBox.Height - 5 - dialogueOffset.Y)
                {
                    captured = captured + paragraph + "\n\n";
                }
                else
                {
                    // The line that does not fit starts the next page.
                    pages.Add(captured);
                    captured = paragraph + "\n\n";
                }
            }

            pages.Add(captured);

            return pages;
        }
    }
}
