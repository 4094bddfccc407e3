/*
 * Maps each alarm list column value to a display string held in StringResources, whether the value
 * comes from the configuration enum or the REST client enum, so both sources show the same
 * headers. Each overload is a switch over the same twenty-one column names in the same order. Each
 * falls back to the literal "Unknown" for any value that no case names.
 */
using VideoOS.EventServer.AlarmPlugin.Shared.Resources.Strings;
using VideoOS.EventServer.Communication.Configuration;

namespace VideoOS.EventServer.AlarmPlugin.Shared
{
    /// <summary>
    /// Holds no fields, so each result comes straight from StringResources or from the fallback
    /// literal.
    /// </summary>
    public static class TranslateColumnName
    {
        /// <summary>
        /// Takes the configuration-side enum. The case labels are fully qualified as
        /// Communication.Configuration.AlarmListColumn, which keeps them apart from the REST client
        /// enum of the same name handled below.
        /// </summary>
        public static string Translate(AlarmListColumn column)
        {
            // Every case returns at once, so there is no fall-through. A column added to the enum
            // without a case here yields "Unknown".
            switch (column)
            {
                // Priority and PriorityName are separate columns with separate resource strings,
                // and so are State/StateName and Category/CategoryName, so each pair gets two
                // distinct headers.
                case Communication.Configuration.AlarmListColumn.Priority:
                    return StringResources.ListColumnPriority;
                case Communication.Configuration.AlarmListColumn.PriorityName:
                    return StringResources.ListColumnPriorityName;
                case Communication.Configuration.AlarmListColumn.State:
                    return StringResources.ListColumnState;
                case Communication.Configuration.AlarmListColumn.StateName:
                    return StringResources.ListColumnStateName;
                case Communication.Configuration.AlarmListColumn.Category:
                    return StringResources.ListColumnCategory;
                case Communication.Configuration.AlarmListColumn.CategoryName:
                    return StringResources.ListColumnCategoryName;
                case Communication.Configuration.AlarmListColumn.Id:
                    return StringResources.ListColumnId;
                case Communication.Configuration.AlarmListColumn.Time:
                    return StringResources.ListColumnTime;
                case Communication.Configuration.AlarmListColumn.Name:
                    return StringResources.ListColumnName;
                case Communication.Configuration.AlarmListColumn.Source:
                    return StringResources.ListColumnSource;
                case Communication.Configuration.AlarmListColumn.Message:
                    return StringResources.ListColumnMessage;
                case Communication.Configuration.AlarmListColumn.Rule:
                    return StringResources.ListColumnRule;
                case Communication.Configuration.AlarmListColumn.Vendor:
                    return StringResources.ListColumnVendor;
                case Communication.Configuration.AlarmListColumn.Location:
                    return StringResources.ListColumnLocation;
                case Communication.Configuration.AlarmListColumn.CustomTag:
                    return StringResources.ListColumnCustomTag;
                case Communication.Configuration.AlarmListColumn.Image:
                    return StringResources.ListColumnImage;
                case Communication.Configuration.AlarmListColumn.Type:
                    return StringResources.ListColumnType;
                case Communication.Configuration.AlarmListColumn.ObjectValue:
                    return StringResources.ListColumnObjectValue;
                case Communication.Configuration.AlarmListColumn.AssignedTo:
                    return StringResources.ListColumnAssignedTo;
                // ServerName is the only case whose resource member lacks the ListColumn prefix,
                // so this header follows whatever StringResources.ServerName holds.
                case Communication.Configuration.AlarmListColumn.ServerName:
                    return StringResources.ServerName;
                case Communication.Configuration.AlarmListColumn.Zones:
                    return StringResources.ListColumnZones;
            }

            // Reached for any value that no case names, such as an integer cast to the enum. This
            // literal is not read from StringResources, so it does not change with the resources.
            return "Unknown";
        }

        /// <summary>
        /// Overload for the REST client's AlarmListColumn, a distinct type that cannot share the
        /// switch above. Each member maps to the same StringResources entry as its namesake there;
        /// for example, Zones gives ListColumnZones in both overloads.
        /// </summary>
        public static string Translate(Alarms.RestApi.Client.AlarmListColumn column)
        {
            // Matches on members of this enum type, so the cases follow names rather than any
            // numeric values shared with the configuration enum.
            switch (column)
            {
                case Alarms.RestApi.Client.AlarmListColumn.Priority:
                    return StringResources.ListColumnPriority;
                case Alarms.RestApi.Client.AlarmListColumn.PriorityName:
                    return StringResources.ListColumnPriorityName;
                case Alarms.RestApi.Client.AlarmListColumn.State:
                    return StringResources.ListColumnState;
                case Alarms.RestApi.Client.AlarmListColumn.StateName:
                    return StringResources.ListColumnStateName;
                case Alarms.RestApi.Client.AlarmListColumn.Category:
                    return StringResources.ListColumnCategory;
                case Alarms.RestApi.Client.AlarmListColumn.CategoryName:
                    return StringResources.ListColumnCategoryName;
                case Alarms.RestApi.Client.AlarmListColumn.Id:
                    return StringResources.ListColumnId;
                case Alarms.RestApi.Client.AlarmListColumn.Time:
                    return StringResources.ListColumnTime;
                case Alarms.RestApi.Client.AlarmListColumn.Name:
                    return StringResources.ListColumnName;
                case Alarms.RestApi.Client.AlarmListColumn.Source:
                    return StringResources.ListColumnSource;
                case Alarms.RestApi.Client.AlarmListColumn.Message:
                    return StringResources.ListColumnMessage;
                case Alarms.RestApi.Client.AlarmListColumn.Rule:
                    return StringResources.ListColumnRule;
                case Alarms.RestApi.Client.AlarmListColumn.Vendor:
                    return StringResources.ListColumnVendor;
                case Alarms.RestApi.Client.AlarmListColumn.Location:
                    return StringResources.ListColumnLocation;
                case Alarms.RestApi.Client.AlarmListColumn.CustomTag:
                    return StringResources.ListColumnCustomTag;
                case Alarms.RestApi.Client.AlarmListColumn.Image:
                    return StringResources.ListColumnImage;
                case Alarms.RestApi.Client.AlarmListColumn.Type:
                    return StringResources.ListColumnType;
                case Alarms.RestApi.Client.AlarmListColumn.ObjectValue:
                    return StringResources.ListColumnObjectValue;
                case Alarms.RestApi.Client.AlarmListColumn.AssignedTo:
                    return StringResources.ListColumnAssignedTo;
                // As in the configuration overload, ServerName reads StringResources.ServerName
                // rather than a ListColumn entry.
                case Alarms.RestApi.Client.AlarmListColumn.ServerName:
                    return StringResources.ServerName;
                case Alarms.RestApi.Client.AlarmListColumn.Zones:
                    return StringResources.ListColumnZones;
            }

            // Same fixed fallback as the first overload, used for any value that no case above
            // names.
            return "Unknown";
        }
    }
}
