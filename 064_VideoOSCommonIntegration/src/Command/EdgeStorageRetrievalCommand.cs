using System;
using System.Xml.XPath;

namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// Represents task command for StorageRetrieval task
    /// </summary>
    public class EdgeStorageRetrievalCommand : EdgeTaskCommandBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EdgeStorageRetrievalCommand"/> class.
        /// </summary>
        /// <param name="taskXml">A task XML</param>
        /// <param name="stopping">Boolean value indicating if task should be stopped.</param>
        public EdgeStorageRetrievalCommand(string taskXml, bool stopping)
            : base(taskXml, stopping)
        {
            // Storage retrieval allows up to 5 retries; this value overrides whatever the base
            // constructor set.
            MaxRetryCount = 5;
        }

        /// <summary>
        /// Start time for which edge storage retrieval task is performed
        /// </summary>
        public DateTime EdgeStartTime { get; private set; }

        /// <summary>
        /// End time for which edge storage retrieval task is performed
        /// </summary>
        public DateTime EdgeEndTime { get; private set; }

        /// <summary>
        /// Initializes StorageRetrieval task specific parameters.
        /// </summary>
        /// <param name="taskNode">A task XML navigator.</param>
        protected override void Initialize(XPathNavigator taskNode)
        {
            // Base fields (RecorderId, DeviceId) are read before the time range.
            base.Initialize(taskNode);
            // The range is taken as written; nothing here checks that startTime precedes endTime.
            EdgeStartTime = ReadTaskDateTimeNodeValue(taskNode, "startTime");
            EdgeEndTime = ReadTaskDateTimeNodeValue(taskNode, "endTime");
        }
    }
}
