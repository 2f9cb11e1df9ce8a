using System;
using Microsoft.Xna.Framework;

namespace EvnoVo.ScreenManagerGroup
{
    /// <summary>
    /// Enum describes the screen transition state.
    /// </summary>
    public enum ScreenState
    {
        /// <summary>
        /// Lifecycle of a screen as it fades in, stays shown, fades out or is hidden.
        /// </summary>
        TransitionOn,
        Active,
        TransitionOff,
        Hidden,
    }
}
