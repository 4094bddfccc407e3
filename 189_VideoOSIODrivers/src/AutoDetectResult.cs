using VideoOS.Common.Integration.DeviceDiscovery;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// The result of an auto detect operation
    /// An away to return more complex result data from the sample device drivers than just a uri
    /// </summary>
    public class AutoDetectResult
    {
        /// <summary>
        /// The result 
        /// </summary>
        public DetectionResult Result { get; private set; }

        /// <summary>
        /// Optional sample username used during detection
        /// </summary>
        public string UserName { get; private set; }

        /// <summary>
        /// Optional sample password used during detection
        /// </summary>
        public string Password { get; private set; }

        /// <summary>
        /// Optional driver number from detection of a device
        /// </summary>
        public int DriverNumber { get; private set; }

        /// <summary>
        /// Optional mac address from detection of a device
        /// </summary>
        public string MacAddress { get; private set; }

        /// <summary>
        /// Optional product information from detection of a device (Like Canon VB device Product ID)
        /// </summary>
        public string ProductId { get; private set; }

        /// <summary>
        /// Return additional information to the caller.
        /// </summary>
        public DiscoveryOutputParameters OutParameters { get; private set; }

        /// <summary>
        /// Create a new result
        /// </summary>
        /// <param name="result">The result to report</param>
        /// <param name="outParameters">Additional information returned to caller</param>
        /// <param name="userName">A username found valid</param>
        /// <param name="password">A password found valid</param>
        public AutoDetectResult(DetectionResult result, string userName, string password, DiscoveryOutputParameters outParameters)
        {
            this.Result = result;
            this.UserName = userName;
            this.Password = password;
            // int.MinValue marks that no driver number was found; MAC address and product id
            // default to empty strings rather than null.
            this.DriverNumber = int.MinValue;
            this.MacAddress = string.Empty;
            this.ProductId = string.Empty;
            this.OutParameters = outParameters;
        }

        /// <summary>
        /// Create a new result
        /// </summary>
        /// <param name="result">The result to report</param>
        /// <param name="outParameters">Additional information returned to caller</param>
        /// <param name="userName">A username found valid</param>
        /// <param name="password">A password found valid</param>
        /// <param name="driverNumber">A driver number found during discovery</param>
        /// <param name="macAddress">A mac address found during discovery</param>
        /// <param name="productId">Product information found during discovery</param>
        public AutoDetectResult(DetectionResult result, string userName, string password, DiscoveryOutputParameters outParameters, int driverNumber, string macAddress, string productId)
        {
            // No defaults are applied here, so null strings passed in stay null.
            this.Result = result;
            this.UserName = userName;
            this.Password = password;
            this.DriverNumber = driverNumber;
            this.MacAddress = macAddress;
            this.ProductId = productId;
            this.OutParameters = outParameters;
        }
    }
}
