/*
 * Keeps the prompt with a fixed key hint appended, fades on and off over 0.2 seconds each, listens
 * only for the menu select and cancel inputs, and draws the text centred each frame.
 */
using System;
using Microsoft.Xna.Framework;
using EvnoVo.ScreenManagerGroup;

namespace EvnoVo.Screens
{
    /// <summary>
    /// Asks a yes or no question: select raises Accepted and closes it, cancel only closes it.
    /// </summary>
    class MessageBoxScreen : GameScreen
    {
        string message;

        public event EventHandler<PlayerIndexEventArgs> Accepted;

        public MessageBoxScreen(string message)
        {
            this.message = message + "ENTER = YES, ESC = NO";

            TransitionOnTime = TimeSpan.FromSeconds(0.2);
            TransitionOffTime = TimeSpan.FromSeconds(0.2);
        }

        public override void HandleInput(InputState input)
        {
            if (input.IsMenuSelect)
            {
                if (Accepted != null)
                {
                    // When ControllingPlayer is null, handlers receive PlayerIndex.One, so the
                    // event always carries a concrete index.
                    Accepted(this, new PlayerIndexEventArgs(ControllingPlayer ?? PlayerIndex.One));
                }
                // The screen exits even when nobody has subscribed to Accepted.
                ExitScreen();
            }
            else if (input.IsMenuCancel)
            {
                ExitScreen();
            }
        }

        public override void Draw(GameTime gameTime)
        {
            DrawCentredText(message);
        }
    }
}
