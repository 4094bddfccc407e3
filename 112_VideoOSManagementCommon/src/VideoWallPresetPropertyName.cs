namespace VideoOS.Management.Common
{
    /// <summary>
    /// Contains constants for the Property Name values for <see cref="VideoWallPresetConfiguration"/>.
    /// </summary>
    public static class VideoWallPresetPropertyName
    {
        /// <summary>
        /// The "VideoWallId" property.
        /// </summary>
        /// <remarks>A <see cref="System.Guid"/>.</remarks>
        public const string VideoWallId = "VideoWallId";
    }
}
