using System;
using System.Xml.XPath;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.DeviceDiscovery;

namespace VideoOS.Server
{
    /// <summary>
    /// Hardware scan task command.
    /// </summary>
    internal sealed class HardwareScanTaskCommand : SystemTaskCommandBase, IStoppableTaskCommand
    {
        /// <summary>
        /// ID of recording server that should do the scanning
        /// </summary>
        public System.Guid RecordingServerId { get; private set; }

        /// <summary>
        /// First address to scan.
        /// </summary>
        public Uri Address { get; private set; }

        /// <summary>
        /// Username for authorization against hardware
        /// </summary>
        public string UserName { get; private set; }

        /// <summary>
        /// Password for authorization against hardware
        /// </summary>
        public string Password { get; private set; }

        /// <summary>
        /// If true, use <see cref="Credentials.DefaultName"/> and <see cref="Credentials.DefaultPassword"/>
        /// </summary>
        public bool UseDefaultCredentials { get; private set; }

        /// <summary>
        /// Hardware drivers to use for scanning
        /// </summary>
        public ScanPriorities SelectedDrivers { get; private set; }

        /// <summary>
        /// Order in which to use the selected hardware drivers for scanning
        /// </summary>
        public ScanPriorities PrioritizedDrivers { get; private set; }

        /// <summary>
        /// The addresses (and corresponding drivers) to scan for
        /// </summary>
        public AddressDriverPairs AddressDriverPairs { get; private set; }

        /// <summary>
        /// Indicates wether this task has been stopped.
        /// </summary>
        public bool Stopping { get; private set; }

        /// <summary>
        /// Raised when the task has been stopped
        /// </summary>
        public event EventHandler<StoppableTaskCommandEventArgs> TaskStopped; 
        
        /// <summary>
        /// Constructor for the HardwareScanTaskCommand class.
        /// </summary>
        public HardwareScanTaskCommand(string taskXml) : base(taskXml)
        {
            // A new task starts not stopping; StopTask sets the flag once and never clears it.
            Stopping = false;
        }

        /// <summary>
        /// Initializes the derived object with data from XML
        /// </summary>
        /// <param name="taskNode">The parent node that holds the contents, as an XPathNavigator</param>
        protected override void Initialize(XPathNavigator taskNode)
        {
            // Base fields load before the scan parameters.
            base.Initialize(taskNode);

            // Load parameters
            RecordingServerId = ReadTaskGuidNodeValue(taskNode, "idRecorder");
            Address = ReadTaskUriNodeValue(taskNode, "address");
            UserName = ReadTaskStringNodeValue(taskNode, "userName");
            Password = ReadTaskStringNodeValue(taskNode, "password");
            UseDefaultCredentials = ReadTaskBoolNodeValue(taskNode, "useDefaultCredentials");
            string selectedDriversXml = ReadTaskStringNodeValue(taskNode, "selectedDriversXml");
            string prioritizedDriverXml = ReadTaskStringNodeValue(taskNode, "prioritizedDriversXml");
            // Both driver lists are required nodes; the address and driver list below is optional.
            SelectedDrivers = ScanPriorities.FromXml(selectedDriversXml);
            PrioritizedDrivers = ScanPriorities.FromXml(prioritizedDriverXml);

            string addressDriverXml;
            // A missing addressWithDriverListXml node gives an empty list rather than null.
            if (TryReadTaskStringNodeValue(taskNode, "addressWithDriverListXml", out addressDriverXml))
            {
                AddressDriverPairs = AddressDriverPairs.FromXml(addressDriverXml);
            }
            else
            {
                AddressDriverPairs = new AddressDriverPairs();
            }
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
