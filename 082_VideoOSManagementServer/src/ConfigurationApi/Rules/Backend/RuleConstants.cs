/*
 * Holds the string and numeric constants for rule handling. Actions and conditions are named by
 * VideoOS-prefixed function names, and their arguments by parameter names. Numeric parameters have
 * paired minimum and maximum limits. Device filter names and an Unknown item type string complete
 * the set. Constant names often differ from their string values, so search by value as well as by
 * name when tracing where a function appears.
 */
namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend
{
    /// <summary>
    /// Holds constants related to rules.
    /// </summary>
    public static class RuleConstants
    {
        // Action function names.
        public const string ActionFunctionNameRecording = "VideoOS.DeviceRecording";
        /// <summary>
        /// Moves to the default preset; moving to a named preset is a separate function,
        /// ActionFunctionNamePtzMoveToPreset.
        /// </summary>
        public const string ActionFunctionNamePtzMoveToDefault = "VideoOS.GotoDefaultPreset";
        public const string ActionFunctionNameSetDeviceOutput = "VideoOS.SetDeviceOutput";
        public const string ActionFunctionNamePtzMoveToPreset = "VideoOS.GotoPreset";
        public const string ActionFunctionNameFramerate = "VideoOS.DeviceFramerate";
        /// <summary>
        /// A separate function from ActionFunctionNameFramerate, with its own value.
        /// </summary>
        public const string ActionFunctionNameRecordingFramerate = "VideoOS.DeviceRecordingFramerate";
        public const string ActionFunctionNameFeed = "VideoOS.DeviceStartStopFeed";
        public const string ActionFunctionNameRetrieveEdgeStorage = "VideoOS.RetrieveEdgeStorageRecording";
        /// <summary>
        /// A second edge storage retrieval function, distinct from
        /// ActionFunctionNameRetrieveEdgeStorage.
        /// </summary>
        public const string ActionFunctionNameRetrieveEdgeStorageRecordingTimeOrMetadata = "VideoOS.RetrieveEdgeStorageRecordingTimeOrMetadata";
        public const string ActionFunctionNameRecordAllFrames = "VideoOS.RecordAllFrames";
        public const string ActionFunctionNameSetBookmark = "VideoOS.SetBookmark";
        public const string ActionFunctionNameSetMonitorCameras = "VideoOS.SetMonitorCameras";
        /// <summary>
        /// The value says CreateSNMPTrap while the constant says SendSNMPTrap.
        /// </summary>
        public const string ActionFunctionNameSendSNMPTrap = "VideoOS.CreateSNMPTrap";
        public const string ActionFunctionNameSetMonitorText = "VideoOS.SetMonitorText";
        public const string ActionFunctionNameCreateLogEntry = "VideoOS.CreateLogEntry";
        public const string ActionFunctionNameSetVideoWallPreset = "VideoOS.SetVideoWallPreset";
        public const string ActionFunctionNameActivateArchiving = "VideoOS.ActivateArchiving";
        public const string ActionFunctionNameRemoveMonitorCameras = "VideoOS.RemoveMonitorCameras";
        /// <summary>
        /// Start and stop are two separate functions, VideoOS.DeviceStartPlugin and
        /// VideoOS.DeviceStopPlugin.
        /// </summary>
        public const string ActionFunctionNameStartPluginOnDevices = "VideoOS.DeviceStartPlugin";
        public const string ActionFunctionNameStopPluginOnDevices = "VideoOS.DeviceStopPlugin";
        public const string ActionFunctionNameDRARIVELAction = "VideoOS.DRARIVELAction";
        /// <summary>
        /// A separate function from DRARIVELAction. It pairs with the Items2 and ItemGroups2 parameters.
        /// </summary>
        public const string ActionFunctionNameDRARIVELAction2 = "VideoOS.DRARIVELAction2";
        public const string ActionFunctionNameDeviceChangeSettings = "VideoOS.DeviceChangeSettings";
        /// <summary>
        /// The value names a user-defined event, while the constant name does not.
        /// </summary>
        public const string ActionFunctionNameTriggerEventOnRemoteSite = "VideoOS.TriggerUserDefinedEventOnRemoteSite";
        public const string ActionFunctionNameStartStopPatrolling = "VideoOS.DeviceStartStopPatrolling";
        public const string ActionFunctionNamePauseResumePatrolling = "VideoOS.DevicePauseResumePatrolling";
        public const string ActionFunctionNameSetMatrixView = "VideoOS.SetMatrixView";


        // Condition names.
        public const string ConditionNameWithinTimeProfile = "VideoOS.WithinTimeProfile";
        /// <summary>
        /// The value is VideoOS.NotWithinTimeProfile, not an Outside name.
        /// </summary>
        public const string ConditionNameOutsideTimeProfile = "VideoOS.NotWithinTimeProfile";
        public const string ConditionNameTimeBetween = "VideoOS.TimeOfDayBetween";
        /// <summary>
        /// The value is WeekdayIsOneOf, while the matching parameter below is DayOfWeekIsOneOf.
        /// </summary>
        public const string ConditionNameDayOfWeek = "VideoOS.WeekdayIsOneOf";
        public const string ConditionNameAlways = "VideoOS.Always";
        /// <summary>
        /// The value names a motion event from a window.
        /// </summary>
        public const string ConditionNameWithinWindow = "VideoOS.MotionEventIsFromWindow";
        public const string ConditionNameFailoverActive = "VideoOS.IsFailover";
        public const string ConditionNameFailoverInactive = "VideoOS.IsNotFailover";
        /// <summary>
        /// Named ConditionFunction rather than ConditionName, and its value spells GetMetaData with
        /// a capital D, which ordinal string comparison treats as different from GetMetadata.
        /// </summary>
        public const string ConditionFunctionNameGetMetadata = "VideoOS.GetMetaData";

        // Parameter names.
        public const string ParameterNameDelay = "Delay";
        /// <summary>
        /// Plural DeviceIds, distinct from the singular DeviceId parameter further down.
        /// </summary>
        public const string ParameterNameDevices = "DeviceIds";
        public const string ParameterNameDeviceGroups = "DeviceGroupIds";
        public const string ParameterNamePriority = "Priority";
        public const string ParameterNameWithinTimeProfile = "WithinTimeProfile";
        /// <summary>
        /// Differs from the condition value VideoOS.NotWithinTimeProfile; the parameter is
        /// OutsideTimeProfile.
        /// </summary>
        public const string ParameterNameOutsideTimeProfile = "OutsideTimeProfile";
        public const string ParameterNameTimeBetweenStartTime = "StartTime";
        public const string ParameterNameTimeBetweenEndTime = "EndTime";
        public const string ParameterNameDaysOfWeek = "DayOfWeekIsOneOf";
        public const string ParameterNameWithinWindow = "EventIsWithinWindow";
        public const string ParameterNameState = "State";
        public const string ParameterNamePreset = "PresetId";
        public const string ParameterNameDevice = "DeviceId";
        /// <summary>
        /// AbsoluteDay, Offset and RelativeDay are three separate parameter names.
        /// </summary>
        public const string ParameterNameMonthlyAbsoluteDay = "AbsoluteDay";
        public const string ParameterNameMonthlyRelativeOffset = "Offset";
        public const string ParameterNameMonthlyRelativeDay = "RelativeDay";
        public const string ParameterNameFramerate = "Framerate";
        public const string ParameterNameRetrieveSecondsBefore = "RetrieveSecondsBefore";
        public const string ParameterNameHeader = "Header";
        public const string ParameterNameText = "Text";
        public const string ParameterNameDescription = "Description";
        public const string ParameterNameTimeBefore = "TimeBefore";
        public const string ParameterNameTimeAfter = "TimeAfter";
        public const string ParameterNameVideoWallId = "VideoWallId";
        public const string ParameterNameMonitorId = "MonitorId";
        public const string ParameterNameLayoutId = "LayoutId";
        public const string ParameterNameSiteDeviceIds = "SiteDeviceIds";
        public const string ParameterNamePosition = "Position";
        public const string ParameterNameArchiveIds = "ArchiveIds";
        public const string ParameterNamePluginIds = "PluginIds";
        /// <summary>
        /// Spelled Drarivel in mixed case, while the function names use DRARIVEL; string comparison
        /// with default ordinal rules treats these as different.
        /// </summary>
        public const string ParameterNameDrarivelId = "DrarivelId";
        public const string ParameterNameDrarivelName = "DrarivelName";
        public const string ParameterNameItems = "Items";
        public const string ParameterNameItemGroups = "ItemGroups";
        public const string ParameterNameItems2 = "Items2";
        public const string ParameterNameItemGroups2 = "ItemGroups2";
        public const string ParameterNameSettings = "Settings";
        public const string ParameterNameSiteId = "SiteId";
        public const string ParameterNameUserDefinedEvent = "UserDefinedEvent";
        /// <summary>
        /// The value is PatrollingSchemaId, while the constant says PatrollingProfile.
        /// </summary>
        public const string ParameterNamePatrollingProfile = "PatrollingSchemaId";
        public const string ParameterNameTimeRange = "TimeRange";
        public const string ParameterNameMatrixId = "MatrixId";

        /// <summary>
        /// 848 above Int32.MinValue, and the range also admits negative delays.
        /// </summary>
        public const int DelayParameterMinValue = -2147482800;
        /// <summary>
        /// 847 below Int32.MaxValue, so adding up to 847 to a value at this limit stays within an
        /// int.
        /// </summary>
        public const int DelayParameterMaxValue = 2147482800;
        /// <summary>
        /// Zero lies below the minimum, so valid priorities run from 1 to 32000.
        /// </summary>
        public const int PtzPriorityParameterMinValue = 1;
        public const int PtzPriorityParameterMaxValue = 32000;
        /// <summary>
        /// A framerate of 0 falls outside this range; the smallest value inside is 0.01.
        /// </summary>
        public const double FramerateParameterMinValue = 0.01;
        public const double FramerateParameterMaxValue = 1000;
        /// <summary>
        /// 30 × 86400 seconds = 2592000, so the range covers 30 days.
        /// </summary>
        public const int RetrieveSecondsBeforeMinValue = -2592000; // 30 days,
        /// <summary>
        /// Only zero and negative values lie in the range; -3600 is one hour.
        /// </summary>
        public const int RetrieveSecondsBeforeMaxValue = 0;
        /// <summary>
        /// 0 to 998 inclusive gives 999 positions.
        /// </summary>
        public const int PositionParameterMinValue = 0;
        public const int PositionParameterMaxValue = 998;

        public const string UnknownItemType = "Unknown";

        /// <summary>
        /// Filter names carry no VideoOS. prefix, unlike the function names above.
        /// </summary>
        public const string DeviceFilterPtz = "Ptz";
        public const string DeviceFilterEdgeStorage = "EdgeStorage";
    }
}
