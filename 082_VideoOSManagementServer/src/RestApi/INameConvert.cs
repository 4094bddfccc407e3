using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Caching;
using VideoOS.Management.Common;
using VideoOS.Management.Server.RestApi.DataModel;

namespace VideoOS.Management.Server.RestApi
{
    /// <summary>
    /// Maps between Configuration API item types, property keys and method ids on one side and REST
    /// resource names and fields on the other. Lookups in both directions must stay consistent, or
    /// paths will not round-trip.
    /// </summary>
    internal interface INameConvert
    {
        /// <summary>
        /// Get the method id that is to be used when removing a child item with item type "childItemType"
        /// </summary>
        /// <param name="methodIds">All available methods when querying an "item"</param>
        /// <param name="itemType">Itemtype of the "child" item to be Removed</param>
        /// <returns>The remove method id</returns>
        string GetRemoveMethodId(string[] methodIds, string itemType);

        /// <summary>
        /// Convert from a standard config api configuration path and the corresponding restApi Path/Resource
        /// </summary>
        /// <param name="path">configApi path</param>
        /// <returns>String resource path fitting for repository</returns>
        string ConfigApiPathToResource(string path);

        /// <summary>
        /// Convert from a standard config api configuration path and the corresponding restApi Path/Resource
        /// </summary>
        /// <param name="configApiPath">configApi path</param>
        /// <param name="full">
        ///     choose to get the full path including all the parenting resources as a string.
        ///     Or return with the item.resource + ".{itemType}" added fx. camera.{itemType}
        /// </param>
        /// <returns>String resource path fitting for repository</returns>
        string ConfigApiPathToResource(string configApiPath, bool full);

        /// <summary>
        /// Match the resourcename with the item plural and root resource
        /// </summary>
        /// <param name="resourceName"></param>
        ResourceEntry GetResourcePlural(string resourceName);

        /// <summary>
        /// Get the RestApi PrimaryKey of an item type
        /// </summary>
        /// <param name="itemType"></param>
        /// <returns>The primary key or null if the ItemType can't be found</returns>
        string GetDisplayNameKey(string itemType);

        /// <summary>
        /// Convert an itemType to a child item field name
        /// </summary>
        string ChildItemTypeToFieldName(string childItemType);

        /// <summary>
        /// Convert ConfigApi keytype to RestApi field type
        /// </summary>
        /// <param name="key">Configuration api property key</param>
        /// <param name="noCasing">Set it to false to disable casing. By default casing is done.</param>
        /// <returns>RestApi field type</returns>
        string PropertyKeyToField(string itemType, string key, bool noCasing = false);
        /// <summary>
        /// This overload names the method whose parameters the key belongs to, so the field name it
        /// gives can differ from the plain item-type mapping.
        /// </summary>
        string PropertyKeyToField(string itemType, string key, string methodId);
        
        /// <summary>
        /// Convert RestApi field to ConfigApi keytype
        /// </summary>
        /// <param name="field">RestApi Field</param>
        /// <param name="noCasing">Set it to false to disable casing. By default casing is done. </param>
        /// <returns>Configuration api property key type</returns>
        string PropertyFieldToKey(string itemType, string field, bool noCasing = false);

        /// <summary>
        /// Convert method id "update" to corresponding "{ItemType.Task}" ie. "camera.setname"
        /// </summary>
        /// <returns>string camelCase item type + "." + task. Fx "bookmark" + "." + "updateTimestamp"</returns>
        string MethodIdToTask(string methodId);

        /// <summary>
        /// Convert a "Folder" groupitem (folderitemtype) to a supported ResourcePlural.
        /// </summary>
        /// <returns>A support resource root</returns>
        string FolderItemTypeToResourcePlural(string folderItemType);
        
        /// <summary>
        /// Find the correlative resource name to the item type.
        /// </summary>
        string ItemTypeToResourcePlural(string itemType);

        /// <summary>
        /// Convert a Resource plural to item type name
        /// </summary>
        string ResourcePluralToItemType(string resourceName);

        /// <summary>
        /// Convert a Resource plural to item type name with the parameter to determine whether it should return 
        /// a 404 on unsuccessful lookup.
        /// </summary>
        /// <param name="throwIfNotFound">true results in a 404 if nothing is found</param>
        /// <returns></returns>
        string ResourcePluralToItemType(string resourceName, bool throwIfNotFound);

        /// <summary>
        /// Convert Field into matching ConfigApi Key if any. If NameConvert or case have changed return the convert and not the input
        /// </summary>
        /// <param name="itemType">Item type of the configuration item to match</param>
        /// <param name="methodIds">Method ids of that item</param>
        /// <param name="key">Restapi interpretation of key</param>
        /// <returns>the configuration api key that the field stands for, else param key as is</returns>
        string FieldToPropertyKeyNameConvert(string itemType, string[] methodIds, string key);

        /// <summary>
        /// Convert PluralName of a "childItem" to the field of the "parent" item.
        /// </summary>
        /// <param name="childFieldName"></param>
        /// <returns></returns>
        string ChildFieldNameToItemType(string childFieldName);
        
        /// <summary>
        /// Convert a group item type to a "groups" resource, but only if it is a supported one
        /// </summary>
        /// <returns>A support resource group for group items</returns>
        string ResourcePluralToFolderItemType(string resourceName);

        /// <summary>
        /// Determine whether an item already supports adding other items of the same type in the root
        /// </summary>
        /// <param name="itemType"></param>
        bool SupportRootFolder(string itemType);

        /// <summary>
        /// Determine the corresponding ItemType to suggest creating to support the SupportRootFolder for the itemType
        /// </summary>
        /// <returns>ItemType to add as a folder. Fx "aviationLightGroup" and "cameraGroup"</returns>
        string SupportRootFolderSuggest(string itemType);
        
        /// <summary>
        /// Find the Add methodId given a list of methodIds. Are using the task name to determine.
        /// </summary>
        string GetAddMethodId(string[] methodIds, string itemType);
        
        /// <summary>
        /// Convert method task to camelCase method id
        /// </summary>
        /// <returns>string camelCase method id + "." + task. Fx "bookmark" + "." + "delete"</returns>
        string TaskToMethodId(string task);

        /// <summary>
        /// Determine whether an itemtype has multiple childitems like "cameras" for hardware
        /// </summary>
        bool HasMultipleChildItems(string itemType);

        /// <summary>
        /// Lists the item types this converter can map; any type not listed has no REST resource
        /// name.
        /// </summary>
        List<string> UnderstoodItemTypes { get; }
    }
}
