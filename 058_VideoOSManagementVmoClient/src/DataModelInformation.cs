/*
 * Keeps, in one internal static class, the string names for the properties and relations of
 * archive storages, recording storages, sites, system dashboard configurations, system monitor
 * state sources and time profiles. Constants are grouped by entity and sorted by name within each
 * group. The same text recurs across entities, Name under all six, yet each entity has its own
 * constant, so one can change without affecting the others.
 */
namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// The names under which the server's data model carries the properties and relations of its
    /// entities: each constant is the property name after the entity's prefix.
    /// </summary>
    internal static class DataModelInformation
    {
        /// <summary>
        /// Archive storage constants. The last two are relation names, RecordingServerId and
        /// RecordingStorageId, which link it to a recording server and a recording storage.
        /// </summary>
        internal const string ArchiveStorage_PropertyNameArchiveSchedule = "ArchiveSchedule";
        internal const string ArchiveStorage_PropertyNameCreatedDate = "CreatedDate";
        internal const string ArchiveStorage_PropertyNameDescription = "Description";
        internal const string ArchiveStorage_PropertyNameFramerateReductionEnabled = "FramerateReductionEnabled";
        internal const string ArchiveStorage_PropertyNameIsDefault = "IsDefault";
        internal const string ArchiveStorage_PropertyNameLastModified = "LastModified";
        internal const string ArchiveStorage_PropertyNameName = "Name";
        internal const string ArchiveStorage_PropertyNamePath = "Path";
        internal const string ArchiveStorage_PropertyNameRecordingServerId = "RecordingServerId";
        internal const string ArchiveStorage_PropertyNameRecordingStorageId = "RecordingStorageId";
        internal const string ArchiveStorage_PropertyNameRetainMinutes = "RetainMinutes";
        internal const string ArchiveStorage_PropertyNameTargetFramerate = "TargetFramerate";
        /// <summary>
        /// Same text as the matching property constants above, but separate constants, so changing
        /// a relation name never changes the property name.
        /// </summary>
        internal const string ArchiveStorage_Relation_RecordingServerId = "RecordingServerId";
        internal const string ArchiveStorage_Relation_RecordingStorageId = "RecordingStorageId";
        /// <summary>
        /// Recording storage shares most of the archive storage names and adds space, availability,
        /// mount and signing values, with a single relation to its recording server.
        /// </summary>
        internal const string RecordingStorage_PropertyNameAnyTablesWithData = "AnyTablesWithData";
        internal const string RecordingStorage_PropertyNameAvailableSpace = "AvailableSpace";
        internal const string RecordingStorage_PropertyNameCreatedDate = "CreatedDate";
        internal const string RecordingStorage_PropertyNameDescription = "Description";
        internal const string RecordingStorage_PropertyNameIsAvailable = "IsAvailable";
        internal const string RecordingStorage_PropertyNameIsMounted = "IsMounted";
        internal const string RecordingStorage_PropertyNameLastModified = "LastModified";
        internal const string RecordingStorage_PropertyNameLastUpdated = "LastUpdated";
        internal const string RecordingStorage_PropertyNameLockedUsedSpace = "LockedUsedSpace";
        internal const string RecordingStorage_PropertyNameName = "Name";
        internal const string RecordingStorage_PropertyNamePath = "Path";
        internal const string RecordingStorage_PropertyNameRetainMinutes = "RetainMinutes";
        internal const string RecordingStorage_PropertyNameSigning = "Signing";
        internal const string RecordingStorage_PropertyNameUsedSpace = "UsedSpace";
        internal const string RecordingStorage_Relation_RecordingServerId = "RecordingServerId";
        /// <summary>
        /// Site properties. Unlike the storages, a site has no CreatedDate, only LastModified, and
        /// no relation constants.
        /// </summary>
        internal const string Site_PropertyNameAddresses = "Addresses";
        internal const string Site_PropertyNameConnectionState = "ConnectionState";
        internal const string Site_PropertyNameDescription = "Description";
        internal const string Site_PropertyNameLastModified = "LastModified";
        internal const string Site_PropertyNameLastStatusHandshake = "LastStatusHandshake";
        internal const string Site_PropertyNameName = "Name";
        internal const string Site_PropertyNameServiceAccount = "ServiceAccount";
        internal const string Site_PropertyNameSynchronizationStatus = "SynchronizationStatus";
        internal const string Site_PropertyNameVersion = "Version";
        /// <summary>
        /// System dashboard configuration properties, with no relations. Name is the only one of
        /// its names shared with other entities.
        /// </summary>
        internal const string SystemDashboardConfiguration_PropertyNameDashboardId = "DashboardId";
        internal const string SystemDashboardConfiguration_PropertyNameEventTypes = "EventTypes";
        internal const string SystemDashboardConfiguration_PropertyNameName = "Name";
        internal const string SystemDashboardConfiguration_PropertyNamePosition = "Position";
        internal const string SystemDashboardConfiguration_PropertyNameSingleStateSourceId = "SingleStateSourceId";
        internal const string SystemDashboardConfiguration_PropertyNameStateSourceType = "StateSourceType";
        /// <summary>
        /// The system monitor state source has only one constant, its Name.
        /// </summary>
        internal const string SystemMonitorStateSource_PropertyNameName = "Name";
        /// <summary>
        /// Time profile properties. Only this entity has an Id constant, and it shares CreatedDate
        /// with the two storages.
        /// </summary>
        internal const string TimeProfile_PropertyNameCreatedDate = "CreatedDate";
        internal const string TimeProfile_PropertyNameDefinitionXml = "DefinitionXml";
        internal const string TimeProfile_PropertyNameDescription = "Description";
        internal const string TimeProfile_PropertyNameId = "Id";
        internal const string TimeProfile_PropertyNameLastModified = "LastModified";
        internal const string TimeProfile_PropertyNameName = "Name";
    }
}
