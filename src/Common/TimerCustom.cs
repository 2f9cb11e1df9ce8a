/*
 * Counts milliseconds supplied by the caller and latches Done once the total reaches the limit; it
 * does not read a game clock itself. Reset clears both the count and the flag, and ForceComplete
 * jumps straight to done.
 */
using Microsoft.Xna.Framework;

namespace EvnoVo.Common
{
    public class TimerCustom
    {
        int currentMilliseconds;
        int maxMilliseconds;
        bool done;

        public TimerCustom(int maxMilliseconds)
        {
            this.maxMilliseconds = maxMilliseconds;
            this.currentMilliseconds = 0;
            this.done = false;
        }

        /// <summary>
        /// Example with a limit of 96 and steps of 50: the total goes 50, then 100, which latches
        /// Done. Later calls add nothing, so the total can pass the limit but only by the final
        /// step.
        /// </summary>
        public void Update(int milliseconds)
        {
            if (!done)
            {
                this.currentMilliseconds += milliseconds;

                if (this.currentMilliseconds >= this.maxMilliseconds)
                    done = true;
            }
        }

        public void Reset()
        {
            this.currentMilliseconds = 0;
            this.done = false;
        }

        /// <summary>
        /// Can exceed 1 when the last Update overshoots the limit.
        /// </summary>
        public float PercentDone()
        {
            return (float)currentMilliseconds / maxMilliseconds;
        }

        public bool Done { get { return this.done; } set { this.done = value; } }
        public int MaxMilliseconds { get { return this.maxMilliseconds; } set { this.maxMilliseconds = value; } }
        public int CurrentMilliseconds { get { return this.currentMilliseconds; } set { this.currentMilliseconds = value; } }

        internal void ForceComplete()
        {
            this.currentMilliseconds = this.maxMilliseconds;
            this.done = true;
        }
    }
}
