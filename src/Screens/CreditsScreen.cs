using EvnoVo.ScreenManagerGroup;

namespace EvnoVo.Screens
{
    /// <summary>
    /// Shows the credits picture over the menu until select or cancel is pressed.
    /// </summary>
    class CreditsScreen : BackgroundScreen
    {
        public CreditsScreen()
            : base("Credits")
        {
        }

        public override void HandleInput(InputState input)
        {
            if (input.IsMenuCancel || input.IsMenuSelect)
            {
                ExitScreen();
            }
        }
    }
}
