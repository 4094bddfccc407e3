namespace VideoOS.Management.Common
{
    /// <summary>
    /// Contains constants for the Property Name values for <see cref="VideoWallConfiguration"/>.
    /// </summary>
    public static class VideoWallPropertyName
    {
        /// <summary>
        /// The "Height" property.
        /// </summary>
        /// <remarks>A <see cref="System.Int32"/>.</remarks>
        public const string Height = "Height";
        
        /// <summary>
        /// The "StatusText" property.
        /// </summary>
        /// <remarks>A <see cref="System.String"/>.</remarks>
        public const string StatusText = "StatusText";
        
        /// <summary>
        /// The "TitleBar" property.
        /// </summary>
        /// <remarks>A <see cref="System.Boolean"/>.</remarks>
        public const string TitleBar = "TitleBar";

        /// <summary>
        /// The "Width" property.
        /// </summary>
        /// <remarks>A <see cref="System.Int32"/>.</remarks>
        public const string Width = "Width";
    }
}
