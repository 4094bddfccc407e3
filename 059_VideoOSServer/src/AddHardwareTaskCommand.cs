using System;
using System.Xml.XPath;
using VideoOS.Common.Integration.Command;

namespace VideoOS.Server
{
    /// <summary>
    /// Add hardware task command.
    /// </summary>
    internal sealed class AddHardwareTaskCommand : SystemCallContextInfoTaskCommandBase
    {
        /// <summary>
        /// ID of the recording server.
        /// </summary>
        public System.Guid RecordingServerId { get; private set; }
        /// <summary>
        /// Hardware ipaddress.
        /// </summary>
        public Uri Address { get; private set; }
        /// <summary>
        /// Hardware login username.
        /// </summary>
        public string UserName { get; private set; }
        /// <summary>
        /// Hardware login password.
        /// </summary>
        public string Password { get; private set; }
        /// <summary>
        /// Number of hardware driver to add
        /// </summary>
        public int DriverNumber { get; private set; }
        /// <summary>
        /// Hardware definition (xml) selected by driver
        /// </summary>
        public string DefinitionXml { get; private set; }
        /// <summary>
        /// Custom driver data
        /// </summary>
        public string CustomData { get; private set; }

        /// <summary>
        /// Constructor for the AddHardwareTaskCommand class.
        /// </summary>
        public AddHardwareTaskCommand(string taskXml) : base(taskXml)
        {
            // Few retries
            MaxRetryCount = 1;
        }

        /// <summary>
        /// Initializes the derived object with data from XML
        /// </summary>
        /// <param name="taskNode">The parent node that holds the contents, as an XPathNavigator</param>
        protected override void Initialize(XPathNavigator taskNode)
        {
            // Base initialisation runs first so the call context is loaded before the hardware
            // parameters.
            base.Initialize(taskNode);

            // Load parameters
            RecordingServerId = ReadTaskGuidNodeValue(taskNode, "idRecorder");
            // Address is parsed as a Uri, so an invalid address fails here at task creation rather
            // than at execution.
            Address = ReadTaskUriNodeValue(taskNode, "address");
            UserName = ReadTaskStringNodeValue(taskNode, "userName");
            Password = ReadTaskStringNodeValue(taskNode, "password");
            // driverNumber is read as an integer; parse behaviour on bad input is up to
            // ReadTaskIntegerNodeValue.
            DriverNumber = ReadTaskIntegerNodeValue(taskNode, "driverNumber");
            DefinitionXml = ReadTaskStringNodeValue(taskNode, "definitionXml");
            CustomData = ReadTaskStringNodeValue(taskNode, "customdata");
        }
    }
}
