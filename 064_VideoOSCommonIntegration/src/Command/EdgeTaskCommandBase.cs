using System;
using System.Security;
using System.Xml.XPath;

namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// Represents task command supporting stopping for tasks performed in Edge domain.
    /// </summary>
    public abstract class EdgeTaskCommandBase : TaskCommandBase, IStoppableTaskCommand, ITaskCommandBase
    {
        /// <summary>
        /// Edge task type.
        /// </summary>
        public EdgeTaskType TaskType { get; private set; }

        /// <summary>
        /// Gets or sets recorder id which is performing the task.
        /// </summary>
        public Guid RecorderId { get; private set; }

        /// <summary>
        /// Get deviceId for which the task is perfomed.
        /// </summary>
        public Guid DeviceId { get; private set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="taskXml">A task XML</param>
        /// <param name="stopping">Boolean value indicating if task should be stopped.</param>
        protected EdgeTaskCommandBase(string taskXml, bool stopping)
            : base(taskXml)
        {
            // The flag is set before any stop request, so a command created already stopping never
            // raises TaskStopped.
            Stopping = stopping;
        }

        /// <summary>
        /// Event on <see cref="StopTask()"/> called
        /// </summary>
        public event EventHandler<StoppableTaskCommandEventArgs> TaskStopped;

        /// <summary>
        /// Gets value indicating if task should stop
        /// </summary>
        public bool Stopping { get; private set; }

        /// <summary>
        /// Marks the task as stopping and raises <see cref="TaskStopped"/> the first time it is called.
        /// </summary>
        public void StopTask()
        {
            // Repeated calls are no-ops, so subscribers see at most one TaskStopped per instance.
            if (Stopping)
            {
                return;
            }
            // Stopping is set before the event is raised, so a handler that calls StopTask again
            // returns at once.
            Stopping = true;
            TaskStopped?.Invoke(this, new StoppableTaskCommandEventArgs(TaskId));
        }

        /// <summary>
        /// Initializes the command using specified xml navigator.
        /// </summary>
        /// <param name="taskNode">A task XML navigator.</param>
        protected override void Initialize(XPathNavigator taskNode)
        {
            // Base values are read first; RecorderId comes from the "target" node and DeviceId
            // from "idDevice".
            base.Initialize(taskNode);

            RecorderId = ReadTaskGuidNodeValue(taskNode, "target");
            DeviceId = ReadTaskGuidNodeValue(taskNode, "idDevice");
        }

        /// <summary>
        /// Tries to create a command instance from xml config.
        /// </summary>
        /// <param name="taskXml">A task XML</param>
        /// <param name="stopping">A stopping flag</param>
        /// <returns>An instance of <see cref="EdgeTaskCommandBase"/>.</returns>
        public static EdgeTaskCommandBase CreateCommandFromXml(string taskXml, bool stopping)
        {
            // A null string is rejected here rather than failing inside StringReader.
            if (taskXml == null)
            {
                throw new ArgumentNullException(nameof(taskXml));
            }

            EdgeTaskCommandBase result;

            // DTD processing is prohibited, so task XML carrying a DOCTYPE fails to parse instead
            // of expanding entities.
            using (System.IO.StringReader sringReader = new System.IO.StringReader(taskXml))
            using (var xmlReader = System.Xml.XmlReader.Create(sringReader, new System.Xml.XmlReaderSettings { DtdProcessing = System.Xml.DtdProcessing.Prohibit }))
            {
                var navigator = new XPathDocument(xmlReader).CreateNavigator();
                // Only a root element named "task" is accepted; any other root ends in
                // InvalidTaskXmlException.
                var taskNode = navigator.SelectSingleNode("task");

                if (taskNode == null)
                {
                    throw new InvalidTaskXmlException("The task xml contains no 'task' node. Xml: " + taskXml);
                }

                var taskTypeText = taskNode.GetAttribute("type", string.Empty);

                // The type attribute is compared exactly and case-sensitively; a missing attribute
                // yields an empty string and falls to NotSupportedException.
                if (taskTypeText == "Edge.StorageRetrieval")
                {
                    // TaskType and Permanent are set in the initializer before Initialize runs, so
                    // overrides of Initialize can already read them.
                    result = new EdgeStorageRetrievalCommand(taskXml, stopping)
                    {
                        TaskType = EdgeTaskType.StorageRetrieval,
                        Permanent = true
                    };

                    // Initialize is called once the object is fully built, not from a constructor,
                    // so derived fields are set when it runs.
                    result.Initialize(taskNode);
                }
                else
                {
                    throw new NotSupportedException("The task type is not supported. Type: " + taskTypeText);
                }
            }

            return result;
        }
    }
}
