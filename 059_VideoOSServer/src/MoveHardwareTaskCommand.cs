using System.Xml.XPath;
using VideoOS.Common.Integration.Command;

namespace VideoOS.Server
{
    /// <summary>
    /// Move device task command.
    /// </summary>
    internal sealed class MoveHardwareTaskCommand : SystemTaskCommandBase, ICommandWithSource
    {
        /// <summary>
        /// Hardware Id
        /// </summary>
        public System.Guid HardwareId { get; private set; }

        /// <summary>
        /// Hardware name
        /// </summary>
        public string HardwareName { get; private set; }

        /// <summary>
        /// Source Recorder Id
        /// </summary>
        public System.Guid SourceRecorderId { get; private set; }

        /// <summary>
        /// Source Recorder name
        /// </summary>
        public string SourceRecorderName { get; private set; }

        /// <summary>
        /// Destination Recorder Id
        /// </summary>
        public System.Guid DestinationRecorderId { get; private set; }

        /// <summary>
        /// Destination Recorder name
        /// </summary>
        public string DestinationRecorderName { get; private set; }

        /// <summary>
        /// Destination Storage Id
        /// </summary>
        public System.Guid DestinationStorageId { get; private set; }

        /// <summary>
        /// Destination Storage name
        /// </summary>
        public string DestinationStorageName { get; private set; }

        /// <summary>
        /// Indicates whether the problems on the source Recording Server should be ignored
        /// </summary>
        public bool IgnoreSourceRecordingServer { get; private set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        public MoveHardwareTaskCommand(string taskXml) : base(taskXml)
        {
        }

        /// <summary>
        /// Initializes the derived object with data from XML
        /// </summary>
        /// <param name="taskNode">The parent node that holds the contents, as an XPathNavigator</param>
        protected override void Initialize(XPathNavigator taskNode)
        {
            // Base fields load first; the names below sit beside the ids and are read as given.
            base.Initialize(taskNode);
            HardwareId = ReadTaskGuidNodeValue(taskNode, "hardwareId");
            HardwareName = ReadTaskStringNodeValue(taskNode, "hardwareName");
            SourceRecorderId = ReadTaskGuidNodeValue(taskNode, "sourceRecorderId");
            SourceRecorderName = ReadTaskStringNodeValue(taskNode, "sourceRecorderName");
            DestinationRecorderId = ReadTaskGuidNodeValue(taskNode, "destinationRecorderId");
            DestinationRecorderName = ReadTaskStringNodeValue(taskNode, "destinationRecorderName");
            DestinationStorageId = ReadTaskGuidNodeValue(taskNode, "destinationStorageId");
            DestinationStorageName = ReadTaskStringNodeValue(taskNode, "destinationStorageName");
            // When true, problems on the source recording server are to be ignored during the
            // move.
            IgnoreSourceRecordingServer = ReadTaskBoolNodeValue(taskNode, "ignoreSourceRecordingServer");
        }
        
        /// <summary>
        /// The hardware being moved is the command's source, unlike the password change, whose
        /// source is the recorder.
        /// </summary>
        System.Guid ICommandWithSource.SourceId
        {
            get { return HardwareId; }
        }
    }
}
