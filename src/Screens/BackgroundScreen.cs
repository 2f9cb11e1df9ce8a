/*
 * Draws a full-screen animated sprite at the origin of the game area, using GameAreaTransform, and
 * fades half a second each way. The animation name given at construction is resolved in
 * LoadContent, once the manager's sprite sheet exists.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using EvnoVo.GraphicsProcessing;
using EvnoVo.ScreenManagerGroup;

namespace EvnoVo.Screens
{
    /// <summary>
    /// The picture behind the menus, or the one a derived screen names. Screens above it never
    /// cover it.
    /// </summary>
    class BackgroundScreen : GameScreen
    {
        AnimatedSprite background;
        string animationName;

        public BackgroundScreen()
            : this("Background")
        {
        }

        protected BackgroundScreen(string animationName)
        {
            this.animationName = animationName;
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        public override void LoadContent()
        {
            // Needs ScreenManager, so it runs only after AddScreen has set it.
            background = new AnimatedSprite(Vector2.Zero, ScreenManager.SpriteSheet, Animation.getAnimation(animationName));
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // Passing false for covered keeps this screen from fading to Hidden under a menu, so
            // it stays drawn. Focus is still passed on, so IsActive turns false under another
            // screen.
            base.Update(gameTime, otherScreenHasFocus, false);
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            // NonPremultiplied suits a sheet loaded with Texture2D.FromFile, and PointClamp keeps
            // pixels sharp when the area is scaled.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied, SamplerState.PointClamp, null, null, null, GameAreaTransform());
            background.Draw(spriteBatch);
            spriteBatch.End();
        }
    }
}
