using EvnoVo.Common;
using Microsoft.Xna.Framework;
using System.Linq;

namespace EvnoVo.Screens
{
    /// <summary>
    /// The pause menu comes up over the top of the game,
    /// giving the player options to resume or quit.
    /// </summary>
    class PauseMenuScreen : MenuScreen
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public PauseMenuScreen()
            : base("Paused")
        {
            // Create our menu entries.
            MenuEntry resumeGameMenuEntry = new MenuEntry("Resume Game", new Vector2(Global.ScreenWidth / 2.0f / Global.CameraScale.X, Global.ScreenHeight / 2.0f / Global.CameraScale.Y));
            // Both entries sit at the screen centre divided by the camera scale. For example, a
            // width of 960 at scale 2 gives x = 240. Quit sits 20 below Resume.
            MenuEntry quitGameMenuEntry = new MenuEntry("Quit Game", new Vector2(Global.ScreenWidth / 2.0f / Global.CameraScale.X, Global.ScreenHeight / 2.0f / Global.CameraScale.Y + 20));

            // Hook up menu event handlers.
            resumeGameMenuEntry.Selected += OnCancel;
            quitGameMenuEntry.Selected += QuitGameMenuEntrySelected;

            // Add entries to the menu.
            MenuEntries.Add(resumeGameMenuEntry);
            MenuEntries.Add(quitGameMenuEntry);

            SetMenuEntryText();
        }

        void SetMenuEntryText()
        {
            
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            
        }

        /// <summary>
        /// Event handler for when the Quit Game menu entry is selected.
        /// </summary>
        void QuitGameMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            MessageBoxScreen confirmQuitMessageBox = new MessageBoxScreen("Are you sure you want \n\nto quit this game?\n\n");

            confirmQuitMessageBox.Accepted += ConfirmQuitMessageBoxAccepted;

            // The confirmation box belongs to the pause menu's controlling player, not to the
            // index from this event.
            ScreenManager.AddScreen(confirmQuitMessageBox, ControllingPlayer);
        }

        /// <summary>
        /// Event handler for when the user selects ok on the "are you sure
        /// you want to quit" message box. This uses the loading screen to
        /// transition from the game back to the main menu screen.
        /// </summary>
        void ConfirmQuitMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            // Replaces the game with a background screen and a fresh main menu. The background
            // comes first, so it sits beneath the menu.
            LoadingScreen.Load(ScreenManager, false, null, new BackgroundScreen(), new MainMenuScreen());
        }
    }
}
