using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using EvnoVo.Audio;
using EvnoVo.Common;

namespace EvnoVo.ScreenManagerGroup
{
    /// <summary>
    /// Keeps the stack of screens, updates and draws them, and hands input to the top screen that
    /// is coming on or active. Holds what the screens share: the sprite batch, the sprite sheet,
    /// the font and the audio manager.
    /// </summary>
    public class ScreenManager : DrawableGameComponent
    {
        public static AudioManager audioManager;

        List<GameScreen> screens = new List<GameScreen>();
        List<GameScreen> screensToUpdate = new List<GameScreen>();
        bool isInitialized;

        public SpriteBatch SpriteBatch { get; private set; }
        public Texture2D SpriteSheet { get; private set; }
        public SpriteFont Font { get; private set; }
        public InputState Input { get; set; } = new InputState();

        public ScreenManager(Game game)
            : base(game)
        {
            audioManager = new AudioManager(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, game.Content.RootDirectory, "Sounds"));
        }

        public override void Initialize()
        {
            base.Initialize();
            isInitialized = true;
        }

        protected override void LoadContent()
        {
            Global.DeviceWidth = GraphicsDevice.PresentationParameters.BackBufferWidth;
            Global.DeviceHeight = GraphicsDevice.PresentationParameters.BackBufferHeight;

            SpriteBatch = new SpriteBatch(GraphicsDevice);
            Font = Game.Content.Load<SpriteFont>("Fonts/MenuFont");
            SpriteSheet = Texture2D.FromFile(GraphicsDevice, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Game.Content.RootDirectory, "Textures", "SpriteSheet.png"));

            foreach (GameScreen screen in screens)
            {
                screen.LoadContent();
            }
        }

        public override void Update(GameTime gameTime)
        {
            Input.Update();

            screensToUpdate.Clear();
            screensToUpdate.AddRange(screens);

            // No screen is a popup, so the top screen that is coming on or active both takes the
            // input and covers every screen below it.
            bool coveredByOtherScreen = false;

            while (screensToUpdate.Count > 0)
            {
                GameScreen screen = screensToUpdate[screensToUpdate.Count - 1];
                screensToUpdate.RemoveAt(screensToUpdate.Count - 1);

                screen.Update(gameTime, coveredByOtherScreen, coveredByOtherScreen);

                if (!coveredByOtherScreen && (screen.ScreenState == ScreenState.TransitionOn || screen.ScreenState == ScreenState.Active))
                {
                    screen.HandleInput(Input);
                    coveredByOtherScreen = true;
                }
            }
        }

        public override void Draw(GameTime gameTime)
        {
            foreach (GameScreen screen in screens)
            {
                if (screen.ScreenState != ScreenState.Hidden)
                {
                    screen.Draw(gameTime);
                }
            }
        }

        /// <summary>
        /// Adds a screen on top; its content loads now, or with the manager's own once the
        /// graphics device exists.
        /// </summary>
        public void AddScreen(GameScreen screen, PlayerIndex? controllingPlayer)
        {
            screen.ControllingPlayer = controllingPlayer;
            screen.ScreenManager = this;
            screen.IsExiting = false;

            if (isInitialized)
            {
                screen.LoadContent();
            }

            screens.Add(screen);
        }

        public void RemoveScreen(GameScreen screen)
        {
            screens.Remove(screen);
            screensToUpdate.Remove(screen);
        }

        public GameScreen[] GetScreens()
        {
            return screens.ToArray();
        }
    }
}
