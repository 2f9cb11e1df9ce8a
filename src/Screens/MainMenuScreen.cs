/*
 * Shows the title menu and runs a short transition before gameplay starts. The constructor builds
 * the menu entries and stops any audio. LoadContent starts the title music and creates the eye
 * sprite, a 3000 ms timer and four corner panels. Choosing Play Game only sets a flag and stores
 * the event arguments. After that, HandleInput stops passing input to the base menu, and Update
 * advances the timer, the eye and the panels until the timer is done and the gameplay screen is
 * loaded.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using EvnoVo.Common;
using EvnoVo.GraphicsProcessing;

namespace EvnoVo.Screens
{
    /// <summary>
    /// The main menu screen is the first thing displayed when the game starts up.
    /// </summary>
    class MainMenuScreen : MenuScreen
    {
        /// <summary>
        /// Eye animation for the transition; it is updated and drawn only while startGame is set.
        /// </summary>
        AnimatedSprite sprite;
        /// <summary>
        /// Four copies of the same blackout animation, one per corner, each sliding toward its
        /// quarter during the transition.
        /// </summary>
        AnimatedSprite blackoutUL;
        AnimatedSprite blackoutUR;
        AnimatedSprite blackoutLL;
        AnimatedSprite blackoutLR;
        /// <summary>
        /// Update feeds this timer the frame's elapsed milliseconds, so 3000 here covers about
        /// three seconds.
        /// </summary>
        TimerCustom eyeTimer;
        /// <summary>
        /// Set by Play Game and never cleared in this class; it gates input, timer updates and
        /// drawing of the eye.
        /// </summary>
        bool startGame;
        /// <summary>
        /// Kept so Update can pass the selecting player's index to the loading screen several
        /// frames later.
        /// </summary>
        PlayerIndexEventArgs playGameEventArgs;

        public MainMenuScreen()
            : base("")
        {
            // Create our menu entries.
            MenuEntry playGameMenuEntry = new MenuEntry("PLAY GAME", new Vector2(Global.ScreenWidth / 2.0f, 375));
            MenuEntry credits = new MenuEntry("CREDITS", new Vector2(Global.ScreenWidth / 2.0f, 400));
            MenuEntry options = new MenuEntry("OPTIONS", new Vector2(Global.ScreenWidth / 2.0f, 425));
            MenuEntry exitMenuEntry = new MenuEntry("EXIT", new Vector2(Global.ScreenWidth / 2.0f, 450));

            // Hook up menu event handlers.
            playGameMenuEntry.Selected += PlayGameMenuEntrySelected;
            credits.Selected += creditsMenuEntry_Selected;
            options.Selected += OptionsMenuEntrySelected;
            exitMenuEntry.Selected += OnCancel;

            // Add entries to the menu.
            MenuEntries.Add(playGameMenuEntry);
            MenuEntries.Add(credits);
            // Options is listed only on a 960 by 544 device, and that same case forces fullscreen
            // on, the value the options screen toggles.
            if (Global.DeviceWidth == 960 && Global.DeviceHeight == 544)
            {
                MenuEntries.Add(options);
                Global.fullScreen = true;
            }

            // Stopping sounds here, then calling PlaySoundIfNotPlaying in LoadContent, restarts
            // the title track whenever a new menu is built, such as after quitting from the pause
            // menu.
            ScreenManagerGroup.ScreenManager.audioManager.StopAllSounds();
        }

        public override void LoadContent()
        {
            base.LoadContent();
            ScreenManagerGroup.ScreenManager.audioManager.PlaySoundIfNotPlaying("turtle mazeLowFi", 1f, 0f, 0f);

            sprite = new AnimatedSprite(new Vector2(422, 111), Color.White, ScreenManager.SpriteSheet, 0f, Vector2.Zero, Vector2.One, SpriteEffects.None, 1f, Animation.getAnimation("TitleEye"));
            // With looping off and the last frame held, the eye plays once and stays on its final
            // frame.
            sprite.CurrentAnimation.HoldLastFrame = true;
            sprite.CurrentAnimation.Looped = false;
            eyeTimer = new TimerCustom(3000);

            // Each start point is its target shifted outward: (-320, -180), (640, -180), (-320,
            // 360) and (640, 360) from the targets used in Update.
            blackoutUL = new AnimatedSprite(new Vector2(-320, -180), Color.White, ScreenManager.SpriteSheet, 0f, Vector2.Zero, Vector2.One, SpriteEffects.None, 0f, Animation.getAnimation("TitleScreenBlackout"));
            blackoutUR = new AnimatedSprite(new Vector2(960, -180), Color.White, ScreenManager.SpriteSheet, 0f, Vector2.Zero, Vector2.One, SpriteEffects.None, 0f, Animation.getAnimation("TitleScreenBlackout"));
            blackoutLL = new AnimatedSprite(new Vector2(-320, 540), Color.White, ScreenManager.SpriteSheet, 0f, Vector2.Zero, Vector2.One, SpriteEffects.None, 0f, Animation.getAnimation("TitleScreenBlackout"));
            blackoutLR = new AnimatedSprite(new Vector2(960, 540), Color.White, ScreenManager.SpriteSheet, 0f, Vector2.Zero, Vector2.One, SpriteEffects.None, 0f, Animation.getAnimation("TitleScreenBlackout"));
            
            ResetGraphicsTo1To1();
        }

        /// <summary>
        /// Responds to user input, changing the selected entry and accepting or cancelling.
        /// </summary>
        public override void HandleInput(ScreenManagerGroup.InputState input)
        {
            // Once Play Game is chosen, the menu ignores input, so the selection cannot change or
            // repeat during the transition.
            if (!startGame)
            {
                base.HandleInput(input);
            }
        }

        /// <summary>
        /// Event handler for when the Play Game menu entry is selected.
        /// </summary>
        void PlayGameMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            startGame = true;
            playGameEventArgs = e;
        }

        private void creditsMenuEntry_Selected(object sender, PlayerIndexEventArgs e)
        {
            // Credits, like options, is pushed on top of this screen with the selecting player's
            // index.
            ScreenManager.AddScreen(new CreditsScreen(), e.PlayerIndex);
        }

        /// <summary>
        /// Event handler for when the Options menu entry is selected.
        /// </summary>
        void OptionsMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new OptionsMenuScreen(), e.PlayerIndex);
        }

        protected override void OnCancel(PlayerIndex playerIndex)
        {
        }

        void ConfirmExitMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            if (startGame)
            {
                eyeTimer.Update(gameTime.ElapsedGameTime.Milliseconds);
                if (eyeTimer.Done)
                {
                    ScreenManagerGroup.ScreenManager.audioManager.StopAllSounds();
                    // The loading screen gets the player index saved when Play Game was selected.
                    LoadingScreen.Load(ScreenManager, true, playGameEventArgs.PlayerIndex, new GameplayScreen());
                }

                sprite.Update(gameTime);
                // Each frame moves a panel a fraction of its remaining distance, taken from the
                // timer's progress divided by 5. With a fraction of 0.1, the upper-left panel goes
                // from x -320 to -288, then to about -259.
                blackoutUL.Position = Vector2.Lerp(blackoutUL.Position, Vector2.Zero, eyeTimer.PercentDone() / 5f);
                blackoutUR.Position = Vector2.Lerp(blackoutUR.Position, new Vector2(320, 0), eyeTimer.PercentDone() / 5f);
                blackoutLL.Position = Vector2.Lerp(blackoutLL.Position, new Vector2(0, 180), eyeTimer.PercentDone() / 5f);
                blackoutLR.Position = Vector2.Lerp(blackoutLR.Position, new Vector2(320, 180), eyeTimer.PercentDone() / 5f);
            }
        }

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);

            var spriteBatch = ScreenManager.SpriteBatch;

            spriteBatch.Begin();
            spriteBatch.End();

            // Sprite positions pass through these matrices left to right, so the offset is added
            // first and then scaled with the position. The zero rotation and zero translation
            // change nothing.
            Matrix mat = Matrix.Identity * Matrix.CreateTranslation(Global.OffsetX, Global.OffsetY, 0) * Matrix.CreateRotationZ(0) * Matrix.CreateTranslation(0, 0, 0) * Matrix.CreateScale(new Vector3(Global.CameraScale.X, Global.CameraScale.Y, 1));

            // Point sampling keeps the scaled pixel art sharp.
            spriteBatch.Begin(
                SpriteSortMode.BackToFront,
                BlendState.NonPremultiplied,
                SamplerState.PointClamp,
                DepthStencilState.Default,
                RasterizerState.CullNone, null, mat);

            blackoutUL.Draw(spriteBatch);
            blackoutUR.Draw(spriteBatch);
            blackoutLL.Draw(spriteBatch);
            blackoutLR.Draw(spriteBatch);
            // The panels are always drawn but stay at their start points until Play Game. The eye
            // appears only after that.
            if (startGame)
            {
                sprite.Draw(spriteBatch);
            }

            spriteBatch.End();
        }


    }
}
