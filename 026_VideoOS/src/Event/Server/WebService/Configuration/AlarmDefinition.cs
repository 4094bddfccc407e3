using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VideoOS.Event.Server.Alarm;
using VideoOS.Event.Server.Alarm.Data;
using VideoOS.Event.Server.Utils;
using VideoOS.Platform;


namespace VideoOS.Event.Server.WebService.Configuration
{
	#region Data contracts
    /// <summary>
    /// A structure holding the configuration for an alarm.
    /// 
    /// The structure is a mix of the structures ConfigAlarmDetail and also
    /// the enable information for an alarm found in AlarmEventDefinition.
    /// </summary>
	[DataContract(Namespace = "http://videoos.example/2/CentralServerConfigurationCommand", Name="AlarmDefinition")]
	public class AlarmDefinition : IExtensibleDataObject
	{
        /// <summary>
        /// The id of the alarm configuration.
        /// </summary>
        [DataMember] public Guid Id { get; set; }

        /// <summary>
        /// True if the alarm is enabled, false if not.
        /// </summary>
        [DataMember] public bool Enabled { get; set; }

        /// <summary>
        /// The name of the alarm definition.
        /// </summary>
        [DataMember] public string Name { get; set; }

        /// <summary>
        /// The human readable description for the alarm configuration.
        /// </summary>
        [DataMember] public string Description { get; set; }

        /// <summary>
        /// The plugin type in which the alarm is processed.
        /// </summary>
        [DataMember] public virtual string EventType { get; set; }


        /// <summary>
        /// The list of sources for this definition.
        /// </summary>
        [DataMember] public virtual List<FQID> Sources { get; set; }


        /// <summary>
        /// List of devices that are related but not sources.
        /// </summary>
        [DataMember] public List<FQID> RelatedCameras { get; set; }

        /// <summary>
        /// Id of the priority associated with the alarmcategory.
        /// </summary>
        [DataMember] public Guid Priority { get; set; }

        /// <summary>
        /// Category of the alarmdefinition (e.g. Unknown, False Alarm, Not Enough Information etc)
        /// </summary>
        [DataMember] public Guid Category { get; set; }

        /// <summary>
        /// Default Operator assigned to the alarm
        /// </summary>
        [DataMember] public string Owner { get; set; }

        /// <summary>
        /// The Alarm enablerule, Always, TimeProfile or EventTriggered.
        /// </summary>
        [DataMember] public EnableRule EnableRule { get; set; }

        /// <summary>
        /// Time profile associated with the enablerule.
        /// </summary>
        [DataMember] public Guid TimeProfileId { get; set; }

        /// <summary>
        /// List of event ids specifying which events cause this alarm to be enabled.
        /// </summary>
        [DataMember] public List<FQID> EnablingEvents { get; set; }

        /// <summary>
        /// List of event ids specifying which events cause this alarm to be disabled.
        /// </summary>
        [DataMember] public List<FQID> DisablingEvents { get; set; }

        /// <summary>
        /// True if the alarm should be automatically set to Closed when all triggered events times out.
        /// </summary>
        [DataMember] public bool AutoClose { get; set; }

        /// <summary>
        /// True if the alarm should be visible to Administrators.
        /// </summary>
        [DataMember] public bool AssignableToAdmins { get; set; }

        /// <summary>
        /// List of event ids specifying which events cause this alarm to be triggered.
        /// </summary>
        [DataMember] public virtual List<FQID> TriggerEvents { get; set; }

        /// <summary>
        /// List of event ids specifying which events cause the management time out event to occur.
        /// </summary>
        [DataMember] public virtual List<FQID> ManagementTimeoutEvents { get; set; }

        /// <summary>
        /// The time until a management time out event occurs.
        /// </summary>
        [DataMember] public virtual TimeSpan ManagementTimeoutTime { get; set; }

        /// <summary>
        /// The id of a map that this alarm should show on. Only used if Smart Client is linked to a GisMap Event Server.
        /// </summary>
        [DataMember] public int MapType { get; set; }

        /// <summary>
        /// Makes this alarm trigger other alarms.
        /// </summary>
        [DataMember]
        public virtual List<AlarmAction> AlarmActions { get; set; }
        #endregion

