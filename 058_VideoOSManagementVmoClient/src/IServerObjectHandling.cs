using System;
using System.Collections.Generic;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Generic create, read, update and delete calls for server objects, keyed by their .NET type
    /// and id.
    /// </summary>
    internal interface IServerObjectHandling
    {
        /// <summary>
        /// Creates a VideoOS Management Server with type specific specific configurations
        /// It is not verified on safety
        /// If your unsure on what <paramref name="properties"/> and <paramref name="customProperties"/> to assign, 
        /// use the specific type. The types has convenience functions to assign the appropriate properties..
        /// </summary>
        /// <param name="type">Type of object</param>
        /// <param name="properties">Properties specific to this type</param>
        /// <param name="customProperties">Custom properties specific to this type</param>
        /// <returns>New instance created on server as a generic object</returns>
        VMOWebserviceObject CreateObject(System.Type type, VmoPropertyCollection properties, CustomPropertyCollection customProperties);

        /// <summary>
        /// Updates the VideoOS Management Server with the type specific specific configurations.
        /// It is not verified on safety
        /// If your unsure on what <paramref name="properties"/> and <paramref name="customProperties"/> to assign, 
        /// use the specific type. The types has convenience functions to assign the appropriate properties..
        /// Some custom properties may be protected/ReadOnly and return Exception.
        /// </summary>
        /// <param name="type">Type of object</param>
        /// <param name="id">Id of object</param>
        /// <param name="properties">Properties specific to this type</param>
        /// <param name="customProperties">Custom properties specific to this type</param>
        /// <returns>Updated instance changed on server as a generic object</returns>
        VMOWebserviceObject UpdateObject(Type type, string id, VmoPropertyCollection properties, CustomPropertyCollection customProperties);

        /// <summary>
        /// Delete a VideoOS Management Server object
        /// </summary>
        /// <param name="type">Type of object</param>
        /// <param name="id">Id of object</param>
        void DeleteObject(Type type, string id);

        /// <summary>
        /// Retrives a VideoOS Management Server object with given id
        /// </summary>
        /// <param name="type">Type of object</param>
        /// <param name="id">Id of object</param>
        /// <returns>Matching object found as a generic object</returns>
        VMOWebserviceObject GetObjectById(Type type, string id);

        /// <summary>
        /// Retrives multiple VideoOS Management Server objects with same type
        /// </summary>
        /// <param name="type">Type of object</param>
        /// <param name="ids">Id's of objects</param>
        /// <returns>Matching objects found as a generic objects</returns>
        VMOWebserviceObject[] GetObjectsByIds(Type type, string[] ids);

        /// <summary>
        /// Retrives a VideoOS Management Server objects connected to the parent with given id and of the type
        /// </summary>
        /// <param name="parentType">Type of parent object</param>
        /// <param name="parentId">Id of parent object</param>
        /// <param name="type">Type of objects to find i.e child object types</param>
        /// <returns>List of Id's of the objects found</returns>
        string[] GetObjectRelations(Type parentType, string parentId, Type type);

        /// <summary>
        /// Add an object to a group (replaces GetObjectParent)
        /// </summary>
        /// <param name="parentServerGroupId">The group id where object should be placed in</param>
        /// <param name="type">Type of object to add</param>
        /// <param name="id">Id of object to add</param>
        void AddGroupMembership(string parentServerGroupId, Type type, string id);

        /// <summary>
        /// Remove an object from a group (replaces SetObjectParent with Guid.Empty)
        /// </summary>
        /// <param name="parentServerGroupId">The group id where object should be removed from</param>
        /// <param name="type">Type of object to remove</param>
        /// <param name="id">Id of object to remove</param>
        void RemoveGroupMembership(string parentServerGroupId, Type type, string id);
        
        /// <summary>
        /// Retrieve a list of all CustomProperties attached to a specific object.
        /// </summary>
        /// <param name="objectId">The object to find custom props from.</param>
        /// <returns>The list of custom properties or empty list.</returns>
        CustomProperty[] GetCustomProperties(string objectId);

        /// <summary>
        /// Retrieve a single CustomProperty with a known key.
        /// </summary>
        /// <param name="objectId">The object to find custom props from.</param>
        /// <param name="key">The unique key the property was created with.</param>
        /// <returns>The CustomProperty or empty if not found.</returns>
        CustomProperty GetCustomProperty(string objectId, string key);

        /// <summary>
        /// Delete or reset a single CustomProperty with a known key.
        /// </summary>
        /// <param name="objectId">The object to delete or reset custom properties from.</param>
        /// <param name="key">The key of the property to delete or reset.</param>
        void DeleteCustomProperty(string objectId, string key);

        /// <summary>
        /// Update list of custom properties
        /// </summary>
        /// <param name="objectId">The object to delete or reset custom properties from.</param>
        /// <param name="customProperties">List of custom properties to be added (or updated, with new value)</param>
        void SaveCustomProperties(string objectId, CustomProperty[] customProperties);

    }
}
