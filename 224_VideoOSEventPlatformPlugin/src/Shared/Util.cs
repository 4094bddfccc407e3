/*
 * Provides two static helpers for the alarm list client. The first maps each alarm list column to
 * its localized header text and falls back to a fixed string for unmatched values. The second
 * builds an identifier suffix from window information; the suffix is empty unless the view is the
 * alarm management workspace.
 */
using System;
using VideoOS.Platform.Client;

namespace VideoOS.Event.PlatformPlugin.Shared
{
    public class Util
    {
        /// <summary>
        /// Every case returns a localized resource string. ServerName uses the ServerName resource
        /// rather than one with the ListColumn prefix. A column value not matched by any case
        /// returns the literal "Unknown", which is not localized.
        /// </summary>
        public static string TranslateColumnName(ConfigurationClient.AlarmListColumn column)
        {
            switch (column)
            {
                case ConfigurationClient.AlarmListColumn.Priority:
                    return Resources.Strings.StringResources.ListColumnPriority;
                case ConfigurationClient.AlarmListColumn.PriorityName:
                    return Resources.Strings.StringResources.ListColumnPriorityName;
                case ConfigurationClient.AlarmListColumn.State:
                    return Resources.Strings.StringResources.ListColumnState;
                case ConfigurationClient.AlarmListColumn.StateName:
                    return Resources.Strings.StringResources.ListColumnStateName;
                case ConfigurationClient.AlarmListColumn.Category:
                    return Resources.Strings.StringResources.ListColumnCategory;
                case ConfigurationClient.AlarmListColumn.CategoryName:
                    return Resources.Strings.StringResources.ListColumnCategoryName;
                case ConfigurationClient.AlarmListColumn.Id:
                    return Resources.Strings.StringResources.ListColumnId;
                case ConfigurationClient.AlarmListColumn.Time:
                    return Resources.Strings.StringResources.ListColumnTime;
                case ConfigurationClient.AlarmListColumn.Name:
                    return Resources.Strings.StringResources.ListColumnName;
                case ConfigurationClient.AlarmListColumn.Source:
                    return Resources.Strings.StringResources.ListColumnSource;
                case ConfigurationClient.AlarmListColumn.Message:
                    return Resources.Strings.StringResources.ListColumnMessage;
                case ConfigurationClient.AlarmListColumn.Rule:
                    return Resources.Strings.StringResources.ListColumnRule;
                case ConfigurationClient.AlarmListColumn.Vendor:
                    return Resources.Strings.StringResources.ListColumnVendor;
                case ConfigurationClient.AlarmListColumn.Location:
                    return Resources.Strings.StringResources.ListColumnLocation;
                case ConfigurationClient.AlarmListColumn.CustomTag:
                    return Resources.Strings.StringResources.ListColumnCustomTag;
                case ConfigurationClient.AlarmListColumn.Image:
                    return Resources.Strings.StringResources.ListColumnImage;
                case ConfigurationClient.AlarmListColumn.Type:
                    return Resources.Strings.StringResources.ListColumnType;
                case ConfigurationClient.AlarmListColumn.ObjectValue:
                    return Resources.Strings.StringResources.ListColumnObjectValue;
                case ConfigurationClient.AlarmListColumn.AssignedTo:
                    return Resources.Strings.StringResources.ListColumnAssignedTo;
                case ConfigurationClient.AlarmListColumn.ServerName:
                    return Resources.Strings.StringResources.ServerName;
            }
            return "Unknown";
        }

        /// <summary>
        /// Needs a non-null windowInformation with its ViewAndLayoutItem and Window set, since both
        /// FQIDs are read. Only when the layout item's ObjectId equals the alarm management
        /// workspace id is the window's ObjectId taken. Every other case leaves the Guid empty.
        /// </summary>
        internal static string BuildAlarmManagementMessageRetrieverId(WindowInformation windowInformation)
        {
            var workWindowGuid = Guid.Empty;
            if (windowInformation.ViewAndLayoutItem.FQID.ObjectId == AlarmManagementWorkspacePlugin.AlarmManagementWorkSpaceId)
            {
                workWindowGuid = windowInformation.Window.FQID.ObjectId;
            }


            // A matching workspace whose window ObjectId is Guid.Empty also falls through to the
            // empty result. An empty window id and a non-matching workspace therefore give the
            // same answer.
            if (workWindowGuid != Guid.Empty)
            {
                // Guid.ToString uses the default D format of 36 characters with hyphens, so the
                // result is 37 characters: a leading hyphen followed by the Guid.
                return "-" + workWindowGuid.ToString();
            }

            return string.Empty;
        }
    }
}
