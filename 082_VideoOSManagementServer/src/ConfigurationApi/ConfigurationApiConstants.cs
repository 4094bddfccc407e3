/*
 * Gathers the item type, method and property names used by the patrolling profile and device
 * driver settings code, along with the patrolling defaults. Most names are taken from the
 * configuration API's ItemTypes and PatrollingProfileDefinition, so they stay in step with that
 * library.
 */
using VideoOS.ConfigurationAPI;

namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// Names of the patrolling profile and device driver settings items, and the patrolling defaults (the
    /// management client's: 5 s wait, 3 s transition, full speed).
    /// </summary>
    internal static class ConfigurationApiConstants
    {
        /// <summary>
        /// These aliases are constant, so the library's values are copied in at compile time.
        /// </summary>
        public const string itemTypePatrollingProfile = ItemTypes.PatrollingProfile;
        public const string itemTypePatrollingEntry = ItemTypes.PatrollingEntry;
        public const string itemTypeInvokeInfo = ItemTypes.InvokeInfo;
        public const string DeviceDriverSettings = ItemTypes.DeviceDriverSettings;
        public const string DeviceDriverSettingsFolder = ItemTypes.DeviceDriverSettingsFolder;
        public const string PTZSessionTimeout = ItemTypes.PTZSessionTimeout;
        /// <summary>
        /// Unlike its neighbours, this one is a literal of its own and not taken from the library.
        /// </summary>
        public const string StreamReferenceId = "StreamReferenceId";

        /// <summary>
        /// Method ids for adding and removing profiles and entries; each one has to appear in an
        /// item's MethodIds before InvokeMethod will accept it.
        /// </summary>
        public const string methodIdAddPatrollingProfile = "AddPatrollingProfile";
        public const string methodIdRemovePatrollingProfile = "RemovePatrollingProfile";
        public const string methodIdAddPatrollingEntry = "AddPatrollingEntry";
        public const string methodIdRemovePatrollingEntry = "RemovePatrollingEntry";

        public const string propertyIdId = "Id";
        public const string propertyIdName = "Name";
        public const string propertyIdDescription = "Description";
        public const string propertyIdResult = "Result";
        /// <summary>
        /// This value is what the "Result" property holds when a method succeeds.
        /// </summary>
        public const string propertyResultValueSuccess = "Success";
        public const string propertyIdOrder = PatrollingProfileDefinition.OrderKey;
        public const string propertyIdPresetId = PatrollingProfileDefinition.PresetIdKey;
        public const string propertyIdWaitTime = PatrollingProfileDefinition.WaitTimeKey;
        public const string propertyIdSpeed = PatrollingProfileDefinition.SpeedKey;
        public const string propertyIdCustomizeTransitions = PatrollingProfileDefinition.CustomizeTransitionsKey;
        public const string propertyIdInitSpeed = PatrollingProfileDefinition.InitSpeedKey;
        public const string propertyIdInitTransitionTime = PatrollingProfileDefinition.InitTransitionTimeKey;
        public const string propertyIdEndPresetId = PatrollingProfileDefinition.EndPresetIdKey;
        public const string propertyIdEndSpeed = PatrollingProfileDefinition.EndSpeedKey;
        public const string propertyIdEndTransitionTime = PatrollingProfileDefinition.EndTransitionTimeKey;

        /// <summary>
        /// The defaults fill a patrolling entry's speed, transition time and wait time.
        /// </summary>
        public const double defaultSpeed = 1.0;
        public const int defaultInitTransitionTime = 3;
        public const int defaultWaitTime = 5;
    }
}
