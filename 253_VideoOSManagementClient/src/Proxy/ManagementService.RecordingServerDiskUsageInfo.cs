/*
 * Describes disk usage for one path on a recording server and arrives as an element of
 * RecordingServerInformationInfo.DiskUsage. The sizes are longs holding whatever the service
 * reports, alongside a LastUpdated timestamp. The class computes nothing, so the caller derives
 * any share. For example, MediaData 40 and TotalSize 200 give 20 percent when divided as doubles,
 * but 40 / 200 in long arithmetic gives 0.
 */
namespace VideoOS.Management.Client.Proxy {
    
    
    [global::System.Runtime.Serialization.DataContractAttribute(Name="RecordingServerDiskUsageInfo", Namespace="http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    public class RecordingServerDiskUsageInfo : object, global::System.Runtime.Serialization.IExtensibleDataObject {
        
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        /// <summary>
        /// Nothing here ties Free, MediaData and OtherData to TotalSize, so do not assume they add
        /// up to it.
        /// </summary>
        private long FreeField;
        
        /// <summary>
        /// DateTimeOffset carries an offset, and comparisons between two values use the same
        /// instant rather than local clock readings.
        /// </summary>
        private System.DateTimeOffset LastUpdatedField;
        
        private long MediaDataField;
        
        private long OtherDataField;
        
        /// <summary>
        /// May be null when the element is missing from the response.
        /// </summary>
        private string PathField;
        
        private long TotalSizeField;
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public long Free {
            get {
                return this.FreeField;
            }
            set {
                this.FreeField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTimeOffset LastUpdated {
            get {
                return this.LastUpdatedField;
            }
            set {
                this.LastUpdatedField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public long MediaData {
            get {
                return this.MediaDataField;
            }
            set {
                this.MediaDataField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public long OtherData {
            get {
                return this.OtherDataField;
            }
            set {
                this.OtherDataField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Path {
            get {
                return this.PathField;
            }
            set {
                this.PathField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public long TotalSize {
            get {
                return this.TotalSizeField;
            }
            set {
                this.TotalSizeField = value;
            }
        }

		public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
    }
}
