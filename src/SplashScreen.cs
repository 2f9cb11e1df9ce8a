/*
 * Plays a named animation for a fixed countdown, then hands over to a background screen and the
 * main menu. The constructor sets the countdown and half-second transitions. LoadContent builds
 * the sprite from the shared sprite sheet. Each Update advances both the timer and the animation.
 * Once the timer is done, Update adds the two new screens and removes the splash. Draw renders the
 * sprite through a camera offset and scale transform.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using EvnoVo.Screens;
using EvnoVo.ScreenManagerGroup;
using EvnoVo.GraphicsProcessing;
using EvnoVo.Common;
namespace EvnoVo
{
    public class SplashScreen : GameScreen
    {

        #region declarations

        AnimatedSprite animation;
        TimerCustom waitTimer;

        string animationName;
        #endregion

        #region initialization

        public SplashScreen(string animationName, int timerLength)
        {
            // Update feeds this timer the millisecond part of elapsed game time, so its length
            // counts in milliseconds.
            waitTimer = new TimerCustom(timerLength);

            this.animationName = animationName;


            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        /// <summary>
        /// Load graphics content for the game.
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();

            animation = new AnimatedSprite(Vector2.Zero, Color.White, ScreenManager.SpriteSheet, 0, Vector2.Zero, Vector2.One,
                                           SpriteEffects.None, 1f, Animation.getAnimation(animationName));

            ResetGraphicsTo1To1();

        }

        #endregion

        #region update/draw

        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                               bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            //countdown
            waitTimer.Update(gameTime.ElapsedGameTime.Milliseconds);
            animation.Update(gameTime);
            // The swap happens on the first update that sees the countdown finished.
            if (waitTimer.Done)
            {
                ScreenManager.AddScreen(new BackgroundScreen(), null);
                ScreenManager.AddScreen(new MainMenuScreen(), null);
                ScreenManager.RemoveScreen(this);
            }
        }

        public override void Draw(GameTime gameTime)
        {


            base.Draw(gameTime);


            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;


            Vector2 origin = new Vector2((Global.DeviceWidth - Global.ScreenWidth) / 2, (Global.DeviceHeight - Global.ScreenHeight) / 2);
            // Translates by the global offset, then scales, so the offset is scaled too: an offset
            // of 10 at scale 2 moves a point at 0 to 20. The zero rotation and zero translation
            // change nothing.
            Matrix transformation = Matrix.Identity * Matrix.CreateTranslation(Global.OffsetX, Global.OffsetY, 0) * Matrix.CreateRotationZ(0) * Matrix.CreateTranslation(0, 0, 0) * Matrix.CreateScale(new Vector3(Global.CameraScale.X, Global.CameraScale.Y, 1));
            // Point sampling keeps the sprite's texels unsmoothed when the camera scale enlarges
            // them.
            spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.NonPremultiplied, SamplerState.PointClamp, DepthStencilState.Default, RasterizerState.CullNone, null, transformation);

            animation.Draw(spriteBatch);

            spriteBatch.End();
            spriteBatch.Begin();
            spriteBatch.End();
        }

        #endregion



    }
}
