/*
 * Bookmark property-name constants, each value equal to its field name, TimeTrigged included;
 * RecordingServerId matches the same-named constant in ArchiveStoragePropertyName.
 */
namespace VideoOS.Management.Common
{
    public static class BookmarkPropertyName
    {
        public const string Reference = "Reference";
        public const string User = "User";
        public const string Header = "Header";
        public const string TimeBegin = "TimeBegin";
        public const string TimeTrigged = "TimeTrigged";
        public const string TimeEnd = "TimeEnd";
        public const string DeviceId = "DeviceId";
        public const string HardwareId = "HardwareId";
        public const string RecordingServerId = "RecordingServerId";
    }
}
