using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace VideoOS.Platform.Data
{
    [DebuggerStepThrough]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Name = "AnalyticsObject", Namespace = "urn:calbevia-systems")]
    public class AnalyticsObject : IExtensibleDataObject
    {
        private ExtensionDataObject extensionDataField;
        private System.Guid IDField;
        private string NameField;
        private string TypeField;
        private string DescriptionField;
        private double ConfidenceField;
        private string ValueField;
        private string DataField;
        private bool AlarmTriggerField;
        private bool RemovedField;
        private string ColorField;
        private double SizeField;
        private string SizeUnitField;
        private BoundingBox BoundingBoxField;
        private TPolygon PolygonField;
        private ObjectMotion MotionField;
        private byte[] MaskField;
        public ExtensionDataObject ExtensionData
        {
            get { return extensionDataField; }
            set { extensionDataField = value; }
        }
        [DataMember(EmitDefaultValue = false)]
        public System.Guid ID
        {
            get { return IDField; }
            set { IDField = value; }
        }
        [DataMember(EmitDefaultValue = false)]
        public string Name
        {
            get { return NameField; }
            set { NameField = value; }
        }
        [DataMember(EmitDefaultValue = false)]
        public string Type
        {
            get { return TypeField; }
            set { TypeField = value; }
        }
        [DataMember(EmitDefaultValue = false, Order = 3)]
        public string Description
        {
            get {return DescriptionField;}
            set { DescriptionField = value;}
        }
        [DataMember(EmitDefaultValue = false, Order = 4)]
        public double Confidence
        {
            get { return ConfidenceField; }
            set { ConfidenceField = value; }
        }
        [DataMember(EmitDefaultValue = false, Order = 5)]
        public string Value
        {
            get { return ValueField; }
            set { ValueField = value; }
        }

        [DataMember(EmitDefaultValue = false, Order = 6)]
        public bool AlarmTrigger
        {
            get { return AlarmTriggerField; }
            set { AlarmTriggerField = value; }
        }

        [DataMember(EmitDefaultValue = false, Order = 7)]
        public bool Removed
        {
            get { return RemovedField; }
            set { RemovedField = value; }
        }

        [DataMember(EmitDefaultValue = false, Order = 8)]
        public string Color
        {
            get { return ColorField; }
            set { ColorField = value; }
        }
        [DataMember(EmitDefaultValue = false, Order = 9)]
        public double Size
        {
            get { return SizeField; }
            set { SizeField = value; }
        }

        [DataMember(EmitDefaultValue = false, Order = 10)]
        public string SizeUnit
        {
            get { return SizeUnitField; }
            set { SizeUnitField = value; }
        }
        [DataMember(EmitDefaultValue = false, Order = 11)]
        public BoundingBox BoundingBox
        {
            get { return BoundingBoxField; }
            set { BoundingBoxField = value; }
        }
        [DataMember(EmitDefaultValue = false, Order = 12)]
        public TPolygon Polygon
        {
            get { return PolygonField; }
            set { PolygonField = value; }
        }
        [DataMember(EmitDefaultValue = false, Order = 13)]
        public ObjectMotion Motion
        {
            get { return MotionField; }
            set { MotionField = value; }
        }
        [DataMember(EmitDefaultValue = false, Order = 14)]
        public byte[] Mask
        {
            get { return MaskField; }
            set { MaskField = value; }
        }
        [DataMember(EmitDefaultValue = false, Order = 15)]
        public string Data
        {
            get { return DataField; }
            set { DataField = value; }
        }
    }

    [DebuggerStepThrough]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Name = "BoundingBox", Namespace = "urn:calbevia-systems")]
    public class BoundingBox : IExtensibleDataObject
    {
        private ExtensionDataObject extensionDataField;
        private double TopField;
        private double LeftField;
        private double BottomField;
        private double RightField;
        private TColor ColorField;
        public ExtensionDataObject ExtensionData
        {
            get {  return extensionDataField; }
            set { extensionDataField = value; }
        }
        [DataMember(IsRequired = true)]
        public double Top
        {
            get { return TopField; }
            set { TopField = value; }
        }
        [DataMember(IsRequired = true, Order = 1)]
        public double Left
        {
            get { return LeftField; }
            set { LeftField = value; }
        }

        [DataMember(IsRequired = true, Order = 2)]
        public double Bottom
        {
            get { return BottomField; }
            set { BottomField = value; }
        }
        [DataMember(IsRequired = true, Order = 3)]
        public double Right
        {
            get {return RightField;}
            set { RightField = value; }
        }
        [DataMember(EmitDefaultValue = false, Order = 4)]
        public TColor Color
        {
            get
            {
                return ColorField;
            }
            set { ColorField = value; }
        }
    }

    [DebuggerStepThrough]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Name = "Alarm", Namespace = "urn:calbevia-systems")]
    public class Alarm : IExtensibleDataObject
    {
        private ExtensionDataObject extensionDataField;
        private VideoOS.Platform.Data.EventHeader EventHeaderField;
        private string DescriptionField;
        private System.DateTime StartTimeField;
        private System.DateTime EndTimeField;
        private string LocationField;
        private System.UInt16 StateField;
        private string StateNameField;
        private System.UInt16 CategoryField;
        private string CategoryNameField;
        private string AssignedToField;
        private uint CountField;
        private RuleList RuleListField;
        private AnalyticsObjectList ObjectListField;
        private ReferenceList ReferenceListField;
        private SnapshotList SnapshotListField;
        private Vendor VendorField;
        public ExtensionDataObject ExtensionData
        {
            get { return extensionDataField; }
            set { extensionDataField = value; }
        }
        [DataMember(IsRequired = true, EmitDefaultValue = false)]
        public VideoOS.Platform.Data.EventHeader EventHeader
        {
            get { return EventHeaderField; }
            set { EventHeaderField = value; }
        }

        [DataMember(EmitDefaultValue = false, Order = 1)]
        public string Description
        {
            get { return DescriptionField; }
            set { DescriptionField = value; }
        }
        [DataMember(EmitDefaultValue = false, Order = 2)]
        public System.DateTime StartTime
        {
            get { return StartTimeField; }
            set {
                if (value.Kind == System.DateTimeKind.Unspecified)
                  value = System.DateTime.SpecifyKind(value,System.DateTimeKind.Utc);
                StartTimeField = value;}
        }
        [DataMember(EmitDefaultValue = false, Order = 3)]
        public System.DateTime EndTime
        {
            get {return EndTimeField;}
            set
            {
                if (value.Kind == System.DateTimeKind.Unspecified)
                  value = System.DateTime.SpecifyKind(value,System.DateTimeKind.Utc);
                EndTimeField = value;}
        }
        [DataMember(EmitDefaultValue = false, Order = 4)]
        public string Location
        {
            get {return LocationField;}
            set { LocationField = value;}
        }

        [DataMember(EmitDefaultValue = false, Order = 5)]
        public System.UInt16 State
        {
            get {return StateField;}
            set {StateField = value;}
        }

        [DataMember(EmitDefaultValue = false, Order = 6)]
        public string StateName
        {
            get {return StateNameField;}
            set {StateNameField = value;}
        }

        [DataMember(EmitDefaultValue = false, Order = 7)]
        public System.UInt16 Category
        {
            get {return CategoryField;}
            set { CategoryField = value; }
        }

        [DataMember(EmitDefaultValue = false, Order = 8)]
        public string CategoryName
        {
            get { return CategoryNameField; }
            set { CategoryNameField = value; }
        }

        [DataMember(EmitDefaultValue = false, Order = 9)]
        public string AssignedTo
        {
            get { return AssignedToField; }
            set { AssignedToField = value; }
        }
        [DataMember(EmitDefaultValue = false, Order = 10)]
        public uint Count
        {
            get { return CountField; }
            set { CountField = value; }
        }
        [DataMember(EmitDefaultValue = false, Order = 11)]
        public RuleList RuleList
        {
            get { return RuleListField; }
            set { RuleListField = value; }
        }
        [DataMember(EmitDefaultValue = false, Order = 12)]
        public AnalyticsObjectList ObjectList
        {
            get { return ObjectListField; }
            set { ObjectListField = value; }
        }
        [DataMember(EmitDefaultValue = false, Order = 13)]
        public ReferenceList ReferenceList
        {
            get { return ReferenceListField; }
            set { ReferenceListField = value; }
        }
        [DataMember(EmitDefaultValue = false, Order = 14)]
        public SnapshotList SnapshotList
        {
            get { return SnapshotListField; }
            set { SnapshotListField = value; }
        }
        [DataMember(EmitDefaultValue = false, Order = 15)]
        public Vendor Vendor
        {
            get { return VendorField; }
            set { VendorField = value; }
        }
    }

    #pragma warning disable CS1591 // Missing XML comment for publicly visible type or member

    public class AlarmUpdateKey
    {
        public const string State = "State";
        public const string StateName = "StateName";
        public const string StateInt = "StateInt";

        public const string Category = "Category";
        public const string CategoryName = "CategoryName";
        public const string CategoryInt = "CategoryInt";

        public const string Priority = "Priority";
        public const string PriorityName = "PriorityName";
        public const string PriorityInt = "PriorityInt";

        public const string Comment = "Comment";
        public const string AssignedTo = "AssignedTo";
        public const string ReasonCode = "ReasonCode";
    }

    #pragma warning restore CS1591 // Missing XML comment for publicly visible type or member

}
