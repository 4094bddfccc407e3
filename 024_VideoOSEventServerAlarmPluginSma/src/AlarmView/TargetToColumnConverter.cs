/*
 * Translates between the alarm proxy's sort and field enums and the column names and sort
 * directions a data grid uses. GetDirection maps Order to ListSortDirection. TargetToColumn and
 * ColumnToTarget are hand-kept inverses over one set of column names, so a target survives a round
 * trip only when both switches list its pair. Targets outside that set collapse to the "Time"
 * column and come back as Timestamp.
 */
using System;
using System.ComponentModel;
using VideoOS.Platform.Proxy.Alarm;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
    /// <summary>
    /// Utility class for converting alarm targets and orders to UI columns and directions.
    /// </summary>
    public static class TargetToColumnConverter
    {
        /// <summary>
        /// Returns the equivalent list sort direction for an order.
        /// </summary>
        public static ListSortDirection GetDirection(Order order)
        {
            // Any Order value other than Ascending or Descending falls through to Descending.
            switch (order)
            {
                case Order.Ascending:
                    return ListSortDirection.Ascending;
                case Order.Descending:
                    return ListSortDirection.Descending;
            }
            return ListSortDirection.Descending;
        }

        /// <summary>
        /// Converts an alarm target to a corresponding data grid column name.
        /// </summary>
        public static string TargetToColumn(Target target)
        {
            // Most names copy the target's own name, but Timestamp, RuleType, VendorName and
            // ZoneName become "Time", "Rule", "Vendor" and "Zones". These strings must stay
            // identical to the cases in ColumnToTarget.
            switch (target)
            {
                case Target.Id:
                    return "Id";
                case Target.State:
                    return "State";
                case Target.StateName:
                    return "StateName";
                case Target.Priority:
                    return "Priority";
                case Target.PriorityName:
                    return "PriorityName";
                case Target.Category:
                    return "Category";
                case Target.CategoryName:
                    return "CategoryName";
                case Target.Timestamp:
                    return "Time";
                case Target.Source:
                    return "Source";
                case Target.Name:
                    return "Name";
                case Target.AssignedTo:
                    return "AssignedTo";
                case Target.Message:
                    return "Message";
                case Target.Type:
                    return "Type";
                case Target.RuleType:
                    return "Rule";
                case Target.Location:
                    return "Location";
                case Target.CustomTag:
                    return "CustomTag";
                case Target.VendorName:
                    return "Vendor";
                case Target.ObjectValue:
                    return "ObjectValue";
                case Target.ZoneName:
                    return "Zones";
                default:
                    // Targets without a case show as "Time", so converting back gives Target.Timestamp
                    // rather than the original target.
                    return "Time";
            }
        }

        /// <summary>
        /// Converts a data grid column name back to an alarm target.
        /// </summary>
        public static Target ColumnToTarget(string field)
        {
            // Matching is exact and case-sensitive. An unknown name or null yields Target.Timestamp.
            switch (field)
            {
                // Each case mirrors one in TargetToColumn. A new column needs its pair added in
                // both methods, or its name reads back as Timestamp.
                case "Id":
                    return Target.Id;
                case "State":
                    return Target.State;
                case "StateName":
                    return Target.StateName;
                case "Priority":
                    return Target.Priority;
                case "PriorityName":
                    return Target.PriorityName;
                case "Category":
                    return Target.Category;
                case "CategoryName":
                    return Target.CategoryName;
                case "Time":
                    return Target.Timestamp;
                case "Source":
                    return Target.Source;
                case "Name":
                    return Target.Name;
                case "AssignedTo":
                    return Target.AssignedTo;
                case "Message":
                    return Target.Message;
                case "Type":
                    return Target.Type;
                // For example, a grid sorted on the "Rule" column reads back as Target.RuleType,
                // the target TargetToColumn named "Rule".
                case "Rule":
                    return Target.RuleType;
                case "Location":
                    return Target.Location;
                case "CustomTag":
                    return Target.CustomTag;
                case "Vendor":
                    return Target.VendorName;
                case "ObjectValue":
                    return Target.ObjectValue;
                case "Zones":
                    return Target.ZoneName;
                default:
                    return Target.Timestamp;
            }
        }
    }
}
