#pragma warning disable 1591
namespace VideoOS.Management.Common {
    
    
    /// <summary>
    /// Definition of VmoEventId.
    /// </summary>
    public enum VmoEventId {
        
        /// <summary>
        /// Information Base Event Id.
        /// </summary>
        InformationBaseEventId = 1000,
        
        /// <summary>
        /// Application Started Event Id.
        /// </summary>
        ApplicationStarted = 1100,
        
        /// <summary>
        /// Application Stopped Event Id.
        /// </summary>
        ApplicationStopped = 1101,
        
        /// <summary>
        /// Exception Base Event Id.
        /// </summary>
        ExceptionBaseEventId = 2000,
        
        /// <summary>
        /// Data Changed EventException.
        /// </summary>
        DataChangedEventException = 4200,
        
        /// <summary>
        /// Unhandled Exception Occurred.
        /// </summary>
        UnhandledExceptionOccurred = 8000,
        
        /// <summary>
        /// Thread Abort Exception.
        /// </summary>
        ThreadAbortException = 8001,
    }
    
    /// <summary>
    /// Failover Status.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute()]
    public sealed class FailoverStatus {
        
        /// <summary>
        /// Marked as a data member with no explicit name, so the property name itself becomes the
        /// serialized member name; renaming any such property changes the contract that the other
        /// side reads.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Status {
            get;
            set;
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ConnectStatus {
            get;
            set;
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string WatchingState {
            get;
            set;
        }
        
        /// <summary>
        /// Each entry describes one watched recorder; the array reference is stored as passed, so a
        /// null or empty array stays null or empty, and later changes to the caller's array show
        /// through here.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public VideoOS.Management.Common.RecorderWatchItem[] RecorderWatchItems {
            get;
            set;
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string FailingRecorderHostName {
            get;
            set;
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int FailingRecorderHostPort {
            get;
            set;
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid FailingRecorderId {
            get;
            set;
        }
        
        /// <summary>
        /// Initializes a new instance of the FailoverStatus class.
        /// </summary>
        public FailoverStatus(string status, string connectStatus, string watchingState, VideoOS.Management.Common.RecorderWatchItem[] recorderWatchItems, string failingRecorderHostName, int failingRecorderHostPort, System.Guid failingRecorderId) {
            // DataContractSerializer does not run this constructor when deserializing, so the
            // public setters are what fill the properties in that case; any check added here would
            // be skipped for received data.
            this.Status = status;
            this.ConnectStatus = connectStatus;
            this.WatchingState = watchingState;
            this.RecorderWatchItems = recorderWatchItems;
            this.FailingRecorderHostName = failingRecorderHostName;
            this.FailingRecorderHostPort = failingRecorderHostPort;
            this.FailingRecorderId = failingRecorderId;
        }
    }
    
    /// <summary>
    /// Recorder watch item.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute()]
    public sealed class RecorderWatchItem {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid RecorderId {
            get;
            set;
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string RecorderEndPoint {
            get;
            set;
        }
        
        /// <summary>
        /// Position is stored as given; nothing here bounds it or ties it to the item's index in
        /// the RecorderWatchItems array.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Position {
            get;
            set;
        }
        
        /// <summary>
        /// Initializes a new instance of the RecorderWatchItem class.
        /// </summary>
        public RecorderWatchItem(System.Guid recorderId, string recorderEndPoint, int position) {
            // No null or range checks: a null endpoint or a negative position is kept unchanged.
            this.RecorderId = recorderId;
            this.RecorderEndPoint = recorderEndPoint;
            this.Position = position;
        }
    }
}
#pragma warning restore 1591
