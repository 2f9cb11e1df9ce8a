namespace EvnoVo.Audio
{
    /// <summary>
    /// Picks which volume a fading sound is left at when the fade is stopped early.
    /// </summary>
    public enum FadeCancelOptions
    {
        /// <summary>
        /// Stop on the source volume.
        /// </summary>
        Source,
        /// <summary>
        /// Stop on the target volume.
        /// </summary>
        Target,
        /// <summary>
        /// Stop on the current volume.
        /// </summary>
        Current                                                       
    }
}
