/*
 * Turns task XML into a command that targets one piece of hardware on a recording server, with the
 * hardware's name and a file identifier.
 */
using System;
using System.Xml.XPath;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;

namespace VideoOS.Server.CommandHandler
{
    internal sealed class FirmwareUpgradeTaskCommand : SystemCallContextInfoTaskCommandBase, ICommandWithSource
    {
        public Guid RecordingServerId { get; private set; }

        public Guid HardwareId { get; private set; }

        public string HardwareName { get; private set; }

        /// <summary>
        /// Stays a plain string because it is read with the string reader, unlike the Guid
        /// identifiers above.
        /// </summary>
        public string FileId { get; private set; }

        public FirmwareUpgradeTaskCommand(string taskXml) : base(taskXml)
        {
        }

        protected override void Initialize(XPathNavigator taskNode)
        {
            base.Initialize(taskNode);
            RecordingServerId = ReadTaskGuidNodeValue(taskNode, "recordingServerId");
            HardwareId = ReadTaskGuidNodeValue(taskNode, "hardwareId");
            HardwareName = ReadTaskStringNodeValue(taskNode, "hardwareName");
            FileId = ReadTaskStringNodeValue(taskNode, "fileId");
        }

        /// <summary>
        /// Makes the hardware, not the recording server, the command's source for
        /// ICommandWithSource.
        /// </summary>
        public Guid SourceId => HardwareId;
    }
}
