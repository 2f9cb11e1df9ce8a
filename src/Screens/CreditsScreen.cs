using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using EvnoVo.GraphicsProcessing;
using EvnoVo.ScreenManagerGroup;

namespace EvnoVo.Screens
{
    /// <summary>
    /// Shows the credits over the menu until select or cancel is pressed.
    /// </summary>
    class CreditsScreen : GameScreen
    {
        AnimatedSprite credits;

        public CreditsScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        public override void LoadContent()
        {
            credits = new AnimatedSprite(Vector2.Zero, ScreenManager.SpriteSheet, Animation.getAnimation("Credits"));
        }

        public override void HandleInput(InputState input)
        {
            if (input.IsMenuCancel || input.IsMenuSelect)
            {
                ExitScreen();
            }
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied, SamplerState.PointClamp, null, null, null, GameAreaTransform());
            credits.Draw(spriteBatch);
            spriteBatch.End();
        }
    }
}
