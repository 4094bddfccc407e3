using System;
using System.Xml.XPath;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.DeviceDiscovery;

namespace VideoOS.Server
{
    /// <summary>
    /// Hardware scan express task command.
    /// </summary>
    internal sealed class HardwareScanExpressTaskCommand : SystemTaskCommandBase, IStoppableTaskCommand
    {
        /// <summary>
        /// ID of recording server that should do the scanning
        /// </summary>
        public System.Guid RecordingServerId { get; private set; }

        /// <summary>
        /// Credentials to try
        /// </summary>
        public Credentials Credentials { get; private set; }

        /// <summary>
        /// If true, use <see cref="Credentials.DefaultName"/> and <see cref="Credentials.DefaultPassword"/>
        /// </summary>
        public bool UseDefaultCredentials { get; private set; }

        /// <summary>
        /// If true, use https
        /// </summary>
        public bool UseSecurePort { get; private set; }

        /// <summary>
        /// Order in which to use the selected hardware drivers for scanning
        /// </summary>
        public ScanPriorities PrioritizedDrivers { get; private set; }

        /// <summary>
        /// Indicates wether this task has been stopped.
        /// </summary>
        public bool Stopping { get; private set; }

        /// <summary>
        /// Raised when the task has been stopped
        /// </summary>
        public event EventHandler<StoppableTaskCommandEventArgs> TaskStopped; 
        
        /// <summary>
        /// Constructor for the HardwareScanExpressTaskCommand class.
        /// </summary>
        public HardwareScanExpressTaskCommand(string taskXml) : base(taskXml)
        {
            // A new task starts not stopping; the flag is only ever set by StopTask.
            Stopping = false;
        }

        /// <summary>
        /// Initializes the derived object with data from XML
        /// </summary>
        /// <param name="taskNode">The parent node that holds the contents, as an XPathNavigator</param>
        protected override void Initialize(XPathNavigator taskNode)
        {
            // Base fields load before the express scan parameters.
            base.Initialize(taskNode);

            // Load parameters
            RecordingServerId = ReadTaskGuidNodeValue(taskNode, "idRecorder");
            string credentialsListXml = ReadTaskStringNodeValue(taskNode, "credentialsListXml");
            // All credentials to try come from one XML list instead of separate user name and
            // password nodes.
            Credentials = Credentials.FromXml(credentialsListXml);
            UseDefaultCredentials = ReadTaskBoolNodeValue(taskNode, "useDefaultCredentials");
            UseSecurePort = ReadTaskBoolNodeValue(taskNode, "useSecurePort");
            string prioritizedDriverXml = ReadTaskStringNodeValue(taskNode, "prioritizedDriversXml");
            PrioritizedDrivers = ScanPriorities.FromXml(prioritizedDriverXml);
        }

        #region Implementation of IStoppableTaskCommand

        /// <summary>
        /// Stops a task.
        /// </summary>
        public void StopTask()
        {
            // Only the first call raises TaskStopped; later calls do nothing.
            if (!Stopping)
            {
                Stopping = true;
                // Handlers are copied to a local so an unsubscribe between the null check and the
                // call cannot cause a null reference.
                EventHandler<StoppableTaskCommandEventArgs> taskStopped = TaskStopped;
                if (taskStopped != null)
                {
                    taskStopped(this, new StoppableTaskCommandEventArgs(TaskId));
                }
            }
        }
        #endregion Implementation of IStoppableTaskCommand
    }
}
