using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.ConfigurationAPI;

namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// The items of a method call: the InvokeInfo that asks for a method's input, and the InvokeResult that answers
    /// it (its "State" and the "Path" of the item it made, as the client's REST decorator reads and writes them).
    /// </summary>
    internal static class MethodTypesHelper
    {
        public const string InvokeInfoItemType = "InvokeInfo";
        public const string InvokeResultItemType = "InvokeResult";
        public const string System = "System";
        public const string DRARIVELItem = "DRARIVELItem";
        public const string AddDRARIVELItem = "AddDRARIVELItem";
        public const string RemoveDRARIVELItem = "RemoveDRARIVELItem";
        public const string ChangeSecurityPermissions = "ChangeSecurityPermissions";

        private const string ItemSelectionKey = "ItemSelection";

        /// <summary>
        /// The input form of a method on an item.
        /// </summary>
        public static ConfigurationItem CreateInvokeInfo(string methodId, string displayName, ConfigurationItem item, params Property[] properties)
        {
            return new ConfigurationItem
            {
                ItemType = InvokeInfoItemType,
                ItemCategory = ItemCategories.Item,
                DisplayName = displayName,
                ParentPath = item.ParentPath,
                Path = item.Path,
                MethodIds = new[] { methodId },
                Properties = properties ?? Array.Empty<Property>(),
            };
        }

        /// <summary>
        /// The input form of a method that acts on one of the members: an "ItemSelection" among the members' paths
        /// (or the values that the selector gives).
        /// </summary>
        public static ConfigurationItem CreateInvokeMemberSelectionInfo(string methodId, string displayName, string translationId, string propertyDisplayName,
            ConfigurationItem item, IEnumerable<ConfigurationItem> members, Func<ConfigurationItem, string> valueSelector = null)
        {
            var selection = new Property(ItemSelectionKey, string.Empty)
            {
                DisplayName = propertyDisplayName,
                TranslationId = translationId,
                ValueType = "Enum",
                IsSettable = true,
                ValueTypeInfos = (members ?? Enumerable.Empty<ConfigurationItem>())
                    .Select(m => new ValueTypeInfo { Name = m.DisplayName, Value = valueSelector == null ? m.Path : valueSelector(m) }).ToArray(),
            };
            return CreateInvokeInfo(methodId, displayName, item, selection);
        }

        /// <summary>
        /// The same form over members given as selection value -> display name (the value the method resolves later).
        /// </summary>
        public static ConfigurationItem CreateInvokeMemberSelectionInfo(string methodId, string displayName, string translationId, string propertyDisplayName,
            ConfigurationItem item, IDictionary<string, string> members)
        {
            return CreateInvokeMemberSelectionInfo(methodId, displayName, translationId, propertyDisplayName, item,
                members.Select(m => new ConfigurationItem { DisplayName = m.Value, Path = m.Key }));
        }

        public static string GetItemSelectionPropertyValue(ConfigurationItem item)
        {
            return item.Properties?.FirstOrDefault(p => p.Key == ItemSelectionKey)?.Value;
        }

        /// <summary>
        /// The path of the member that the filled-in form selects; null when none is selected.
        /// </summary>
        public static ConfigurationItemPath GetInvokeMemberItemSelectionPath(this ConfigurationItem item)
        {
            var value = GetItemSelectionPropertyValue(item);
            return string.IsNullOrEmpty(value) ? null : ConfigurationItemPath.CreatePath(value);
        }

        /// <summary>
        /// The result of a method: the item's properties with the result's own, its "State" and the "Path" of the
        /// result, and with addChildren the item's children.
        /// </summary>
        public static ConfigurationItem CreateInvokeResult(ConfigurationItem item, string resultPath = null, string resultType = "Result", string resultValue = "Success",
            bool addChildren = false, params Property[] resultProperties)
        {
            var properties = new List<Property>(item.Properties ?? Array.Empty<Property>());
            properties.AddRange(resultProperties ?? Array.Empty<Property>());
            properties.Add(new Property("State", resultValue));
            if (resultPath != null)
                properties.Add(new Property("Path", resultPath) { ValueType = "Path" });
            return new ConfigurationItem
            {
                ItemType = InvokeResultItemType,
                ItemCategory = ItemCategories.Item,
                DisplayName = resultType,
                ParentPath = item.ParentPath,
                Path = item.Path,
                MethodIds = Array.Empty<string>(),
                Properties = properties.ToArray(),
                Children = addChildren ? item.Children : null,
            };
        }

        /// <summary>
        /// The same result, as the callers that name the item's type call it.
        /// </summary>
        public static ConfigurationItem CreateInvokeResult<T>(T item, string resultPath, string resultType, string resultValue, bool addChildren)
            where T : ConfigurationItem
        {
            return CreateInvokeResult((ConfigurationItem)item, resultPath, resultType, resultValue, addChildren);
        }

        /// <summary>
        /// A successful result that carries none of the item's properties or children (the item is gone or
        /// unchanged).
        /// </summary>
        public static ConfigurationItem CreateInvokeResultWithoutItemPropertiesAndChildren(ConfigurationItem item)
        {
            return CreateInvokeResult(new ConfigurationItem { ParentPath = item.ParentPath, Path = item.Path });
        }
    }

    /// <summary>
    /// The time profile methods and the result of a method, under the names the client's server tasks call.
    /// </summary>
    internal static class MethodTypes
    {
        public const string Result = "Result";
        public const string Success = "Success";
        public const string AddTimeProfile = "AddTimeProfile";
        public const string RemoveTimeProfile = "RemoveTimeProfile";
        public const string AddAppointment = "AddAppointment";
        public const string RemoveAppointment = "RemoveAppointment";
        public const string AddRecurringAppointment = "AddRecurringAppointment";
        public const string RemoveRecurringAppointment = "RemoveRecurringAppointment";
    }
}
