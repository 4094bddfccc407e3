using System;
using VideoOS.Shared.CommandHandling;
using System.Net;

namespace VideoOS.Shared.Commands
{
    /// <summary>
    /// Command for requesting/starting a hardware detection/scan. 
    /// Query for progress and results using HardwareScanStatusCommand
    /// </summary>
    [Serializable]
    public class HardwareScanCommand : Command, ILingeringCommand
    {
        Guid recorderId;
        Guid scanSessionId;
        HardwareScanOperation scanOperation;
        string scanRangesXml;
        bool excludeExistingHardware;

        /// <summary>
        /// ScanRangesXml starts empty and ExcludeExistingHardware starts true, and both can be
        /// changed through their setters before the command is sent.
        /// </summary>
        public HardwareScanCommand(Guid recorderId, Guid scanSessionId, HardwareScanOperation scanOperation)
        {
            this.recorderId = recorderId;
            this.scanSessionId = scanSessionId;
            this.scanOperation = scanOperation;
            // Starts empty rather than null, so a scan that adds no ranges still sends a defined
            // string.
            this.scanRangesXml = String.Empty;
            // Defaults to true, so a scan skips hardware already known unless the caller clears
            // this flag.
            this.excludeExistingHardware = true;
        }
        /// <summary>
        /// The recorder id of the recorder that will do the hardware scan
        /// </summary>
        public Guid RecorderId
        {
            get { return recorderId; }
            set { recorderId = value; }
        }

        /// <summary>
        /// Identifies the scan so that later status queries and responses can be matched to this
        /// request.
        /// </summary>
        public Guid ScanSessionId
        {
            get { return scanSessionId; }
            set { scanSessionId = value; }
        }

        /// <summary>
        /// Enum value for what hardware scan operation to be requested
        /// </summary>
        public HardwareScanOperation ScanOperation
        {
            get { return scanOperation; }
            set { scanOperation = value; }
        }

        /// <summary>
        /// This set of scan ranges are added to the ranges given in the LogInToRecorder command, before the hardware scan is started
        /// </summary>
        public String ScanRangesXml
        {
            get { return scanRangesXml; }
            set { scanRangesXml = value; }
        }

        public bool ExcludeExistingHardware
        {
            get { return excludeExistingHardware; }
            set { excludeExistingHardware = value; }
        }
    }

    /// <summary>
    /// Response containing information of a hardware scan in progress
    /// </summary>
    [Serializable]
    public class HardwareScanStatusResponse : Response
    {
        /// <summary>
        /// No check ties ProgressCurrent to ProgressMax, so readers computing a percentage must
        /// guard against a zero maximum themselves.
        /// </summary>
        int progressmax;
        int progresscurrent;
        string currentAction;
        IPAddress currentIPAddress;
        string currentInfo;

        /// <summary>
        /// max value of progress
        /// </summary>
        public int ProgressMax
        {
            get { return progressmax; }
            set { progressmax = value; }
        }
        /// <summary>
        /// current progress value for current operation
        /// </summary>
        public int ProgressCurrent
        {
            get { return progresscurrent; }
            set { progresscurrent = value; }
        }
        /// <summary>
        /// current action string
        /// </summary>
        public string CurrentAction
        {
            get { return currentAction; }
            set { currentAction = value; }
        }
        /// <summary>
        /// current ip address being scanned
        /// </summary>
        public IPAddress CurrentIPAddress
        {
            get { return currentIPAddress; }
            set { currentIPAddress = value; }
        }
        /// <summary>
        /// additional information to currently detected ip address
        /// </summary>
        public string CurrentInfo
        {
            get { return currentInfo; }
            set { currentInfo = value; }
        }

        /// <summary>
        /// construct response
        /// </summary>
        public HardwareScanStatusResponse(int progressmax, int progresscurrent, string currentAction, IPAddress currentIPAddress, string currentInfo)
        {
            this.progressmax = progressmax;
            this.progresscurrent = progresscurrent;
            this.currentAction = currentAction;
            this.currentIPAddress = currentIPAddress;
            this.currentInfo = currentInfo;
        }
    }

    /// <summary>
    /// Describes one address found by a scan, including the credentials and the product match used
    /// for it. All fields are read-only after construction.
    /// </summary>
    [Serializable]
    public class HardwareDetectionInfo
    {
        IPAddress ipAddress;
        string scanRangeXml;
        string username;
        string password;
        string productId;
        string autodetectresult;

        public HardwareDetectionInfo(IPAddress ipAddress, string scanRangeXml, string username, string password, string productId, string autodetectresult)
        {
            this.ipAddress = ipAddress;
            this.scanRangeXml = scanRangeXml;
            this.username = username;
            this.password = password;
            this.productId = productId;
            this.autodetectresult = autodetectresult;
        }

        public IPAddress IPAddress
        {
            get { return ipAddress; }
        }
        public string ScanRangeXml
        {
            get { return scanRangeXml; }
        }
        public string Username
        {
            get { return username; }
        }
        public string Password
        {
            get { return password; }
        }
        public string ProductId
        {
            get { return productId; }
        }
        public string AutoDetectResult
        {
            get { return autodetectresult; }
        }
    }

    /// <summary>
    /// Response with result of executed HardwareScanCommand
    /// </summary>
    [Serializable]
    public class HardwareScanCompleteResponse : Response
    {
        /// <summary>
        /// All three lists stay null until set, because the parameterless constructor fills none of
        /// them. Readers must treat null as "no entries".
        /// </summary>
        HardwareDetectionInfo[] hardwareDetected;
        HardwareDetectionInfo[] hardwareRejected;
        HardwareDetectionInfo[] hardwareTimedOut;

        public HardwareScanCompleteResponse()
        {
        }

        public HardwareDetectionInfo[] HardwareDetected
        {
            get { return hardwareDetected; }
            set { hardwareDetected = value; }
        }
        public HardwareDetectionInfo[] HardwareRejected
        {
            get { return hardwareRejected; }
            set { hardwareRejected = value; }
        }
        public HardwareDetectionInfo[] HardwareTimedOut
        {
            get { return hardwareTimedOut; }
            set { hardwareTimedOut = value; }
        }
    }
}
