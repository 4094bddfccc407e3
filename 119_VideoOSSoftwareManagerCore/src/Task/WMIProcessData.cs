namespace VideoOS.SoftwareManager.Core.Task
{
    /// <summary>
    /// One process-stop event seen by WMIProcessTask: the process and how it ended.
    /// </summary>
    public class WMIProcessData
    {
        public WMIProcessData(string name, uint processID, uint exitStatus, bool exitStatusValid)
        {
            Name = name;
            ProcessID = processID;
            ExitStatus = exitStatus;
            ExitStatusValid = exitStatusValid;
        }

        public string Name { get; private set; }

        public uint ProcessID { get; private set; }

        public uint ExitStatus { get; private set; }

        /// <summary>
        /// False when the event carried no exit status.
        /// </summary>
        public bool ExitStatusValid { get; private set; }
    }
}
