using Microsoft.Xna.Framework;

namespace EvnoVo.GraphicsProcessing
{
    /// <summary>
    /// One region of the sprite sheet and how long it is shown.
    /// </summary>
    public class Frame
    {
        Rectangle rectangle;
        int milliseconds;

        public Frame(Rectangle rectangle, int milliseconds)
        {
            this.rectangle = rectangle;
            this.milliseconds = milliseconds;
        }

        public Rectangle Rectangle { get { return this.rectangle; } }
        public int Milliseconds { get { return this.milliseconds; } }
    }
}
