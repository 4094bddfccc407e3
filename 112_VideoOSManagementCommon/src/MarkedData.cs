using System;

#pragma warning disable 1591
namespace VideoOS.Management.Common
{
    /// <summary>
    /// This class is the bullet classes for the marked data objcets
    /// </summary>
    public static class MarkedDataDefinitions
    {
        /// <summary>
        /// Bit values 0x02 and 0x08 can be combined. For example, MarkedData | Bookmark = 0x0A.
        /// </summary>
        [Flags]
        public enum MarkedDataTypes
        {
            MarkedData = 0x0002,
            Bookmark = 0x0008
        }

        /// <summary>
        /// Marked data expire type
        /// </summary>
        public enum RetentionType
        {
            /// <summary>
            /// First member, value 0, so a default-initialized value means retention is not used.
            /// </summary>
            NotUsed,
            Days,
            Weeks,
            Months,
            Years,
            Indefinite,
            UserDefined
        }
    }

    /// <summary>
    /// Permission names for bookmarks and evidence locks. There is no edit right for evidence
    /// locks.
    /// </summary>
    public static class MarkedDataGenericSecurityAction
    {
        /// <summary>
        /// Ability to create bookmarks
        /// </summary>
        public const string CreateBookmarks = @"CREATE_BOOKMARKS";
        /// <summary>
        /// Ability to common read the bookmarks. This is typically used to control if a client user
        /// will see the list, and controlled in the relation to the device list.
        /// The Next Bookmark functionality requires this rights in relation to common security.
        /// If you have any of the marked data security rights in relation to the same device, you might also see
        /// a report.
        /// </summary>
        public const string ReadBookmarks = @"READ_BOOKMARKS";
        /// <summary>
        /// Ability to edit bookmarks
        /// </summary>
        public const string EditBookmarks = @"EDIT_BOOKMARKS";
        /// <summary>
        /// Ability to delete bookmarks
        /// </summary>
        public const string DeleteBookmarks = @"DELETE_BOOKMARKS";

        /// <summary>
        /// Ability to create evidence lock
        /// </summary>
        public const string CreateEvidenceLock = @"CREATE_EVIDENCE_LOCK";

        /// <summary>
        /// Ability to common read the evidence lock. This is typically used to control if a client user
        /// will see the list, and controlled in the relation to the device list.
        /// </summary>
        public const string ReadEvidenceLock = @"READ_EVIDENCE_LOCK";

        /// <summary>
        /// Ability to delete evidence lock
        /// </summary>
        public const string DeleteEvidenceLock = @"DELETE_EVIDENCE_LOCK";
    }

    /// <summary>
    /// Property keys for marked data such as bookmarks and evidence locks. Retention is described
    /// by RetentionType, RetentionUnits and RetentionExpire together.
    /// </summary>
    public static class MarkedDataPropertyName
    {
        public const string DeviceIds = @"DeviceIds";
        public const string Reference = @"Reference";
        public const string UserName = @"UserName";
        public const string Header = @"Header";
        public const string StartTime = @"StartTime";
        public const string TagTime = @"TagTime";
        public const string EndTime = @"EndTime";
        public const string MarkedDataType = @"MarkedDataType";
        public const string UseRetention = @"UseRetention";
        public const string RetentionType = @"RetentionType";
        public const string RetentionUnits = @"RetentionUnits";
        public const string RetentionExpire = @"RetentionExpire";
        public const string RetentionSize = @"RetentionSize";
        public const string StickerSizes = @"StickerSizes";
    }
}
#pragma warning restore
