/*
 * Builds each rule parameter validator once from the injected proxies and hands them out through
 * two lookups. One lookup uses the validator's own class, and the other uses an event group type
 * paired with whether the event source is a group. The second table creates no new objects: each
 * of its entries reuses an instance from the first table, so both lookups return the same shared
 * validator for a given class. Keys that are not registered return null instead of throwing, so
 * callers must handle a missing validator.
 */
using System;
using System.Collections.Generic;
using VideoOS.Management.Server.ConfigurationApi.AccessControl;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;
using VideoOS.Management.Server.ConfigurationApi.Rules.Proxies;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Validation
{
  internal class ValueValidatorFactory : IValueValidatorFactory
  {
    /// <summary>
    /// Keyed by the concrete validator class. Each value is one instance shared by all callers and
    /// by the event group table, so a validator that keeps state, such as the cached management
    /// server id, keeps it across requests.
    /// </summary>
    private readonly Dictionary<Type, IValueValidator> _validators;

    /// <summary>
    /// Maps an (event group type, is group) pair to a validator. Tuple compares by its items, so
    /// the new key built in GetValidator still finds the entry.
    /// </summary>
    private readonly Dictionary<Tuple<EventGroupType, bool>, IValueValidator > _validatorsByEventGroupTypeAndIsGroup;

    /// <summary>
    /// Some proxies feed several validators. For example, deviceProxy goes to the device, device
    /// group, PTZ preset, device settings and patrolling profile validators, and
    /// recordingServerProxy goes to the recording server validator and both system dashboard server
    /// validators.
    /// </summary>
    public ValueValidatorFactory(IDeviceProxy deviceProxy, ITimeProfileProxy timeProfileProxy,
      IMIPObjectProxy drarivelObjectProxy, IMIPServerGroupProxy serverGroupProxy, IHardwareProxy hardwareProxy,
      IRecordingServerProxy recordingServerProxy, IServerInformationProxy serverInformationProxy,
      IVideoWallProxy videoWallProxy, IVideoWallPresetProxy videoWallPresetProxy, IMonitorProxy monitorProxy,
      ILayoutProxy layoutProxy, IArchiveProxy archiveProxy, IRecorderPluginProxy recorderPluginProxy,
      IDeviceSettingsProxy deviceSettingsProxy, ISiteProxy siteProxy, IUserDefinedEventProxy userDefinedEventProxy,
      IPatrollingProfileProxy patrollingProfileProxy)
    {
      // A collection initializer calls Add, so listing the same class twice would throw
      // ArgumentException when the factory is built. A new DeviceFilterValidator is created here
      // for the device validator only.
      _validators = new Dictionary<Type, IValueValidator>
      {
        { typeof (DeviceParameterValueValidator), new DeviceParameterValueValidator(deviceProxy, new DeviceFilterValidator()) },
        { typeof (DeviceGroupParameterValueValidator), new DeviceGroupParameterValueValidator(deviceProxy) },
        { typeof (TimeProfileParameterValueValidator), new TimeProfileParameterValueValidator(timeProfileProxy) },
        { typeof (PtzPresetParameterValueValidator), new PtzPresetParameterValueValidator(deviceProxy) },
        { typeof (TimeParameterValueValidator), new TimeParameterValueValidator() },
        { typeof (AccessControlEventParameterValueValidator), new AccessControlEventParameterValueValidator(drarivelObjectProxy, serverGroupProxy) },
        { typeof (AccessControlGroupEventParameterValueValidator), new AccessControlGroupEventParameterValueValidator(serverGroupProxy) },
        { typeof (PluginItemParameterValueValidator), new PluginItemParameterValueValidator(drarivelObjectProxy) },
        { typeof (PluginGroupItemParameterValueValidator), new PluginGroupItemParameterValueValidator(serverGroupProxy) },
        { typeof (HardwareParameterValueValidator), new HardwareParameterValueValidator(hardwareProxy) },
        { typeof (RecordingServerParameterValueValidator), new RecordingServerParameterValueValidator(recordingServerProxy) },
        { typeof (ExternalParameterValueValidator), new ExternalParameterValueValidator() },
        { typeof (OtherParameterValueValidator), new OtherParameterValueValidator() },

        { typeof (SystemDashboardServerParameterValueValidator), new SystemDashboardServerParameterValueValidator(recordingServerProxy, serverInformationProxy) },
        { typeof (SystemDashboardRecordingServerParameterValueValidator), new SystemDashboardRecordingServerParameterValueValidator(recordingServerProxy) },
        { typeof (FramerateValueValidator), new FramerateValueValidator() },

        { typeof (VideoWallParameterValueValidator), new VideoWallParameterValueValidator(videoWallProxy) },
        { typeof (VideoWallPresetParameterValueValidator), new VideoWallPresetParameterValueValidator(videoWallPresetProxy) },
        { typeof (MonitorParameterValueValidator), new MonitorParameterValueValidator(monitorProxy) },
        { typeof (LayoutParameterValueValidator), new LayoutParameterValueValidator(layoutProxy) },
        { typeof (ArchiveParameterValueValidator), new ArchiveParameterValueValidator(archiveProxy) },
        { typeof (MessageTextParameterValueValidator), new MessageTextParameterValueValidator() },
        { typeof (RecorderPluginValueValidator), new RecorderPluginValueValidator(recorderPluginProxy) },
        { typeof (DeviceSettingsParameterValueValidator), new DeviceSettingsParameterValueValidator(deviceProxy, deviceSettingsProxy) },
        { typeof (SiteParameterValueValidator), new SiteParameterValueValidator(siteProxy) },
        { typeof (UserDefinedEventValueValidator), new UserDefinedEventValueValidator(userDefinedEventProxy, siteProxy) },
        { typeof (PatrollingProfileParameterValueValidator), new PatrollingProfileParameterValueValidator(patrollingProfileProxy, deviceProxy) }, 
        { typeof (MatrixParameterValueValidator), new MatrixParameterValueValidator() }, 
      };

      // This table is built after _validators and reads from it by indexer, so each class it names
      // must already be registered above, or construction throws KeyNotFoundException. Device,
      // analytics and system dashboard camera groups use the device validator for single sources
      // and the device group validator for groups. Access control and plugin groups are split by
      // the flag in the same way.
      _validatorsByEventGroupTypeAndIsGroup = new Dictionary<Tuple<EventGroupType, bool>, IValueValidator>
      {
        { new Tuple<EventGroupType, bool>(EventGroupType.DevicePredefined, true), _validators[typeof(DeviceGroupParameterValueValidator)] },
        { new Tuple<EventGroupType, bool>(EventGroupType.DeviceConfigurable, true), _validators[typeof(DeviceGroupParameterValueValidator)] },
        { new Tuple<EventGroupType, bool>(EventGroupType.DevicePredefined, false), _validators[typeof(DeviceParameterValueValidator)] },
        { new Tuple<EventGroupType, bool>(EventGroupType.DeviceConfigurable, false), _validators[typeof(DeviceParameterValueValidator)] },
        { new Tuple<EventGroupType, bool>(EventGroupType.AccessControlCategory, false), _validators[typeof(AccessControlEventParameterValueValidator)] },
        { new Tuple<EventGroupType, bool>(EventGroupType.AccessControlEvent, false), _validators[typeof(AccessControlEventParameterValueValidator)] },
        { new Tuple<EventGroupType, bool>(EventGroupType.AccessControlCategory, true), _validators[typeof(AccessControlGroupEventParameterValueValidator)] },
        { new Tuple<EventGroupType, bool>(EventGroupType.AccessControlEvent, true), _validators[typeof(AccessControlGroupEventParameterValueValidator)] },
        { new Tuple<EventGroupType, bool>(EventGroupType.AnalyticsEvent, true), _validators[typeof(DeviceGroupParameterValueValidator)] },
        { new Tuple<EventGroupType, bool>(EventGroupType.AnalyticsEvent, false), _validators[typeof(DeviceParameterValueValidator)] },
        { new Tuple<EventGroupType, bool>(EventGroupType.PluginEvent, false), _validators[typeof(PluginItemParameterValueValidator)] },
        { new Tuple<EventGroupType, bool>(EventGroupType.PluginEvent, true), _validators[typeof(PluginGroupItemParameterValueValidator)] },
        { new Tuple<EventGroupType, bool>(EventGroupType.HardwareConfigurable, false), _validators[typeof(HardwareParameterValueValidator)] },
        { new Tuple<EventGroupType, bool>(EventGroupType.HardwarePredefined, false), _validators[typeof(HardwareParameterValueValidator)] },
        { new Tuple<EventGroupType, bool>(EventGroupType.RecordingServers, false), _validators[typeof(RecordingServerParameterValueValidator)] },
        { new Tuple<EventGroupType, bool>(EventGroupType.GenericEvents, false), _validators[typeof(ExternalParameterValueValidator)] },
        { new Tuple<EventGroupType, bool>(EventGroupType.PredefinedEvents, false), _validators[typeof(ExternalParameterValueValidator)] },
        { new Tuple<EventGroupType, bool>(EventGroupType.UserDefinedEvents, false), _validators[typeof(ExternalParameterValueValidator)] },
        { new Tuple<EventGroupType, bool>(EventGroupType.Other, false), _validators[typeof(OtherParameterValueValidator)] },

        // System Dashboard Validators - NB! Notice that we are using validators from other groups.
        // This is because we don't want to keep multiple validator classes for the exakt same thing.
        { new Tuple<EventGroupType, bool>(EventGroupType.SystemDashboardCamera, true), _validators[typeof(DeviceGroupParameterValueValidator)] },
        { new Tuple<EventGroupType, bool>(EventGroupType.SystemDashboardCamera, false), _validators[typeof(DeviceParameterValueValidator)] },
        { new Tuple<EventGroupType, bool>(EventGroupType.SystemDashboardServer, false), _validators[typeof(SystemDashboardServerParameterValueValidator)] },
        { new Tuple<EventGroupType, bool>(EventGroupType.SystemDashboardDisk, false), _validators[typeof(SystemDashboardRecordingServerParameterValueValidator)] },
        { new Tuple<EventGroupType, bool>(EventGroupType.SystemDashboardStorage, false), _validators[typeof(SystemDashboardRecordingServerParameterValueValidator)] } 
      };
    }

    /// <summary>
    /// Matches only the exact class used as a key, so a base type or interface finds nothing and
    /// returns null. For example, typeof(TimeParameterValueValidator) returns the shared time
    /// validator.
    /// </summary>
    public IValueValidator GetValidator(Type validatorType)
    {
      return _validators.TryGetValue(validatorType, out var validator) ? validator : null;
    }

    /// <summary>
    /// For example, (PluginEvent, true) returns the plugin group item validator, while
    /// (GenericEvents, true) has no entry and returns null. Generic, predefined and user-defined
    /// event groups with false all share the external validator.
    /// </summary>
    public IValueValidator GetValidator(EventGroupType eventGroupType, bool isGroup)
    {
      return _validatorsByEventGroupTypeAndIsGroup.TryGetValue(new Tuple<EventGroupType, bool>(eventGroupType, isGroup), out var validator) ? validator : null;
    }
  }
}
