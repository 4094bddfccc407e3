// The recorder command service's data types (the wsdl's complex types, in the namespace of the
// IOState and SmartSearchStatusType enums beside them); members as the client maps them.
namespace VideoOS.Common.Proxy.Recorder {
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSRecorderCommand")]
    public partial class ClientCapabilities {
        
        /// <remarks/>
        public bool PrivacyMask { get; set; }
        
        /// <remarks/>
        public int PrivacyMaskVersion { get; set; }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSRecorderCommand")]
    public partial class ImageMask {
        
        /// <remarks/>
        public Size Size { get; set; }
        
        /// <remarks/>
        public string Mask { get; set; }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSRecorderCommand")]
    public partial class JPEGData : VideoOS.Shared.ServerAPI.Interface.IJPEGData {
        
        /// <remarks/>
        public System.DateTime Time { get; set; }
        
        /// <remarks/>
        public byte[] Data { get; set; }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSRecorderCommand")]
    public partial class ManualRecordingInfo {
        
        /// <remarks/>
        public System.Guid DeviceId { get; set; }
        
        /// <remarks/>
        public bool IsManualRecording { get; set; }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSRecorderCommand")]
    public partial class ManualRecordingResult {
        
        /// <remarks/>
        public System.Guid DeviceId { get; set; }
        
        /// <remarks/>
        public int ResultCode { get; set; }
        
        /// <remarks/>
        public string Message { get; set; }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSRecorderCommand")]
    public partial class MotionAreaInfo {
        
        /// <remarks/>
        public int X { get; set; }
        
        /// <remarks/>
        public int Y { get; set; }
        
        /// <remarks/>
        public int Width { get; set; }
        
        /// <remarks/>
        public int Height { get; set; }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSRecorderCommand")]
    public partial class MotionAreaInfos {
        
        /// <remarks/>
        public Size Resolution { get; set; }
        
        /// <remarks/>
        public MotionAreaInfo[] Areas { get; set; }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSRecorderCommand")]
    public partial class MulticastInfo {
        
        /// <remarks/>
        public System.Guid DeviceId { get; set; }
        
        /// <remarks/>
        public string IPAddress { get; set; }
        
        /// <remarks/>
        public int ServerPort { get; set; }
        
        /// <remarks/>
        public int ClientPort { get; set; }
        
        /// <remarks/>
        public TimeDuration KeepAliveInterval { get; set; }
        
        /// <remarks/>
        public bool Encrypted { get; set; }
        
        /// <remarks/>
        public System.Guid MulticastSessionId { get; set; }
        
        /// <remarks/>
        public uint SSRC { get; set; }
        
        /// <remarks/>
        public string PrivacyMask { get; set; }
        
        /// <remarks/>
        public int PrivacyMaskVersion { get; set; }
        
        /// <remarks/>
        public bool Success { get; set; }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSRecorderCommand")]
    public partial class PTZArgs : VideoOS.Shared.ServerAPI.Interface.IPTZArgs {
        
        /// <remarks/>
        public PTZPairDouble[] movement { get; set; }
        
        /// <remarks/>
        public PTZPairDouble[] speed { get; set; }
        
        /// <remarks/>
        public PTZPairBoolean[] automatic { get; set; }
        
        /// <remarks/>
        public bool Normalized { get; set; }
        
        /// <summary>
        /// The explicit implementation lets the interface expose the movement pairs as
        /// IPTZPairDouble[] while the public movement property keeps the concrete PTZPairDouble[].
        /// XML serialization sees only public properties, so it reads and writes the concrete
        /// array. Code that holds the object as IPTZArgs reaches the pairs only through this
        /// member.
        /// </summary>
        VideoOS.Shared.ServerAPI.Interface.IPTZPairDouble[] VideoOS.Shared.ServerAPI.Interface.IPTZArgs.movement {
            // Returns the stored array object itself, not a copy; this works because a
            // PTZPairDouble[] converts implicitly to IPTZPairDouble[] through reference-array
            // covariance. Storing an element of another IPTZPairDouble type through that view
            // throws ArrayTypeMismatchException at run time. A null property gives null.
            get { return this.movement; }
            // Array.ConvertAll builds a new PTZPairDouble[] of the same length and casts each
            // element into it, so later changes to the caller's array do not reach this object. A
            // null array stays null and null elements stay null. An element of another type that
            // implements the interface throws InvalidCastException. For example, two pairs in give
            // a new two-slot array holding the same two objects, and an empty array gives an empty
            // array.
            set { this.movement = value == null ? null : System.Array.ConvertAll(value, p => (PTZPairDouble)p); }
        }
        
