using EvnoVo.Common;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace EvnoVo.Screens
{
    /// <summary>
    /// The options screen is brought up over the top of the main menu
    /// screen, and gives the user a chance to configure the game
    /// in various hopefully useful ways.
    /// </summary>
    class OptionsMenuScreen : MenuScreen
    {
        MenuEntry fullscreenMenuEntry;

        /// <summary>
        /// Constructor.
        /// </summary>
        public OptionsMenuScreen()
            : base("")
        {
            // The label starts empty and is filled in by SetMenuEntryText.
            fullscreenMenuEntry = new MenuEntry(string.Empty, new Vector2(137.5f, 250));
            // This must run after the entry exists, so the label shows the current fullscreen
            // state.
            SetMenuEntryText();
            MenuEntry backMenuEntry = new MenuEntry("BACK", new Vector2(137.5f, 275));

            fullscreenMenuEntry.Selected += fullscreenMenuEntrySelected;
            backMenuEntry.Selected += OnCancel;

            MenuEntries.Add(fullscreenMenuEntry);
            MenuEntries.Add(backMenuEntry);
        }

        /// <summary>
        /// Fills in the latest values for the options screen menu text.
        /// </summary>
        void SetMenuEntryText()
        {
            fullscreenMenuEntry.Text = "FULLSCREEN: " + (Global.fullScreen ? "ON" : "OFF");
        }

        /// <summary>
        /// Event handler for when the Fullscreen menu entry is selected.
        /// </summary>
        void fullscreenMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // Only the flag is flipped here. The label is refreshed so it matches.
            Global.fullScreen = !Global.fullScreen;
            SetMenuEntryText();
        }
    }
}
