using System;
using Microsoft.Xna.Framework;
using EvnoVo.ScreenManagerGroup;

namespace EvnoVo.Screens
{
    /// <summary>
    /// Stands between two sets of screens: every screen goes at once, this one comes on alone,
    /// and once it is fully on it hands over to the screens it was given.
    /// </summary>
    class LoadingScreen : GameScreen
    {
        bool loadingIsSlow;
        GameScreen[] screensToLoad;

        private LoadingScreen(bool loadingIsSlow, GameScreen[] screensToLoad)
        {
            this.loadingIsSlow = loadingIsSlow;
            this.screensToLoad = screensToLoad;

            TransitionOnTime = TimeSpan.FromSeconds(0.5);
        }

        /// <summary>
        /// The screens are removed, not faded off, so a screen that goes on calling this is gone
        /// after its first call and the load happens once.
        /// </summary>
        public static void Load(ScreenManager screenManager, bool loadingIsSlow, PlayerIndex? controllingPlayer, params GameScreen[] screensToLoad)
        {
            foreach (GameScreen screen in screenManager.GetScreens())
            {
                screenManager.RemoveScreen(screen);
            }

            screenManager.AddScreen(new LoadingScreen(loadingIsSlow, screensToLoad), controllingPlayer);
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            if (ScreenState == ScreenState.Active)
            {
                ScreenManager.RemoveScreen(this);

                foreach (GameScreen screen in screensToLoad)
                {
                    ScreenManager.AddScreen(screen, ControllingPlayer);
                }

                ScreenManager.Game.ResetElapsedTime();
            }
        }

        public override void Draw(GameTime gameTime)
        {
            if (loadingIsSlow)
            {
                DrawCentredText("Loading...");
            }
        }
    }
}
