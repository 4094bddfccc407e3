using System.Xml.XPath;
using VideoOS.Common.Integration.Command;

namespace VideoOS.Server
{
    /// <summary>
    /// Delete hardware task command.
    /// </summary>
    internal sealed class DeleteHardwareTaskCommand : SystemCallContextInfoTaskCommandBase
    {
        /// <summary>
        /// Id of the hardware to delete
        /// </summary>
        public System.Guid HardwareId { get; private set; }

        /// <summary>
        /// Name of the hardware to delete
        /// </summary>
        public string HardwareName { get; private set; }

        /// <summary>
        /// ID of the associated recording server
        /// </summary>
        public System.Guid RecordingServerId { get; private set; }

        /// <summary>
        /// Name of the associated recording server
        /// </summary>
        public string RecordingServerName { get; private set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        public DeleteHardwareTaskCommand(string taskXml) : base(taskXml)
        {
        }

        /// <summary>
        /// Initializes the derived object with data from XML
        /// </summary>
        /// <param name="taskNode">The parent node that holds the contents, as an XPathNavigator</param>
        protected override void Initialize(XPathNavigator taskNode)
        {
            // Base initialisation loads the call context before the hardware and recorder fields.
            base.Initialize(taskNode);

            // Ids and names are read separately, so a name here may not match the current name of
            // the hardware.
            HardwareId = ReadTaskGuidNodeValue(taskNode, "hardwareId");
            HardwareName = ReadTaskStringNodeValue(taskNode, "hardwareName");
            RecordingServerId = ReadTaskGuidNodeValue(taskNode, "recordingServerId");
            RecordingServerName = ReadTaskStringNodeValue(taskNode, "recordingServerName");
        }
    }
}
