/*
 * Constant property-name strings for archive storage, each value equal to its field name;
 * RecordingServerId holds the same string as the constant of that name in BookmarkPropertyName.
 */
namespace VideoOS.Management.Common
{
    public static class ArchiveStoragePropertyName
    {
        public const string Path = "Path";
        public const string IsDefault = "IsDefault";
        public const string RetainMinutes = "RetainMinutes";
        public const string MaxSize = "MaxSize";
        public const string FramerateReductionEnabled = "FramerateReductionEnabled";
        public const string TargetFramerate = "TargetFramerate";
        public const string ArchiveSchedule = "ArchiveSchedule";
        public const string RecordingStorageId = "RecordingStorageId";
        public const string RecordingServerId = "RecordingServerId";
    }
}
