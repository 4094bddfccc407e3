using System;
using VideoOS.ConfigurationAPI;

namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// The item types that the Configuration API classes name (257's ItemTypes, and the time profile appointment
    /// children under the names that the time profile definitions write).
    /// </summary>
    internal static class ConfigurationItemTypes
    {
        public const string System = ItemTypes.System;
        public const string SystemItemType = ItemTypes.System;
        public const string InvokeInfo = ItemTypes.InvokeInfo;
        public const string InvokeInfoItemType = ItemTypes.InvokeInfo;
        public const string Hardware = ItemTypes.Hardware;
        public const string RecordingServer = ItemTypes.RecordingServer;
        public const string ToolOption = ItemTypes.ToolOption;
        public const string ToolOptionFolder = ItemTypes.ToolOptionFolder;
        public const string FailoverGroup = ItemTypes.FailoverGroup;
        public const string FailoverRecorder = ItemTypes.FailoverRecorder;
        public const string RecordingServerFailover = ItemTypes.RecordingServerFailover;
        public const string RecordingServerFailoverFolder = "RecordingServerFailoverFolder";
        public const string GenericEventDataSource = ItemTypes.GenericEventDataSource;
        public const string GenericEventDataSourceFolder = "GenericEventDataSourceFolder";
        public const string AnalyticsEvent = ItemTypes.AnalyticsEvent;
        public const string AnalyticsEventFolder = "AnalyticsEventFolder";
        public const string TimeProfileAppointmentRootItemType = "TimeProfileAppointmentRoot";
        public const string TimeProfileAppointmentRecurItemType = "TimeProfileAppointmentRecur";
        public const string TimeProfileAppointmentVarianceItemType = "TimeProfileAppointmentVariance";
    }

    /// <summary>
    /// The ids of the tool option items. The recording server, server log, bookmark and privacy settings ids are
    /// the ones the client (030) names; the others stand nowhere in the tree and are this build's own values.
    /// </summary>
    internal static class ToolOptionIds
    {
        public static readonly Guid RecordingServerToolOptionId = Guid.Parse("F88BEA98-FD49-406B-A504-C2D2EE7E01DE");
        public static readonly Guid ServerLogToolOptionId = Guid.Parse("1B6516E0-D257-4EF6-B642-E50C650DEBBB");
        public static readonly Guid BookmarkToolOptionId = Guid.Parse("CEA9E61B-55E9-4231-BC92-D7266A66B880");
        public static readonly Guid PrivacySettingsToolOptionId = Guid.Parse("A36B973E-EB89-4CD9-8F44-5628C1E7F032");
        public static readonly Guid CustomerDashboardToolOptionId = Guid.Parse("24257470-D3C6-4EC3-BC56-4507D1F0BF0F");
        public static readonly Guid MailServerToolOptionId = Guid.Parse("7F77394E-284F-4F26-ADD7-D1943F61C210");
        public static readonly Guid NetworkToolOptionId = Guid.Parse("36276B51-8498-418D-943E-A0D633419F03");
        public static readonly Guid AviGenerationToolOptionId = Guid.Parse("BDF26DC5-0DA0-423D-8232-84ED85674C47");
    }
}
