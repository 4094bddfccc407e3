using System;
using System.Collections.Generic;

namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// Options for sorting item lists.
    /// </summary>
    public enum SortOrderOption
    {
        /// <summary>
        /// Sorts ascending on the header/title.
        /// </summary>
        Header,

        /// <summary>
        /// Sorts ascending on the description.
        /// </summary>
        Description,

        /// <summary>
        /// Sort decending on the start time of a bookmark.
        /// </summary>
        StartTime,

        /// <summary>
        /// Sort decending on the tag time of a bookmark.
        /// </summary>
        TagTime,

        /// <summary>
        /// Sort decending on the end time of a bookmark.
        /// </summary>
        EndTime,

        /// <summary>
        /// Sort decending on the create time of a bookmark.
        /// </summary>
        CreateTime,

        /// <summary>
        /// Sort decending on the retention expire time of a bookmark.
        /// </summary>
        RetentionExpireTime,

        /// <summary>
        /// Sort ascending on the username starting the bookmark.
        /// </summary>
        UserName,

        /// <summary>
        /// Sort descending on the size of the cliplist.
        /// </summary>
        Size
    }

    /// <summary>
    /// Options for retention time.
    /// </summary>
    public enum RetentionOptionType
    {
        /// <summary>
        /// Not specified
        /// </summary>
        Unused,

        /// <summary>
        /// Specify retension in days.
        /// </summary>
        Days,

        /// <summary>
        /// Specify retension in weeks.
        /// </summary>
        Weeks,

        /// <summary>
        /// Specify retension in months.
        /// </summary>
        Months,
        
        /// <summary>
        /// Specify retension in years.
        /// </summary>
        Years,

        /// <summary>
        /// Specify retension in user defined lengths (hours)
        /// </summary>
        UserDefined,

        /// <summary>
        /// Specify retension lasting "forever"
        /// </summary>
        Indefinite,
    }

    /// <summary>
    /// Defines different types of servers.
    /// </summary>
    public enum ServerTypes
    {
        /// <summary>
        /// Unknown server type.
        /// </summary>
        Unknown = -1,

        /// <summary>
        /// Enterprise server type.
        /// </summary>
        Corporate = 1,

        /// <summary>
        /// Offline server types.
        /// </summary>
        Offline = 2,

        // Values the desktop client (240) uses for the servers it logs in to; this build's own values.
        Axis,
        Calbevia,
        IS,
        CentralizedFailoverServer,
        Master,
        RecordingServer,
        LocalServer,
        MobileServer,
        MeltaLioExpert,

        // The client's (240) output actions add "All Outputs" names for a load-balanced login; own value.
        LoadBalancing,

        // The client's (240) search toolbar item offers the search for a master server of this type; own value.
        CentralOrLocal,
    }

    /// <summary>
    /// Result values from <see cref="ServerApi.ViewGroupLoadSave(VideoOS.Platform.Item, bool, System.Collections.Generic.List{System.Guid}, VideoOS.Platform.Client.PropertiesType[])"/> operation.
    /// </summary>
    public enum ViewGroupLoadSaveResult
    {
        /// <summary>
        /// Unspecified error
        /// </summary>
        UnspecifiedError,

        /// <summary>
        /// Operation successful
        /// </summary>
        Success,

        /// <summary>
        /// View group is read only
        /// </summary>
        ReadOnlyError,

        /// <summary>
        /// Someone else have modified the view group before a save was performed, save is not performed
        /// </summary>
        ModifiedError
    }

    /// <summary>
    /// Result values from <see cref="ServerAPI.ServerApi.SetCustomPropertiesSettings(Platform.Item, SettingsType, Guid, object)"/> operation.
    /// </summary>
    public enum SetCustomSettingResultType
    {
        /// <summary>
        /// Unspecified error
        /// </summary>
        UnspecifiedError,

        /// <summary>
        /// Operation successful
        /// </summary>
        Success,

         /// <summary>
         /// Someone else have modified the view group before a save was performed, save is not performed
         /// </summary>
         ModifiedError
    }
}
