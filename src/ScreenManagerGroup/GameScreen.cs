using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using EvnoVo.Common;

namespace EvnoVo.ScreenManagerGroup
{
    /// <summary>
    /// One layer of the screen stack. It fades on when added, is Active while it has the top,
    /// fades off when covered or exiting, and an exiting screen removes itself once faded off.
    /// </summary>
    public abstract class GameScreen
    {
        public TimeSpan TransitionOnTime { get; protected set; }
        public TimeSpan TransitionOffTime { get; protected set; }
        /// <summary>
        /// 1 fully off, 0 fully on.
        /// </summary>
        public float TransitionPosition { get; protected set; } = 1;
        public float TransitionAlpha { get { return 1f - TransitionPosition; } }
        public ScreenState ScreenState { get; protected set; } = ScreenState.TransitionOn;
        public bool IsExiting { get; protected internal set; }
        public bool IsActive { get { return !otherScreenHasFocus && (ScreenState == ScreenState.TransitionOn || ScreenState == ScreenState.Active); } }
        public ScreenManager ScreenManager { get; internal set; }
        public PlayerIndex? ControllingPlayer { get; internal set; }

        bool otherScreenHasFocus;

        public virtual void LoadContent() { }

        public virtual void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            this.otherScreenHasFocus = otherScreenHasFocus;

            if (IsExiting)
            {
                ScreenState = ScreenState.TransitionOff;
                if (!UpdateTransition(gameTime, TransitionOffTime, 1))
                {
                    ScreenManager.RemoveScreen(this);
                }
            }
            else if (coveredByOtherScreen)
            {
                ScreenState = UpdateTransition(gameTime, TransitionOffTime, 1) ? ScreenState.TransitionOff : ScreenState.Hidden;
            }
            else
            {
                ScreenState = UpdateTransition(gameTime, TransitionOnTime, -1) ? ScreenState.TransitionOn : ScreenState.Active;
            }
        }

        /// <summary>
        /// Moves the transition position one step; false once it has reached its end.
        /// </summary>
        bool UpdateTransition(GameTime gameTime, TimeSpan time, int direction)
        {
            float delta = time == TimeSpan.Zero ? 1 : (float)(gameTime.ElapsedGameTime.TotalMilliseconds / time.TotalMilliseconds);
            TransitionPosition += delta * direction;

            if ((direction < 0 && TransitionPosition <= 0) || (direction > 0 && TransitionPosition >= 1))
            {
                TransitionPosition = MathHelper.Clamp(TransitionPosition, 0, 1);
                return false;
            }
            return true;
        }

        public virtual void HandleInput(InputState input) { }

        public virtual void Draw(GameTime gameTime) { }

        /// <summary>
        /// Fades the screen off and then removes it; at once when it has no transition off time.
        /// </summary>
        public void ExitScreen()
        {
            if (TransitionOffTime == TimeSpan.Zero)
            {
                ScreenManager.RemoveScreen(this);
            }
            else
            {
                IsExiting = true;
            }
        }

        /// <summary>
        /// Places the game area on the device: the offset, then the camera scale.
        /// </summary>
        protected static Matrix GameAreaTransform()
        {
            return Matrix.CreateTranslation(Global.OffsetX, Global.OffsetY, 0) * Matrix.CreateScale(Global.CameraScale.X, Global.CameraScale.Y, 1);
        }

        /// <summary>
        /// Draws a line of text centred on the device, fading with the transition.
        /// </summary>
        protected void DrawCentredText(string text)
        {
            SpriteFont font = ScreenManager.Font;
            Vector2 center = new Vector2(Global.DeviceWidth, Global.DeviceHeight) / 2;

            ScreenManager.SpriteBatch.Begin();
            ScreenManager.SpriteBatch.DrawString(font, text, center - font.MeasureString(text) / 2, Color.White * TransitionAlpha);
            ScreenManager.SpriteBatch.End();
        }

        /// <summary>
        /// Draws the game area unscaled and centred on the device.
        /// </summary>
        public void ResetGraphicsTo1To1()
        {
            Global.CameraScale = Vector3.One;
            Global.OffsetX = (Global.DeviceWidth - Global.ScreenWidth) / 2;
            Global.OffsetY = (Global.DeviceHeight - Global.ScreenHeight) / 2;
        }
    }
}
