namespace VideoOS.Management.Server
{
    /// <summary>
    /// Interface to generic object supporting 2.
    /// </summary>
    internal interface IGenericObjectSupport2
    {
        /// <summary>
        /// Query generic object with properties for id.
        /// </summary>
        /// <param name="requestContext">The user context.</param>
        /// <param name="entityName">The entity/objectname.</param>
        /// <param name="id">The object id.</param>
        /// <param name="propertiesToLoad">Which properties to load from query. Null value will load all known values for object.</param>
        /// <param name="clientVersion">The client version.</param>
        /// <returns>The generic object found, otherwise null</returns>
        GenericObject2 QueryObject2(IGeminiRequestContext requestContext, string entityName, string id, string[] propertiesToLoad, int clientVersion);

        /// <summary>
        /// Query generic objects with properties for ids.
        /// </summary>
        /// <param name="requestContext">The user context.</param>
        /// <param name="ids">Id for objects to query.</param>
        /// <param name="propertiesToLoad">Which properties to load from query. Null value will load all known values for object.</param>
        /// <param name="clientVersion">The client version.</param>
        /// <returns>Objects found</returns>
        GenericObject2[] QueryObjects(IGeminiRequestContext requestContext, string[] ids, string[] propertiesToLoad, int clientVersion);

        /// <summary>
        /// Query object collection id's based on entityname, parententityname and parentId (id to that type).
        /// </summary>
        /// <param name="requestContext">The user context.</param>
        /// <param name="entityName">Entity name of items to fetch. (entity to show).</param>
        /// <param name="parentEntityName">Parent entity name (type of parentId). </param>
        /// <param name="parentId">Id to parenttype. Optional. Use null for all.</param>
        /// <param name="propertiesToLoad">Which properties to load from query. Null value will load all known values for object.</param>
        /// <param name="clientVersion">The client version.</param>
        /// <returns>Object collection of object id's (as GenericObject2 object)</returns>
        string[] QueryObjectCollectionIds(IGeminiRequestContext requestContext, string entityName, string parentEntityName, string parentId, string[] propertiesToLoad, int clientVersion);

        /// <summary>
        /// Create a new data object.
        /// </summary>
        /// <param name="requestContext">The user context.</param>
        /// <param name="entityName">The entity/objectname.</param>
        /// <param name="properties">Properties for new object.</param>
        /// <param name="customProperties">Custom properties for new object.</param>
        /// <param name="clientVersion">The client version.</param>
        /// <returns>The created object.</returns>
        GenericObject2 CreateObject2(IGeminiRequestContext requestContext, string entityName, ObjectProperty2[] properties, CustomProperty[] customProperties, int clientVersion);

        /// <summary>
        /// Update generic object.
        /// </summary>
        /// <param name="requestContext">The user context.</param>
        /// <param name="genericObject">The object containing changes.</param>
        /// <param name="customProperties">Custom properties for new object.        
        /// A <b>null</b> value for this parameter means it is not given - the object will not be updated with any customproperties.        
        /// A <b>zero length</b> value array for this parameter means all custom properties will be deleted for the object.           
        /// A value with custom property items in array means only these properties will updated - error if a defined custom property doesn't exist</param>
        /// <param name="clientVersion">The client version.</param>
        /// <returns>The updated object.</returns>
        GenericObject2 UpdateObject2(IGeminiRequestContext requestContext, GenericObject2 genericObject, CustomProperty[] customProperties, int clientVersion);

        /// <summary>
        /// Delete generic object.
        /// </summary>
        /// <param name="requestContext">The user context.</param>
        /// <param name="id">The id of the object to delete.</param>
        /// <param name="clientVersion">The client version.</param>
        void DeleteObject2(IGeminiRequestContext requestContext, string id, int clientVersion);
    }
}
