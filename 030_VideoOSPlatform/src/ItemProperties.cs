namespace VideoOS.Platform
{
    /// <summary>
    /// Keys of commonly used item properties.
    /// </summary>
    public static class ItemProperties
    {
        /// <summary>Address of the item.</summary>
        public const string Address = "Address";
        /// <summary>User name.</summary>
        public const string UserName = "UserName";
        /// <summary>Password.</summary>
        public const string Password = "Password";
        /// <summary>Location.</summary>
        public const string Location = "Location";
        /// <summary>Description.</summary>
        public const string Description = "Description";
        /// <summary>Web server URI.</summary>
        public const string WebServerURI = "WebServerURI";
        /// <summary>MAC address.</summary>
        public const string MacAddress = "MacAddress";
        /// <summary>Server type.</summary>
        public const string ServerType = "ServerType";
        /// <summary>Product id.</summary>
        public const string ProductID = "ProductID";
        /// <summary>Driver number.</summary>
        public const string DriverNumber = "DriverNumber";
        /// <summary>Driver group.</summary>
        public const string DriverGroup = "DriverGroup";
        /// <summary>Last modified.</summary>
        public const string LastModified = "LastModified";
        /// <summary>Product name.</summary>
        public const string ProductName = "ProductName";
        /// <summary>Product version.</summary>
        public const string ProductVersion = "ProductVersion";
        /// <summary>Software license code.</summary>
        public const string SLC = "SLC";
        /// <summary>Master.</summary>
        public const string Master = "Master";
        /// <summary>Configuration URL.</summary>
        public const string ConfigurationUrl = "ConfigurationUrl";
        /// <summary>Channel.</summary>
        public const string Channel = "Channel";
        /// <summary>Database id.</summary>
        public const string DBID = "DBID";
        /// <summary>Frames per second.</summary>
        public const string FPS = "FPS";
        /// <summary>Whether prebuffer is used.</summary>
        public const string UsingPrebuffer = "UsingPrebuffer";
        /// <summary>Prebuffer in milliseconds.</summary>
        public const string Prebufferms = "Prebufferms";
        /// <summary>Recording frames per second.</summary>
        public const string RecordingFPS = "RecordingFPS";
        /// <summary>Whether edge storage is enabled.</summary>
        public const string EdgeStorageEnabled = "EdgeStorageEnabled";
        /// <summary>Storage id.</summary>
        public const string StorageId = "StorageId";
        /// <summary>Storage name.</summary>
        public const string StorageName = "StorageName";
        /// <summary>PTZ.</summary>
        public const string PTZ = "PTZ";
        /// <summary>PTZ center.</summary>
        public const string PTZCenter = "PTZCenter";
        /// <summary>PTZ rectangle.</summary>
        public const string PTZRectangle = "PTZRectangle";
        /// <summary>PTZ home.</summary>
        public const string PTZHome = "PTZHome";
        /// <summary>PTZ diagonal.</summary>
        public const string PTZDiagonal = "PTZDiagonal";
        /// <summary>Ipix.</summary>
        public const string Ipix = "Ipix";
        /// <summary>Ipix data.</summary>
        public const string IpixData = "IpixData";
        /// <summary>Panoramic lens.</summary>
        public const string PanoramicLens = "PanoramicLens";
        /// <summary>Panoramic lens data.</summary>
        public const string PanoramicLensData = "PanoramicLensData";
        /// <summary>Short cut.</summary>
        public const string ShortCut = "ShortCut";
        /// <summary>Pan.</summary>
        public const string Pan = "pan";
        /// <summary>Tilt.</summary>
        public const string Tilt = "tilt";
        /// <summary>Zoom.</summary>
        public const string Zoom = "zoom";
        /// <summary>Iris.</summary>
        public const string Iris = "iris";
        /// <summary>Focus.</summary>
        public const string Focus = "focus";
        /// <summary>Enabled.</summary>
        public const string Enabled = "Enabled";
        /// <summary>Marks a property to be encrypted.</summary>
        public const string Encrypt = "__Encrypt";
    }
}
