using System.Xml.XPath;
using VideoOS.Common.Integration.Command;

namespace VideoOS.Server
{
    /// <summary>
    /// Replace hardware task command.
    /// </summary>
    internal sealed class ReplaceHardwareTaskCommand : SystemTaskCommandBase
    {
        /// <summary>
        /// Unique ID of the hardware that should be updated.
        /// </summary>
        public System.Guid HardwareId { get; private set; }

        /// <summary>
        /// Unique ID of the recording server that will recieve the update
        /// task command
        /// </summary>
        public System.Guid RecordingServerId { get; private set; }

        /// <summary>
        /// Name of recording server. This is just for showing in server log
        /// and should not be used in actual logic. 
        /// </summary>
        public string RecordingServerName { get; private set; }

        /// <summary>
        /// Name of hardware unit. This is just for showing in server log
        /// and should not be used in actual logic.
        /// </summary>
        public string HardwareName { get; private set; }
        
        /// <summary>
        /// Port to use if using non-secure mode.
        /// </summary>
        public int Port { get; private set; }

        /// <summary>
        /// HTTPS port to use if using secure mode.
        /// </summary>
        public int HttpsPort { get; private set; }
        
        /// <summary>
        /// Address of hardware. Must be of valid <see cref="System.Uri"/> format.
        /// </summary>
        public string HardwareAddress { get; private set; }

        /// <summary>
        /// Hardware login username.
        /// </summary>
        public string UserName { get; private set; }

        /// <summary>
        /// Hardware login password.
        /// </summary>
        public string Password { get; private set; }

        /// <summary>
        /// Indicates whether to use secure mode (HTTPS) or not.
        /// </summary>
        public bool UseHttps { get; private set; }

        /// <summary>
        /// Number of hardware driver to use for update.
        /// </summary>
        public int DriverNumber { get; private set; }

        /// <summary>
        /// Contains driver specific data. This may be empty, but not null.
        /// </summary>
        public string CustomDriverData { get; private set; }

        /// <summary>
        /// Indicates wheter to delete disabled Camera Devices or not.
        /// </summary>
        public bool AllowDeletingDisabledDevices { get; private set; }

        /// <summary>
        /// Sid of user executing replace hardware
        /// </summary>
        public string ActingUserSid { get; private set; }

        /// <summary>
        /// Domain and username of user executing replace hardware
        /// </summary>
        public string ActingUserDomainAccountName { get; private set; }

        /// <summary>
        /// IP address of user executing replace hardware
        /// </summary>
        public string ActingUserLocationIPAddress { get; private set; }

        /// <summary>
        /// Constructor for the ReplaceHardwareTaskCommand class.
        /// </summary>
        public ReplaceHardwareTaskCommand(string taskXml) : base(taskXml)
        {
        }

        /// <summary>
        /// Initializes the derived object with data from XML
        /// </summary>
        /// <param name="taskNode">The parent node that holds the contents, as an XPathNavigator</param>
        protected override void Initialize(XPathNavigator taskNode)
        {
            // Base fields load before the replacement parameters.
            base.Initialize(taskNode);
            
            HardwareId = ReadTaskGuidNodeValue(taskNode, "hardwareId");
            HardwareName = ReadTaskStringNodeValue(taskNode, "hardwareName");
            RecordingServerId = ReadTaskGuidNodeValue(taskNode, "recordingServerId");
            RecordingServerName = ReadTaskStringNodeValue(taskNode, "recordingServerName");

            // The address stays a string here; it is not parsed into a Uri at creation, so a bad
            // format fails later.
            HardwareAddress = ReadTaskStringNodeValue(taskNode, "hardwareAddress");
            Port = ReadTaskIntegerNodeValue(taskNode, "port");
            // Both ports are read regardless of UseHttps; which one applies depends on that flag.
            UseHttps = ReadTaskBoolNodeValue(taskNode, "useHttps");
            HttpsPort = ReadTaskIntegerNodeValue(taskNode, "httpsPort");
            UserName = ReadTaskStringNodeValue(taskNode, "userName");
            Password = ReadTaskStringNodeValue(taskNode, "password");
            DriverNumber = ReadTaskIntegerNodeValue(taskNode, "driverNumber");
            CustomDriverData = ReadTaskStringNodeValue(taskNode, "customDriverData");
            AllowDeletingDisabledDevices = ReadTaskBoolNodeValue(taskNode, "allowDeletingDisabledDevices");
            // The acting user is read from plain nodes instead of a callcontext node, because this
            // class does not derive from the call context base.
            ActingUserSid = ReadTaskStringNodeValue(taskNode, "actingUserSid");
            ActingUserDomainAccountName = ReadTaskStringNodeValue(taskNode, "actingUserDomainAccountName");
            ActingUserLocationIPAddress = ReadTaskStringNodeValue(taskNode, "actingUserLocationIPAddress");
        }
    }
}
