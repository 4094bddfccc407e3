using System;
using System.Xml.XPath;
using VideoOS.Common.Integration.Command;

namespace VideoOS.Server
{
    /// <summary>
    /// Update hardware task command.
    /// </summary>
    internal sealed class UpdateHardwareTaskCommand : SystemTaskCommandBase
    {
        /// <summary>
        /// ID of the hardware that will be updated in the name of this recorder.
        /// </summary>
        public System.Guid HardwareId { get; private set; }
        /// <summary>
        /// Name of the hardware to update
        /// </summary>
        public string HardwareName { get; private set; }
        /// <summary>
        /// ID of the recording server that will perform the update.
        /// </summary>
        public System.Guid RecordingServerId { get; private set; }
        /// <summary>
        /// Name of the recording server that will perform the update
        /// </summary>
        public string RecordingServerName { get; private set; }
        /// <summary>
        /// ID of stored data where names and addresses of hardware are stored.
        /// </summary>
        public int SessionDataId { get; private set; }

        /// <summary>
        /// Constructor for the UpdateHardwareTaskCommand class.
        /// </summary>
        public UpdateHardwareTaskCommand(string taskXml) : base(taskXml)
        {
        }

        /// <summary>
        /// Initializes the derived object with data from XML
        /// </summary>
        /// <param name="taskNode">The parent node that holds the contents, as an XPathNavigator</param>
        protected override void Initialize(XPathNavigator taskNode)
        {
            // Base fields load before the update parameters.
            base.Initialize(taskNode);


            // Load parameters
            HardwareId = ReadTaskGuidNodeValue(taskNode, "hardwareId");
            HardwareName = ReadTaskStringNodeValue(taskNode, "hardwareName");
            RecordingServerId = ReadTaskGuidNodeValue(taskNode, "recordingServerId");
            RecordingServerName = ReadTaskStringNodeValue(taskNode, "recordingServerName");
            // SessionDataId points at stored data holding the hardware names and addresses to
            // apply.
            SessionDataId = ReadTaskIntegerNodeValue(taskNode, "sessionDataId");
        }
    }
}
