/*
 * Keeps two snapshots each of the keyboard and of player one's game pad. Update must run once per
 * frame, before any property is read; it moves current into last and polls again. Each property
 * asks IsNewPress, which is true only on the frame a key or button goes down, so holding it does
 * not repeat.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace EvnoVo.ScreenManagerGroup
{
    /// <summary>
    /// Keyboard and first game pad, this frame and the last, read as menu and pause presses.
    /// </summary>
    public class InputState
    {
        public KeyboardState CurrentKeyboardState;
        public KeyboardState LastKeyboardState;
        public GamePadState CurrentGamePadState;
        public GamePadState LastGamePadState;

        public virtual void Update()
        {
            LastKeyboardState = CurrentKeyboardState;
            LastGamePadState = CurrentGamePadState;
            CurrentKeyboardState = Keyboard.GetState();
            CurrentGamePadState = GamePad.GetState(PlayerIndex.One);
        }

        bool IsNewPress(Keys key, Buttons button)
        {
            // Either the key or the button edge is enough. On the first Update the last states are
            // defaults, in which everything reads as up.
            return (CurrentKeyboardState.IsKeyDown(key) && LastKeyboardState.IsKeyUp(key))
                || (CurrentGamePadState.IsButtonDown(button) && LastGamePadState.IsButtonUp(button));
        }

        public bool IsMenuUp { get { return IsNewPress(Keys.Up, Buttons.DPadUp) || IsNewPress(Keys.Up, Buttons.LeftThumbstickUp); } }
        public bool IsMenuDown { get { return IsNewPress(Keys.Down, Buttons.DPadDown) || IsNewPress(Keys.Down, Buttons.LeftThumbstickDown); } }
        public bool IsMenuSelect { get { return IsNewPress(Keys.Enter, Buttons.A) || IsNewPress(Keys.Space, Buttons.Start); } }
        public bool IsMenuCancel { get { return IsNewPress(Keys.Escape, Buttons.B) || IsNewPress(Keys.Back, Buttons.Back); } }
        /// <summary>
        /// Escape and Start also feed cancel and select, so one press can read as pause and as a
        /// menu action in the same frame.
        /// </summary>
        public bool IsPauseGame { get { return IsNewPress(Keys.Escape, Buttons.Start) || IsNewPress(Keys.P, Buttons.Back); } }
    }
}
