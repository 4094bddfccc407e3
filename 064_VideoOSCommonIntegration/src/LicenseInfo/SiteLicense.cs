namespace VideoOS.Common.Integration.LicenseInfo
{
    /// <summary>
    /// Immutable per-site license limits. Id is the unique key, because Name may repeat across
    /// sites.
    /// </summary>
    public class SiteLicense
    {
        /// <summary>
        /// Gets the unique ID.
        /// </summary>
        /// <value>
        /// The ID.
        /// </value>
        public string Id { get; private set; }
        /// <summary>
        /// Gets the site name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name { get; private set; }
        /// <summary>
        /// Gets the hardware count.
        /// </summary>
        /// <value>
        /// The hardware count.
        /// </value>
        public int HardwareCount { get; private set; }
        /// <summary>
        /// Gets the inter connected camera count.
        /// </summary>
        /// <value>
        /// The inter connected camera count.
        /// </value>
        public int ICPCameraCount { get; private set; }
        /// <summary>
        /// Gets the license count.
        /// </summary>
        /// <value>
        /// The license count.
        /// </value>
        public int CameraCount { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SiteLicense" /> class.
        /// </summary>
        /// <param name="id">Unique site ID.</param>
        /// <param name="name">Site name. Note: can not be unique, keep ID as the unique key.</param>
        /// <param name="hardwareCount">Maximum hardware count.</param>
        /// <param name="cameraCount">Maximum licensed camera count.</param>
        /// <param name="interconnectedCameraCount">Maximum interconnected camera count</param>
        public SiteLicense(string id, string name, int hardwareCount, int interconnectedCameraCount, int cameraCount)
        {
            // The interconnected count is the fourth argument and the camera count the fifth. The
            // parameter comments list them in a different order.
            Id = id;
            Name = name;
            HardwareCount = hardwareCount;
            ICPCameraCount = interconnectedCameraCount;
            CameraCount = cameraCount;
        }
    }
}