        /// <summary>
        /// The speed pairs follow the same pattern as movement: the public property stays concrete
        /// for serialization, and this member presents it as the interface array.
        /// </summary>
        VideoOS.Shared.ServerAPI.Interface.IPTZPairDouble[] VideoOS.Shared.ServerAPI.Interface.IPTZArgs.speed {
            // Hands out the stored array itself through covariance, so anything written into its
            // slots lands in this object's speed array and must be a PTZPairDouble instance.
            get { return this.speed; }
            // The array is copied and cast element by element, but the pairs themselves are
            // shared, not cloned. A later change to a pair's name or value is therefore also seen
            // through this object.
            set { this.speed = value == null ? null : System.Array.ConvertAll(value, p => (PTZPairDouble)p); }
        }
        
        /// <summary>
        /// The Boolean pairs use the same mapping, with PTZPairBoolean as the concrete element type
        /// held by the public automatic property.
        /// </summary>
        VideoOS.Shared.ServerAPI.Interface.IPTZPairBoolean[] VideoOS.Shared.ServerAPI.Interface.IPTZArgs.automatic {
            // As with movement and speed, the getter shares the array, so the interface view and
            // the serialized property always point at the same array.
            get { return this.automatic; }
            // Assigning null clears automatic; any other assignment stores a fresh array. Reading
            // the interface member right after a set therefore returns that new array, not the one
            // that was passed in, and a non-PTZPairBoolean element makes the set throw before
            // anything is stored.
            set { this.automatic = value == null ? null : System.Array.ConvertAll(value, p => (PTZPairBoolean)p); }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSRecorderCommand")]
    public partial class PTZPairBoolean : VideoOS.Shared.ServerAPI.Interface.IPTZPairBoolean {
        
        /// <remarks/>
        public string name { get; set; }
        
        /// <remarks/>
        public bool value { get; set; }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSRecorderCommand")]
    public partial class PTZPairDouble : VideoOS.Shared.ServerAPI.Interface.IPTZPairDouble {
        
        /// <remarks/>
        public string name { get; set; }
        
        /// <remarks/>
        public double value { get; set; }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSRecorderCommand")]
    public partial class PtzSessionInfo {
        
        /// <remarks/>
        public System.Guid DeviceId { get; set; }
        
        /// <remarks/>
        public System.Guid PatrollingProfileId { get; set; }
        
        /// <remarks/>
        public System.Guid ManualPatrollingProfileId { get; set; }
        
        /// <remarks/>
        public UserInfo User { get; set; }
        
        /// <remarks/>
        public int Priority { get; set; }
        
        /// <remarks/>
        public bool Reserved { get; set; }
        
        /// <remarks/>
        public bool IsPatrolling { get; set; }
        
        /// <remarks/>
        public bool IsAnonymous { get; set; }
        
        /// <remarks/>
        public bool IsPaused { get; set; }
        
        /// <remarks/>
        public int TimeoutSec { get; set; }
        
        /// <remarks/>
        public int TimeoutLeftSec { get; set; }
        
        /// <remarks/>
        public bool IsLicensed { get; set; }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSRecorderCommand")]
    public partial class SequenceEntry : VideoOS.Shared.ServerAPI.Interface.ISequenceEntry {
        
        /// <remarks/>
        public System.DateTime TimeBegin { get; set; }
        
        /// <remarks/>
        public System.DateTime TimeTrigged { get; set; }
        
        /// <remarks/>
        public System.DateTime TimeEnd { get; set; }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSRecorderCommand")]
    public partial class SequenceType {
        
        /// <remarks/>
        public System.Guid Id { get; set; }
        
        /// <remarks/>
        public string Name { get; set; }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSRecorderCommand")]
    public partial class Size {
        
        /// <remarks/>
        public int Width { get; set; }
        
        /// <remarks/>
        public int Height { get; set; }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSRecorderCommand")]
    public partial class SmartSearchResult {
        
        /// <remarks/>
        public System.DateTime ImageTime { get; set; }
        
        /// <remarks/>
        public ImageMask MotionMask { get; set; }
        
        /// <remarks/>
        public MotionAreaInfos MotionAreas { get; set; }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSRecorderCommand")]
    public partial class SmartSearchStatus {
        
        /// <remarks/>
        public System.DateTime CurrentSearchTime { get; set; }
        
        /// <remarks/>
        public SmartSearchStatusType Status { get; set; }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSRecorderCommand")]
    public partial class TimeDuration {
        
        /// <remarks/>
        public long MicroSeconds { get; set; }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSRecorderCommand")]
    public partial class TimeLineInformationData {
        
        /// <remarks/>
        public System.Guid DeviceId { get; set; }
        
        /// <remarks/>
        public System.Guid Type { get; set; }
        
        /// <remarks/>
        public System.DateTime BeginTime { get; set; }
        
        /// <remarks/>
        public TimeDuration Interval { get; set; }
        
        /// <remarks/>
        public int Count { get; set; }
        
        /// <remarks/>
        public string Data { get; set; }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSRecorderCommand")]
    public partial class UserInfo {
        
        /// <remarks/>
        public string Sid { get; set; }
        
        /// <remarks/>
        public string DisplayName { get; set; }
    }
}
