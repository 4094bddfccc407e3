using System;
using System.Xml.XPath;
using VideoOS.Common.Integration.Command;

namespace VideoOS.Server
{
    /// <summary>
    /// Get device presets task command.
    /// </summary>
    internal sealed class GetDevicePresetsTaskCommand : SystemTaskCommandBase
    {
        /// <summary>
        /// ID of the recorder that will be targetted by the task.
        /// </summary>
        public System.Guid RecordingServerId { get; private set; }

        /// <summary>
        /// ID of the device to retrieve presets for.
        /// </summary>
        public System.Guid DeviceId { get; private set; }

        /// <summary>
        /// Session Data ID to command targetted to a specific session.
        /// </summary>
        public long SessionDataId { get; private set; }

        /// <summary>
        /// Constructor for the GetDevicePresetsTaskCommand class.
        /// </summary>
        public GetDevicePresetsTaskCommand(string taskXml) : base(taskXml)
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
            // Base fields load before the preset parameters.
            base.Initialize(taskNode);

            // Load parameters
            RecordingServerId = ReadTaskGuidNodeValue(taskNode, "idRecorder");
            DeviceId = ReadTaskGuidNodeValue(taskNode, "idDevice");
            // SessionDataId is a long but read with the integer reader, so values are limited to
            // that reader's range.
            SessionDataId = ReadTaskIntegerNodeValue(taskNode, "sessionDataId");
        }
    }
}
