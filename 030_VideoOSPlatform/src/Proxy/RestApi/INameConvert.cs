/*
 * Defines the internal contract for translating between item types, singular and plural resource
 * names, configuration API paths, property keys and fields, and method ids and tasks. Most
 * conversions come in opposite pairs, such as PropertyKeyToField and PropertyFieldToKey or
 * TaskToMethodId and MethodIdToTask. The remaining members answer questions about a single item
 * type, such as whether it supports a root folder.
 */
using System.Collections.Generic;

namespace VideoOS.Platform.Proxy.RestApi
{
    internal interface INameConvert
    {
        List<string> UnderstoodItemTypes { get; }
        /// <summary>
        /// Takes the list of available method ids together with an item type and returns a single
        /// id. GetAddMethodId has the same shape.
        /// </summary>
        string GetRemoveMethodId(string[] methodIds, string itemType);
        string ConfigApiPathToResource(string path);
        string ConfigApiPathToResource(string configApiPath, bool full);
        ResourceEntry GetResourcePlural(string resourceName);
        string GetDisplayNameKey(string itemType);
        string ChildItemTypeToFieldName(string childItemType);
        /// <summary>
        /// With noCasingOfDRARIVELItems left false, the default casing rules apply to the key.
        /// </summary>
        string PropertyKeyToField(string itemType, string key, bool noCasingOfDRARIVELItems = false);
        /// <summary>
        /// This overload takes a methodId instead of a casing flag.
        /// </summary>
        string PropertyKeyToField(string itemType, string key, string methodId);
        string PropertyFieldToKey(string itemType, string field, bool noCasing = false);
        string MethodIdToTask(string methodId);
        string FolderItemTypeToResourcePlural(string folderItemType);
        string ItemTypeToResourceSingular(string itemType);
        string ItemTypeToResourcePlural(string itemType);
        string ResourcePluralToItemType(string resourceName);
        /// <summary>
        /// This overload adds an explicit throwForInvalid flag that the one-argument form does not
        /// expose.
        /// </summary>
        string ResourcePluralToItemType(string resourceName, bool throwForInvalid);
        string FieldToPropertyKeyNameConvert(string itemType, string[] methodIds, string key);
        string ChildFieldNameToItemType(string childFieldName);
        string ResourcePluralToFolderItemType(string resourceName);
        bool SupportRootFolder(string itemType);
        string SupportRootFolderSuggest(string itemType);
        string GetAddMethodId(string[] methodIds, string itemType);
        string TaskToMethodId(string task);
        bool HasMultipleChildItems(string itemType);
        bool OnlyFourthLevelPostSupported(string itemType);
    }
}
