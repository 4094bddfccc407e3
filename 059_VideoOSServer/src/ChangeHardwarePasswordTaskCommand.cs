using System.Xml.XPath;
using VideoOS.Common.Integration.Command;

namespace VideoOS.Server
{
    /// <summary>
    /// Change hardware password command.
    /// </summary>
    internal sealed class ChangeHardwarePasswordTaskCommand : SystemTaskCommandBase, ICommandWithSource
    {
        /// <summary>
        /// ID of the recorder that will be targetted by the task.
        /// </summary>
        public System.Guid RecordingServerId { get; private set; }

        /// <summary>
        /// ID of the hardware that will be updated in the name of this recorder.
        /// </summary>
        public System.Guid HardwareId { get; private set; }

        /// <summary>
        /// Name of the hardware to update
        /// </summary>
        public string HardwareName { get; private set; }

        /// <summary>
        /// User name to use when connecting
        /// </summary>
        public string UserName { get; private set; }

        /// <summary>
        /// New password
        /// </summary>
        public string Password { get; private set; }

        /// <summary>
        /// Constructor for the ChangeHardwarePasswordTaskCommand class.
        /// </summary>
        public ChangeHardwarePasswordTaskCommand(string taskXml) : base(taskXml)
        {
        }

        /// <summary>
        /// Initializes the derived object with data from XML
        /// </summary>
        /// <param name="taskNode">The parent node that holds the contents, as an XPathNavigator</param>
        protected override void Initialize(XPathNavigator taskNode)
        {
            // Base fields load before the password change parameters.
            base.Initialize(taskNode);

            // Load parameters
            RecordingServerId = ReadTaskGuidNodeValue(taskNode, "recordingServerId");
            HardwareId = ReadTaskGuidNodeValue(taskNode, "hardwareId");
            HardwareName = ReadTaskStringNodeValue(taskNode, "hardwareName");
            UserName = ReadTaskStringNodeValue(taskNode, "userName");
            Password = ReadTaskStringNodeValue(taskNode, "password");
        }

        /// <summary>
        /// The source is the recording server, not the hardware, so commands are grouped by
        /// recorder.
        /// </summary>
        public System.Guid SourceId
        {
            get { return RecordingServerId; }
        }
    }
}
