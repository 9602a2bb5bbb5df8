namespace DRANOVAN.XNA
{
    /// <summary>
    /// The back buffer sizes that a game can ask for.
    /// </summary>
    public enum ScreenModes
    {
        /// <summary>
        /// 1280x720.
        /// </summary>
        HDSize,
    }
}
