namespace VideoOS.Management.Common
{
    /// <summary>
    /// Contains constants for the Property Name values for <see cref="MonitorConfiguration"/>.
    /// </summary>
    public static class MonitorPropertyName
    {
        /// <summary>
        /// The "ViewId" property.
        /// </summary>
        /// <remarks>A <see cref="System.Guid"/>.</remarks>
        public const string ViewId = "ViewId";
        
        /// <summary>
        /// The "MonitorSize" property.
        /// </summary>
        /// <remarks>A <see cref="System.Int32"/>.</remarks>
        public const string MonitorSize = "MonitorSize";
        
        /// <summary>
        /// The "LocationX" property.
        /// </summary>
        /// <remarks>A <see cref="System.Int32"/>.</remarks>
        public const string LocationX = "LocationX";
        
        /// <summary>
        /// The "LocationY" property.
        /// </summary>
        /// <remarks>A <see cref="System.Int32"/>.</remarks>
        public const string LocationY = "LocationY";
        
        /// <summary>
        /// The "AspectRatio" property.
        /// </summary>
        /// <remarks>A <see cref="VideoOS.Platform.AspectRatio"/>.</remarks>
        public const string AspectRatio = "AspectRatio";
        
        /// <summary>
        /// The "InsertionMethod" property.
        /// </summary>
        /// <remarks>A <see cref="System.String"/>.</remarks>
        public const string InsertionMethod = "InsertionMethod";
        
        /// <summary>
        /// The "NoLayout" property.
        /// </summary>
        /// <remarks>A <see cref="System.Boolean"/>.</remarks>
        public const string NoLayout = "NoLayout";
        
        /// <summary>
        /// The "EmptyViewItems" property.
        /// </summary>
        /// <remarks>A <see cref="System.String"/>.</remarks>
        public const string EmptyViewItems = "EmptyViewItems";
        
        /// <summary>
        /// The "VideoWallId" property.
        /// </summary>
        /// <remarks>A <see cref="System.Guid"/>.</remarks>
        public const string VideoWallId = "VideoWallId";
        
        /// <summary>
        /// The "MonitorState" property.
        /// </summary>
        /// <remarks>A <see cref="System.String"/>.</remarks>
        public const string MonitorState = "MonitorState";
    }
}
