namespace VideoOS.RemoteClient.Data.VideoWall
{
    /// <summary>
    /// AspectRatio
    /// </summary>
    public enum AspectRatio
    {
        /// <summary>
        /// Aspect is 16:9
        /// </summary>
        Aspect16x9,

        /// <summary>
        /// Aspect is 4:3
        /// </summary>
        Aspect4x3
    }
}