        /// <summary>
        /// Copies every field onto an existing ConfigAlarmDetail, overwriting what it held. The
        /// enabled flag is returned separately because it is not a field of ConfigAlarmDetail.
        /// </summary>
        public void UpdateConfigAlarmDetail(ConfigAlarmDetail alarmDetail, out Boolean enabled)
        {
            enabled = Enabled;

            alarmDetail.Id = Id;
            alarmDetail.Name = Name;
            alarmDetail.Description = Description;
            alarmDetail.EventType = EventType;
            // Sources and related cameras are stored keyed by id. If the same id appears twice in
            // the list, it becomes a single entry in the stored form.
            alarmDetail.Sources = TypeConverter.GetIdsAsHashtable(Sources);
            alarmDetail.LinkSources = TypeConverter.GetIdsAsHashtable(RelatedCameras);
            alarmDetail.Priority = Priority;
            alarmDetail.Category = Category;
            alarmDetail.Operators = Owner;
            alarmDetail.AutoClose = AutoClose;
            alarmDetail.AssignableToAdmins = AssignableToAdmins;
            alarmDetail.TimeProfileId = TimeProfileId;
            // Trigger and management-timeout events keep their server ids as well. Enabling and
            // disabling events are kept as plain id strings.
            alarmDetail.EventIds = TypeConverter.GetIdsAndServerIdsAsHashtable(TriggerEvents);
            alarmDetail.AlarmEnableEventId = TypeConverter.GetIdsAsStringList(EnablingEvents);
            alarmDetail.AlarmDisableEventId = TypeConverter.GetIdsAsStringList(DisablingEvents);
            // Any rule value other than TimeProfile or EventTriggered, including undefined enum
            // values, is stored as Always.
            switch (EnableRule)
            {
                case EnableRule.TimeProfile:
                    alarmDetail.EnableRule = EnableRuleType.TimeProfile;
                    break;
                case EnableRule.EventTriggered:
                    alarmDetail.EnableRule = EnableRuleType.EventTriggered;
                    break;
                default:
                    alarmDetail.EnableRule = EnableRuleType.Always;
                    break;
            }
            alarmDetail.ManagementTimeoutEvents = TypeConverter.GetIdsAndServerIdsAsHashtable(ManagementTimeoutEvents);
            alarmDetail.ManagementTimeoutTime = ManagementTimeoutTime;
            alarmDetail.MapType = MapType;
            // A null AlarmActions list is stored as an empty list.
            // Each action is copied into a new ConfigAlarmAction.
            alarmDetail.AlarmActions = AlarmActions == null
                ? new List<ConfigAlarmAction>()
                : AlarmActions.ConvertAll(delegate(AlarmAction x) { return new ConfigAlarmAction(x.Id, x.ActionType, x.Data); });
        }

        /// <summary>
        /// Builds a fresh ConfigAlarmDetail, so the caller does not need an existing one to fill.
        /// </summary>
        public ConfigAlarmDetail GetConfigAlarmDetail(out Boolean enabled)
        {
            ConfigAlarmDetail detail = new ConfigAlarmDetail();
            UpdateConfigAlarmDetail(detail, out enabled);
            return detail;
        }


        /// <summary>
        /// A parameterless constructor used for deserialization. It leaves every list null.
        /// </summary>
        public AlarmDefinition()
        {
        }

        /// <summary>
        /// Constructor based on a configuration alarm.detail.
        /// </summary>
        /// <param name="alarmDetail">Alarm configuration to convert to the structure.</param>
        /// <param name="enabled">True if the alarm definition is enabled, false if not.</param>
        public AlarmDefinition(ConfigAlarmDetail alarmDetail, bool enabled)
		{
            Id = alarmDetail.Id;
            Enabled = enabled;
            Name = alarmDetail.Name;
            Description = alarmDetail.Description;
            EventType = alarmDetail.EventType;
            // Only the keys of the stored tables are read back. Sources, related cameras, trigger
            // events and timeout events come back in the table's key order, not the order they
            // were saved in.
            Sources = TypeConverter.GetFQIDsFromIds(alarmDetail.Sources.Keys);
            RelatedCameras = TypeConverter.GetFQIDsFromIds(alarmDetail.LinkSources.Keys);
            Priority = alarmDetail.Priority;
            Category = alarmDetail.Category;
            Owner = alarmDetail.Operators;
            // This mirrors the mapping in UpdateConfigAlarmDetail. Unknown stored rules come back
            // as Always, so a round trip can turn an unknown rule into Always.
            switch (alarmDetail.EnableRule)
            {
                case EnableRuleType.TimeProfile:
                    EnableRule = EnableRule.TimeProfile;
                    break;
                case EnableRuleType.EventTriggered:
                    EnableRule = EnableRule.EventTriggered;
                    break;
                default:
                    EnableRule = EnableRule.Always;
                    break;
            }
            TimeProfileId = alarmDetail.TimeProfileId;
            EnablingEvents = TypeConverter.GetFQIDsFromIds(alarmDetail.AlarmEnableEventId);
            DisablingEvents = TypeConverter.GetFQIDsFromIds(alarmDetail.AlarmDisableEventId);
            AutoClose = alarmDetail.AutoClose;
            AssignableToAdmins = alarmDetail.AssignableToAdmins;
            TriggerEvents = TypeConverter.GetFQIDsFromIds(alarmDetail.EventIds.Keys);
            ManagementTimeoutEvents = TypeConverter.GetFQIDsFromIds(alarmDetail.ManagementTimeoutEvents.Keys);
            ManagementTimeoutTime = alarmDetail.ManagementTimeoutTime;
            MapType = alarmDetail.MapType;
            // The stored detail must have non-null tables and an action list, because every one of
            // them is dereferenced here.
            AlarmActions = alarmDetail.AlarmActions.ConvertAll(delegate (ConfigAlarmAction x) 
                { return new AlarmAction(x.Id, x.ActionType, x.Data); });
        }

		#region IExtensibleDataObject Members

		/// <summary>
		/// Keeps members that are not known to this contract when the message is deserialized. They
		/// are written back out on reserialization, so newer clients do not lose data.
		/// </summary>
		protected ExtensionDataObject _extensionData;

		public virtual ExtensionDataObject ExtensionData
		{
		  get { return _extensionData; }
		  set { _extensionData = value; }
		}

		#endregion
	}
}
