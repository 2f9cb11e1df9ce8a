using System.Collections.Generic;
using Microsoft.Xna.Framework;
using EvnoVo.Common;

namespace EvnoVo.GraphicsProcessing
{
    /// <summary>
    /// A run of frames named in Global.animationDictionary, each frame looked up in
    /// Global.frameDictionary. A looped animation starts over after its last frame; otherwise it
    /// stops there when HoldLastFrame is set, or goes back to its first frame and stops.
    /// </summary>
    public class Animation
    {
        List<Frame> frames;
        int index;
        int elapsedMilliseconds;
        bool finished;
        bool looped = true;
        bool holdLastFrame;

        private Animation(string id)
        {
            setAnimation(id);
        }

        public static Animation getAnimation(string id)
        {
            return new Animation(id);
        }

        /// <summary>
        /// Switches to the frames of another id and starts them from the first frame.
        /// </summary>
        public void setAnimation(string id)
        {
            frames = new List<Frame>();
            foreach (string frameId in Global.animationDictionary[id])
            {
                frames.Add(Global.frameDictionary[frameId]);
            }
            Reset();
        }

        public void Reset()
        {
            index = 0;
            elapsedMilliseconds = 0;
            finished = false;
        }

        public void Update(GameTime gameTime)
        {
            if (finished)
            {
                return;
            }

            elapsedMilliseconds += (int)gameTime.ElapsedGameTime.TotalMilliseconds;
            while (!finished && elapsedMilliseconds >= frames[index].Milliseconds)
            {
                elapsedMilliseconds -= frames[index].Milliseconds;
                if (index + 1 < frames.Count)
                {
                    index++;
                }
                else if (looped)
                {
                    index = 0;
                }
                else
                {
                    finished = true;
                    index = holdLastFrame ? index : 0;
                }
            }
        }

        public Frame CurrentFrame { get { return frames[index]; } }
        public bool Looped { get { return this.looped; } set { this.looped = value; } }
        public bool HoldLastFrame { get { return this.holdLastFrame; } set { this.holdLastFrame = value; } }
    }
}
