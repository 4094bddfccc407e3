using System;
using System.Xml.XPath;

namespace VideoOS.Server.CommandHandler
{
    /// <summary>
    /// Task command for authorizing a recording server
    /// </summary>
    public sealed class AuthorizeRecordingServerTaskCommand : SystemTaskCommandBase
    {
        /// <summary>
        /// Gets the recording server id.
        /// </summary>
        /// <value>The recording server id.</value>
        public Guid RecordingServerId { get; private set; }

        /// <summary>
        /// Gets the recording server name.
        /// </summary>
        /// <value>The recording server name.</value>
        public string RecordingServerName { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="AuthorizeRecordingServerTaskCommand"/> class.
        /// </summary>
        /// <param name="taskXml">The task XML.</param>
        public AuthorizeRecordingServerTaskCommand(string taskXml) : base(taskXml)
        {
        }

        /// <summary>
        /// Initializes the specified task node.
        /// </summary>
        /// <param name="taskNode">The task node.</param>
        protected override void Initialize(XPathNavigator taskNode)
        {
            base.Initialize(taskNode);

            // Both values are read from child nodes of the task XML after the base class has
            // parsed it.
            RecordingServerId = ReadTaskGuidNodeValue(taskNode, "recordingServerId");
            RecordingServerName = ReadTaskStringNodeValue(taskNode, "recordingServerName");
        }
    }
}
