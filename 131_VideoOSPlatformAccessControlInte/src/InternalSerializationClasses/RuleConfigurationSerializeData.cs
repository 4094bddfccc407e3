/*
 * Converts the access control rule configuration to and from an XML string with one shared
 * DataContractSerializer. The configuration is a list of rules, and each rule holds lists of
 * sources, events, time profiles and actions. Those lists are typed by abstract bases, so every
 * concrete subtype must be registered in KnownTypes before the serializer can write or read it.
 * Deserialize turns empty input or a serialization failure into null after logging. Serialize
 * turns null into an empty string and rethrows failures after logging. Because of this,
 * Serialize(null) gives "" and Deserialize("") gives back null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using VideoOS.Platform;

namespace VideoOS.Platform.AccessControl.Internal.InternalSerializationClasses
{
    /// <remarks>
    /// This class is for internal use only. Serialized object sent to this client does not correspond to any publicly available documentation.
    /// </remarks>
    [DataContract(Namespace = "")]
    public class RuleConfigurationSerializeData
    {

        /// <summary>
        /// Returns null for null or empty input without touching the serializer, and returns null
        /// after logging when ReadObject throws a SerializationException.
        /// </summary>
        internal static RuleConfigurationSerializeData Deserialize(string serializedObject)
        {
            if (string.IsNullOrEmpty(serializedObject))
            {
                return null;
            }
            try
            {
                // The string is read through an XmlReader because
                // DataContractSerializer.ReadObject takes a reader or stream, not a string.
                using (StringReader stringReader = new StringReader(serializedObject))
                using (XmlReader reader = XmlReader.Create(stringReader))
                {
                    return (RuleConfigurationSerializeData)_serializer.ReadObject(reader);
                }
            }
            catch (SerializationException exception)
            {
                // Failure is logged as an error and reported only by the null result, so callers
                // must check for null before using the configuration.
                EnvironmentManager.Instance.Log(true, "AccessControl", "Failed to deserialize rule configuration: " + exception.Message);                    
                return null;
            }
        }


        /// <summary>
        /// Writes the object as XML into a StringBuilder and returns that text. A null object
        /// yields string.Empty, the value Deserialize maps back to null.
        /// </summary>
        internal static string Serialize(RuleConfigurationSerializeData obj)
        {
            if (obj == null)
            {
                return string.Empty;
            }
            try
            {
                StringBuilder sb = new StringBuilder();
                XmlWriterSettings settings = new XmlWriterSettings();
                // Without the XML declaration the returned string starts directly at the root
                // element, which keeps it embeddable inside other text or XML.
                settings.OmitXmlDeclaration = true;
                using (XmlWriter writer = XmlWriter.Create(sb, settings))
                {
                    _serializer.WriteObject(writer, obj);
                }
                // The builder is read only after the using block has disposed the writer.
                // Disposing flushes any output the writer has buffered, so reading earlier could
                // return incomplete XML.
                return sb.ToString();
            }
            catch (SerializationException exception)
            {
                EnvironmentManager.Instance.Log(true, "AccessControl", "Failed to serialize rule configuration: " + exception.Message);                    
                // Unlike Deserialize, a write failure is rethrown after logging, so a bad
                // configuration is never saved silently as an empty or partial string.
                throw;
            }
        }

        /// <summary>
        /// Every concrete subtype that can sit in a rule's base-typed lists, including the command
        /// types nested in AccessRequestRuleActionData, must appear here. Without an entry the
        /// serializer throws on that type. SystemManagerSerializeData also reuses this array for
        /// its own serializer.
        /// </summary>
        internal static Type[] KnownTypes = new Type[]
        {
            typeof(RuleEventBaseData),
            typeof(AccessControlEventRuleEventData),
            typeof(AccessControlEventCategoryRuleEventData),            
            typeof(SystemEventRuleEventData),
            typeof(RuleSourceBaseData),
            typeof(AccessControlAllDoorsRuleSourceData),
            typeof(AccessControlDoorRuleSourceData),
            typeof(AccessControlOperationableInstanceRuleSourceData),
            typeof(SystemItemRuleSourceData),
            typeof(RuleTimeProfileBaseData),
            typeof(AlwaysRuleTimeProfileData),
            typeof(DrarivelRuleTimeProfileData),
            typeof(RuleActionBaseData),
            typeof(SystemActionRuleActionData),
            typeof(PtzRuleActionData),
            typeof(StartRecordingRuleActionData),
            typeof(AccessRequestRuleActionData),
            typeof(AccessRequestRuleActionData.CommandBaseData),
            typeof(AccessRequestRuleActionData.AccessControlAllCommandsData),
            typeof(AccessRequestRuleActionData.AccessControlCommandData),
            typeof(AccessRequestRuleActionData.AccessControlCommandCategoryData),
            typeof(AccessRequestRuleActionData.SystemCommandData)

        };

        /// <summary>
        /// Static initializers run in textual order, so KnownTypes must stay declared above this
        /// line or it would still be null when the serializer is built.
        /// </summary>
        private static DataContractSerializer _serializer = new DataContractSerializer(typeof(RuleConfigurationSerializeData), KnownTypes);

        /// <summary>
        /// DataContractSerializer doesn't run constructors when reading, so after Deserialize this
        /// list is null if the XML has no AccessControlRules element. The empty list from the
        /// constructor only applies to objects created in code.
        /// </summary>
        [DataMember]
        public List<AccessControlRuleData> AccessControlRules { get; set; }

        public RuleConfigurationSerializeData()
        {
            AccessControlRules = new List<AccessControlRuleData>();
        }

        [DataContract(Namespace = "")]
        public class AccessControlRuleData
        {
            [DataMember]
            public Guid Id { get; set; }

            [DataMember]
            public string Name { get; set; }

            [DataMember]
            public bool Enabled { get; set; }

            [DataMember]
            public bool ReadOnly { get; set; }

            [DataMember]
            public List<RuleSourceBaseData> RuleSourceBaseDatas { get; set; }

            [DataMember]
            public List<RuleEventBaseData> RuleEventBaseDatas { get; set; }

            [DataMember]
            public List<RuleTimeProfileBaseData> RuleTimeProfileDatas { get; set; }

            [DataMember]
            public List<RuleActionBaseData> RuleActionBaseDatas { get; set; }

            /// <summary>
            /// These defaults (Enabled true, ReadOnly false, four empty lists) apply only to rules
            /// created in code. A deserialized rule takes its values from the XML, and any missing
            /// list element leaves that list null.
            /// </summary>
            public AccessControlRuleData()
            {
                Enabled = true;
                ReadOnly = false;
                RuleSourceBaseDatas = new List<RuleSourceBaseData>();
                RuleEventBaseDatas = new List<RuleEventBaseData>();
                RuleTimeProfileDatas = new List<RuleTimeProfileBaseData>();
                RuleActionBaseDatas = new List<RuleActionBaseData>();
            }
        }


        #region RuleEventConfigurationData
        /// <summary>
        /// Abstract base for a rule's triggering events. Its subtypes either carry no data or carry
        /// one Guid, an event type id or a category id.
        /// </summary>
        [DataContract(Namespace = "")]
        public abstract class RuleEventBaseData
        {
            protected RuleEventBaseData() { }
        }

        /// <summary>
        /// Carries no data members, so it serializes as an element with only its type information.
        /// </summary>
        [DataContract(Namespace = "")]
        public class SystemEventRuleEventData : RuleEventBaseData
        {            
            public SystemEventRuleEventData() { }
        }

        [DataContract(Namespace = "")]
        public class AccessControlEventRuleEventData : RuleEventBaseData
        {            
            [DataMember]
            public Guid EventTypeId { get; set; }            

            public AccessControlEventRuleEventData() { }
        }

        [DataContract(Namespace = "")]
        public class AccessControlEventCategoryRuleEventData : RuleEventBaseData
        {
            [DataMember]
            public Guid CategoryId { get; set; }
            
            public AccessControlEventCategoryRuleEventData() { }
        }

        #endregion

        #region RuleSourceConfigurationData

        /// <summary>
        /// Abstract base for what a rule listens to. The subtypes cover all doors, one door by
        /// DoorUnitId, one instance by OperationableInstanceId, or a system item by FQID.
        /// </summary>
        [DataContract(Namespace = "")]
        public abstract class RuleSourceBaseData
        {
            protected RuleSourceBaseData() { }
        }

        [DataContract(Namespace = "")]
        public class AccessControlAllDoorsRuleSourceData : RuleSourceBaseData
        {
            public AccessControlAllDoorsRuleSourceData() { }
        }

        [DataContract(Namespace = "")]
        public class AccessControlDoorRuleSourceData : RuleSourceBaseData
        {
            [DataMember]
            public Guid DoorUnitId { get; set; }

            public AccessControlDoorRuleSourceData() { }
        }

        [DataContract(Namespace = "")]
        public class AccessControlOperationableInstanceRuleSourceData : RuleSourceBaseData
        {
            [DataMember]
            public Guid OperationableInstanceId { get; set; }            

            public AccessControlOperationableInstanceRuleSourceData() { }
        }

        [DataContract(Namespace = "")]
        public class SystemItemRuleSourceData : RuleSourceBaseData
        {
            [DataMember]
            public FQID ItemId { get; set; }
        
            public SystemItemRuleSourceData() { }
        }

        #endregion

        #region RuleTimeProfileConfigurationData

        /// <summary>
        /// Abstract base for when a rule applies. AlwaysRuleTimeProfileData has no data, and
        /// DrarivelRuleTimeProfileData points at an item by FQID.
        /// </summary>
        [DataContract(Namespace = "")]
        public abstract class RuleTimeProfileBaseData
        {
            protected RuleTimeProfileBaseData() { }
        }

        [DataContract(Namespace = "")]
        public class AlwaysRuleTimeProfileData : RuleTimeProfileBaseData
        {
            public AlwaysRuleTimeProfileData() { }
        }

        [DataContract(Namespace = "")]
        public class DrarivelRuleTimeProfileData : RuleTimeProfileBaseData
        {
            [DataMember]
            public FQID ItemId { get; set; }

            public DrarivelRuleTimeProfileData() { }
        }

        #endregion

        #region RuleActionConfigurationData

        /// <summary>
        /// Abstract base for what a rule does. Each subtype below and the nested command types must
        /// also be listed in KnownTypes.
        /// </summary>
        [DataContract(Namespace = "")]
        public abstract class RuleActionBaseData
        {
            protected RuleActionBaseData() { }
        }

        [DataContract(Namespace = "")]
        public class SystemActionRuleActionData : RuleActionBaseData
        {
            [DataMember]
            public List<FQID> SystemActionIds { get; set; }

            public SystemActionRuleActionData() { }
        }

        [DataContract(Namespace = "")]
        public class PtzRuleActionData : RuleActionBaseData
        {
            [DataMember]
            public List<PtzEntryData> PtzEntries { get; set; }

            /// <summary>
            /// Nested entry type. It isn't in KnownTypes because the list is typed by this concrete
            /// class and not by an abstract base.
            /// </summary>
            [DataContract(Namespace = "")]
            public class PtzEntryData
            {
                [DataMember]
                public FQID PtzId { get; set; }
                /// <summary>
                /// Stored as a raw long tick count, so writer and reader must agree on the unit.
                /// </summary>
                [DataMember]
                public long DelayTicks { get; set; }

                public PtzEntryData() { }
            }

            public PtzRuleActionData() { }
        }

        [DataContract(Namespace = "")]
        public class StartRecordingRuleActionData : RuleActionBaseData
        {
            [DataMember]
            public List<FQID> CameraIds { get; set; }
            [DataMember]
            public long DurationTicks { get; set; }
             
            public StartRecordingRuleActionData() { }
        }

        /// <summary>
        /// Groups several outputs, each as a boolean flag paired with a list: cameras, speakers and
        /// microphones by FQID, sound alerts by Guid, and commands. Commands is typed by the
        /// abstract CommandBaseData, so its four nested subtypes are registered in KnownTypes like
        /// the top-level ones.
        /// </summary>
        [DataContract(Namespace = "")]
        public class AccessRequestRuleActionData : RuleActionBaseData
        {
            [DataContract(Namespace = "")]
            public abstract class CommandBaseData
            {
                protected CommandBaseData() { }
            }

            [DataContract(Namespace = "")]
            public class AccessControlAllCommandsData : CommandBaseData
            {
                public AccessControlAllCommandsData() { }
            }

            [DataContract(Namespace = "")]
            public class AccessControlCommandData : CommandBaseData
            {                
                [DataMember]
                public Guid CommandTypeId { get; set; }
                [DataMember]
                public Guid OperationableInstanceId { get; set; }

                public AccessControlCommandData() { }
            }

            [DataContract(Namespace = "")]
            public class AccessControlCommandCategoryData : CommandBaseData
            {
                [DataMember]
                public Guid CategoryId { get; set; }

                public AccessControlCommandCategoryData() { }
            }

            [DataContract(Namespace = "")]
            public class SystemCommandData : CommandBaseData
            {
                [DataMember]
                public FQID ItemId { get; set; }
            
                public SystemCommandData() { }
            }

            /// <summary>
            /// Each flag is stored separately from its list, so a list can hold ids while its flag
            /// is false, and the list may be null when it was never set.
            /// </summary>
            [DataMember]
            public bool CamerasEnabled { get; set; }
            [DataMember]
            public List<FQID> CameraIds { get; set; }
            [DataMember]
            public bool SpeakersEnabled { get; set; }            
            [DataMember]
            public List<FQID> SpeakerIds { get; set; }
            [DataMember]
            public bool MicrophonesEnabled { get; set; }
            [DataMember]
            public List<FQID> MicrophoneIds { get; set; }
            [DataMember]
            public bool SoundAlertsEnabled { get; set; }
            [DataMember]
            public List<Guid> SoundAlertIds { get; set; }
            [DataMember]
            public bool CommandsEnabled { get; set; }
            [DataMember]
            public List<CommandBaseData> Commands { get; set; }

            public AccessRequestRuleActionData() { }
        }

        #endregion
    }
}
