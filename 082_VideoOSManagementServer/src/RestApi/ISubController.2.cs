namespace VideoOS.Management.Server.RestApi
{
    using System.Collections.Generic;
    using System.Net;
    using VideoOS.Platform.JsonHandling;

    /// <summary>
    /// All subcontrollers needs to implement this interface.
    /// </summary>
    internal interface ISubController
    {
        /// <summary>
        /// Gets a list of all resources handled by this sub-controller as a json array.
        /// </summary>
        /// <param name="context">Context for rest request</param>
        /// <returns>A json array containing all item-instances for this resource</returns>
        string GetArrayOfItems(IRestApiRequestContext context);

        /// <summary>
        /// Load specific resource instance. Fields in it can then be retrieved with SerializeLoadedItem.
        /// </summary>
        /// <param name="context">Context for rest request</param>
        /// <param name="pathId">id of resource to load</param>
        void LoadSpecificItem(IRestApiRequestContext context, string pathId);

        /// <summary>
        /// Load specific child item.
        /// </summary>
        /// <param name="context">Context for rest request</param>
        /// <param name="resourceNamePlural">Resource name for childItems</param>
        /// <param name="id">Id for childItems</param>
        /// <param name="childId">Id of childItem</param>
        void LoadSpecificChildItem(IRestApiRequestContext context, string resourceNamePlural, string id, string childId);

        /// <summary>
        /// Serialize an already loaded resource instance.
        /// </summary>
        /// <param name="context">Context for rest request</param>
        /// <returns>Json for resource instance. Type definition must be declared in GetDefinitions.</returns>
        string SerializeLoadedItem(IRestApiRequestContext context);

        /// <summary>
        /// Gets the child items of a resource as a json array.
        /// </summary>
        /// <param name="context">Context for rest request</param>
        /// <param name="resourceNamePlural">Child type resource plural name</param>
        /// <param name="id">id of item that the child belongs to</param>
        /// <param name="childType">Type of the child</param>
        /// <returns>Json for array of resource instances. Type definition must be declared in GetDefinitions.</returns>
        string GetArrayOfChildItems(IRestApiRequestContext context, string resourceNamePlural, string id, string childType);

        /// <summary>
        /// Delete resource with specific id
        /// </summary>
        /// <param name="context">Context for rest request</param>
        /// <param name="pathId">Id of resource to delete</param>
        /// <returns>Serialized result of action to be returned in rest response</returns>
        string Delete(IRestApiRequestContext context, string pathId);

        /// <summary>
        /// Delete resource with specific id
        /// </summary>
        /// <param name="context">Context for rest request</param>
        /// <param name="resourceNamePlural">Type of item that the child belongs to</param>
        /// <param name="id">Id of item that the child belongs to</param>
        /// <param name="childId">Id of child to delete</param>
        /// <returns>Serialized result of action to be returned in rest response</returns>
        string Delete(IRestApiRequestContext context, string resourceNamePlural, string id, string childId);

        /// <summary>
        /// Create child resource, POST action
        /// </summary>
        /// <param name="context">Context for rest request</param>
        /// <param name="elementList">Element list that has been parsed</param>
        /// <param name="jb">Json builder used for possible return of data</param>
        /// <returns>status code for post action to be returned in rest response</returns>
        HttpStatusCode Post(IRestApiRequestContext context, ElementList elementList, JsonBuilder jb);

        /// <summary>
        /// Create child resource, POST action
        /// </summary>
        /// <param name="context">Context for rest request</param>
        /// <param name="elementList">Element list that has been parsed</param>
        /// <param name="jb">Json builder used for possible return of data</param>
        /// <param name="id">Id of parent where the resource will be created</param>
        /// <returns>status code for post action to be returned in rest response</returns>
        HttpStatusCode Post(IRestApiRequestContext context, ElementList elementList, JsonBuilder jb, string id);

        /// <summary>
        /// Create child resource, POST action for contained resource
        /// </summary>
        /// <param name="context">Context for rest request</param>
        /// <param name="elementList">Element list that has been parsed</param>
        /// <param name="jb">Json builder used for possible return of data</param>
        /// <param name="id">ID of the server of the task that will be updated</param>
        /// <param name="childResourceName">Type of child resource to be updated</param>
        /// <returns>status code for post action to be returned in rest response</returns>
        HttpStatusCode Post(IRestApiRequestContext context, ElementList elementList, JsonBuilder jb, string id, string childResourceName);

        /// <summary>
        /// Sets up all parameters for a task for execution.
        /// </summary>
        /// <param name="context">Context for rest request</param>
        /// <param name="pathId">ID of the server of the task that will be started</param>
        /// <param name="jb">Json builder used for possible return of data</param>
        /// <returns>Http status code</returns>
        HttpStatusCode TaskParams(IRestApiRequestContext context, string pathId, JsonBuilder jb);

        /// <summary>
        /// Get a list of tasks this subcontroller has in json format
        /// </summary>
        /// <param name="context">Context for rest request</param>
        /// <returns>Json array with id and display name of each task</returns>
        string GetTaskListInJson(IRestApiRequestContext context);

        /// <summary>
        /// Get a list of tasks this subcontroller has in json format
        /// </summary>
        /// <param name="context">Context for rest request</param>
        /// <param name="parentResource">Parent resource of the task list</param>
        /// <param name="parentId">Id of the parent resource this is a request for a task list for</param>
        /// <returns>Json array with the tasks</returns>
        string GetTaskListInJson(IRestApiRequestContext context, ResourceEntry parentResource, string parentId);

        /// <summary>
        /// Get the definitions of the resources in json format.
        /// </summary>
        /// <param name="context">Context for rest request</param>
        /// <param name="id">Get definitions for child resources to this id. Null will get definitions for resources</param>
        /// <returns>Json with the definitions</returns>
        string GetDefinitions(IRestApiRequestContext context, string id);

        /// <summary>
        /// Get a list of possible child resources, and which top resource they belong to.
        /// </summary>
        /// <param name="context">Context for rest request</param>
        /// <param name="id">Id of task to get child resources for</param>
        /// <returns>String with list of possible child resources for the task. key=type of child, value is name of resource it belongs to</returns>
        string GetChildResources(IRestApiRequestContext context, string id);

        /// <summary>
        /// Get a list of next resources in path for items in this controller.
        /// </summary>
        /// <param name="context">Context for rest request</param>
        /// <returns>Json where key is resourceName and value is resource that it can be found under (root, option etc).</returns>        
        /// <remarks>The id that will be put in each item can be either 'resourceName' for an item that is referenced in path with an id, or 'childId' with id containing
        /// the item that contains the child. </remarks>
        string GetChildItemsDefinitions(IRestApiRequestContext context);

        /// <summary>
        /// Patch resource with specific id.
        /// </summary>
        /// <param name="context">Context for rest request</param>
        /// <param name="elementList">Element list that has been parsed</param>
        /// <param name="id">ID of resource to update.</param>
        /// <param name="jb">Json builder used for possible return of data</param>        
        /// <returns>Http status code</returns>
        HttpStatusCode Patch(IRestApiRequestContext context, ElementList elementList, JsonBuilder jb, string id);

        /// <summary>
        /// Patch child resource with specific id.
        /// </summary>
        /// <param name="context">Context for rest request</param>
        /// <param name="elementList">Element list that has been parsed</param>
        /// <param name="resourceNamePlural">Child type resource plural name</param>
        /// <param name="id">ID of the parent</param>
        /// <param name="childId">ID of child to update.</param>
        /// <param name="jb">Json builder used for possible return of data</param>
        /// <returns>Http status code</returns>
        HttpStatusCode Patch(IRestApiRequestContext context, ElementList elementList, JsonBuilder jb, string resourceNamePlural, string id, string childId);

        /// <summary>
        /// Put resource with specific id.
        /// </summary>
        /// <param name="context">Context for rest request</param>
        /// <param name="elementList">Element list that has been parsed</param>
        /// <param name="id">ID of resource to update.</param>
        /// <param name="jb">Json builder used for possible return of data</param>
        /// <returns>Http status code</returns>
        HttpStatusCode Put(IRestApiRequestContext context, ElementList elementList, JsonBuilder jb, string id);

        /// <summary>
        /// Replaces a child resource under its parent; the arguments match the child overload of
        /// Patch.
        /// </summary>
        HttpStatusCode Put(IRestApiRequestContext context, ElementList elementList, JsonBuilder jb, string resourceNamePlural, string id, string childId);

        /// <summary>
        /// Id and display name for tasks that can be performed on this resource.
        /// </summary>
        Dictionary<string, string> TaskList { get; }
    }
}
