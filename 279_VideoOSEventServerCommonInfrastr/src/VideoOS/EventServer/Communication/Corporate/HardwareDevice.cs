namespace VideoOS.EventServer.Communication.Corporate
{
    #pragma warning disable 1591

    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="VideoStreamStatistics", Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    public class VideoStreamStatistics : MediaStreamStatisticsBase
    {
        private Size ImageResolutionField;

        private string VideoFormatField;

        private ulong ImageSizeInBytesField;

        private double FPSRequestedField;

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, EmitDefaultValue=false)]
        public Size ImageResolution {
            get {
                return this.ImageResolutionField;
            }
            set {
                this.ImageResolutionField = value;
            }
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false)]
        public string VideoFormat {
            get {
                return this.VideoFormatField;
            }
            set {
                this.VideoFormatField = value;
            }
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=2)]
        public ulong ImageSizeInBytes {
            get {
                return this.ImageSizeInBytesField;
            }
            set {
                this.ImageSizeInBytesField = value;
            }
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=3)]
        public double FPSRequested {
            get {
                return this.FPSRequestedField;
            }
            set {
                this.FPSRequestedField = value;
            }
        }
    }

    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="MediaStreamStatisticsBase", Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(VideoStreamStatistics))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(MetadataStreamStatistics))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(AudioStreamStatistics))]
    public class MediaStreamStatisticsBase : System.Runtime.Serialization.IExtensibleDataObject
    {
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        private System.Guid StreamIdField;

        private string NameField;

        private bool RecordingStreamField;

        private bool LiveStreamField;

        private bool LiveStreamDefaultField;

        private bool LiveStreamRunAlwaysField;

        private ulong BPSField;

        private double FPSField;

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public System.Guid StreamId {
            get {
                return this.StreamIdField;
            }
            set {
                this.StreamIdField = value;
            }
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string Name {
            get {
                return this.NameField;
            }
            set {
                this.NameField = value;
            }
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=2)]
        public bool RecordingStream {
            get {
                return this.RecordingStreamField;
            }
            set {
                this.RecordingStreamField = value;
            }
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=3)]
        public bool LiveStream {
            get {
                return this.LiveStreamField;
            }
            set {
                this.LiveStreamField = value;
            }
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=4)]
        public bool LiveStreamDefault {
            get {
                return this.LiveStreamDefaultField;
            }
            set {
                this.LiveStreamDefaultField = value;
            }
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=5)]
        public bool LiveStreamRunAlways {
            get {
                return this.LiveStreamRunAlwaysField;
            }
            set {
                this.LiveStreamRunAlwaysField = value;
            }
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=6)]
        public ulong BPS {
            get {
                return this.BPSField;
            }
            set {
                this.BPSField = value;
            }
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=7)]
        public double FPS {
            get {
                return this.FPSField;
            }
            set {
                this.FPSField = value;
            }
        }
    }

    #pragma warning restore 1591
}
