/*
 * Turns task XML into a command naming a recording server by id and name, plus a flag for whether
 * marked data may also be deleted.
 */
using System;
using System.Xml.XPath;

namespace VideoOS.Server.CommandHandler
{
    internal sealed class DeleteRecorderTaskCommand : SystemCallContextInfoTaskCommandBase
    {
        public Guid RecordingServerId { get; private set; }

        public string RecordingServerName { get; private set; }
        /// <summary>
        /// Filled from the "deleteMarkedData" node, so the XML name differs from the property name.
        /// </summary>
        public bool UserAcceptedToDeleteMarkedData { get; private set; }

        public DeleteRecorderTaskCommand(string taskXml) : base(taskXml)
        {
            // Allows this command only a single retry, set in the constructor rather than in
            // Initialize.
            MaxRetryCount = 1;
        }

        protected override void Initialize(XPathNavigator taskNode)
        {
            base.Initialize(taskNode);

            RecordingServerId = ReadTaskGuidNodeValue(taskNode, "recordingServerId");
            RecordingServerName = ReadTaskStringNodeValue(taskNode, "recordingServerName");
            UserAcceptedToDeleteMarkedData = ReadTaskBoolNodeValue(taskNode, "deleteMarkedData");
        }
    }
}
