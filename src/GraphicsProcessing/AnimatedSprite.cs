/*
 * Wraps one Animation and copies its current frame into sourceRectangle, which Draw passes to
 * SpriteBatch as the region of the sheet. Every path that can change the frame copies the
 * rectangle straight after: the CurrentAnimation setter, SwitchAnimation, Update and SoftReset.
 * The other fields are the usual SpriteBatch.Draw arguments, protected so subclasses can change
 * them.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace EvnoVo.GraphicsProcessing
{
    /// <summary>
    /// A sprite drawn from the sheet through its current animation's frame.
    /// </summary>
    public class AnimatedSprite
    {
        protected Vector2 position;
        protected Color color;
        protected Texture2D texture;
        protected float rotation;
        protected Vector2 origin;
        protected Vector2 scale;
        protected SpriteEffects spriteEffects;
        protected float layer;
        protected Rectangle sourceRectangle;
        /// <summary>
        /// The setter reads value.CurrentFrame, so a null animation throws at construction.
        /// </summary>
        Animation currentAnimation;

        public AnimatedSprite(Vector2 position, Color color, Texture2D texture, float rotation, Vector2 origin,
                              Vector2 scale, SpriteEffects spriteEffects, float layer, Animation currentAnimation)
        {
            this.position = position;
            this.color = color;
            this.texture = texture;
            this.rotation = rotation;
            this.origin = origin;
            this.scale = scale;
            this.spriteEffects = spriteEffects;
            this.layer = layer;
            // Assigned through the property rather than the field, so sourceRectangle is filled
            // before the first Draw.
            this.CurrentAnimation = currentAnimation;
        }

        public AnimatedSprite(Vector2 position, Texture2D texture, Animation currentAnimation)
            : this(position, Color.White, texture, 0f, Vector2.Zero, Vector2.One, SpriteEffects.None, 0f, currentAnimation)
        {
        }

        public Vector2 Position { get { return this.position; } set { this.position = value; } }

        public Animation CurrentAnimation
        {
            get { return this.currentAnimation; }
            set
            {
                this.currentAnimation = value;
                this.sourceRectangle = value.CurrentFrame.Rectangle;
            }
        }

        public void SwitchAnimation(string id)
        {
            // setAnimation keeps this Animation object, replaces its frames and restarts at frame
            // 0, so its Looped and HoldLastFrame settings carry over.
            currentAnimation.setAnimation(id);
            sourceRectangle = currentAnimation.CurrentFrame.Rectangle;
        }

        public virtual void Update(GameTime gameTime)
        {
            currentAnimation.Update(gameTime);
            // Update may move several frames in one call, so the rectangle is copied after it
            // returns, not per frame.
            sourceRectangle = currentAnimation.CurrentFrame.Rectangle;
        }

        public virtual void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(texture, position, sourceRectangle, color, rotation, origin, scale, spriteEffects, layer);
        }

        /// <summary>
        /// Back to the first frame, unscaled and unflipped.
        /// </summary>
        public virtual void SoftReset()
        {
            currentAnimation.Reset();
            sourceRectangle = currentAnimation.CurrentFrame.Rectangle;
            // Position, color, rotation and layer are left unchanged.
            origin = Vector2.Zero;
            scale = Vector2.One;
            spriteEffects = SpriteEffects.None;
        }

        public virtual bool isActive()
        {
            return true;
        }
    }
}
