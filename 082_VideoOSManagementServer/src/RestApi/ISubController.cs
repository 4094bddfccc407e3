/*
 * Declares the per-resource operations that a REST controller hands off to. They cover listing and
 * counting items and child items, loading one item and then serializing it, deleting, writing
 * through Post, Patch and Put, task lists and task parameters, and descriptions of definitions and
 * child resources. Every call takes an IRestApiRequestContext. Reads return strings or int counts,
 * while writes take an ElementList and a JsonBuilder and return an HttpStatusCode.
 */
using VideoOS.Platform.JsonHandling;
using VideoOS.Platform.Proxy.RestApi;
using System.Net;

namespace VideoOS.Management.Server.RestApi
{
    /// <summary>
    /// An interface meant for use in the REST API controllers.
    /// </summary>
    interface ISubController
    {
        /// <summary>
        /// Settable, so the resource this sub-controller serves is assigned from outside.
        /// </summary>
        ResourceEntry ResourceEntry { get; set; }
        string GetArrayOfItems(IRestApiRequestContext context);
        int GetCountOfItems(IRestApiRequestContext context);

        /// <summary>
        /// Returns nothing, and SerializeLoadedItem takes no item, so the loaded item is state kept
        /// between the two calls: load first, then serialize.
        /// </summary>
        void LoadSpecificItem(IRestApiRequestContext context, string pathId);
        void LoadSpecificChildItem(IRestApiRequestContext context, string resourceNamePlural, string id, string childId);
        string SerializeLoadedItem(IRestApiRequestContext context);

        /// <summary>
        /// Returns a string rather than a status code, unlike Post, Patch and Put.
        /// </summary>
        string Delete(IRestApiRequestContext context, string pathId);
        string Delete(IRestApiRequestContext context, string resourceNamePlural, string id, string childId);

        string GetArrayOfChildItems(IRestApiRequestContext context, string resourceNamePlural, string id, string childType);
        int GetCountOfChildItems(IRestApiRequestContext context, string resourceNamePlural, string id, string childType);


        /// <summary>
        /// The three Post overloads differ only in the extra id and childResourceType arguments.
        /// </summary>
        HttpStatusCode Post(IRestApiRequestContext context, ElementList elementList, JsonBuilder jb);
        HttpStatusCode Post(IRestApiRequestContext context, ElementList elementList, JsonBuilder jb, string id);
        HttpStatusCode Post(IRestApiRequestContext context, ElementList elementList, JsonBuilder jb, string id, string childResourceType);
        /// <summary>
        /// Patch and Put each come in two shapes: a plain id, or a resource name, parent id and
        /// child id.
        /// </summary>
        HttpStatusCode Patch(IRestApiRequestContext context, ElementList elementList, JsonBuilder jb, string id);
        HttpStatusCode Patch(IRestApiRequestContext context, ElementList elementList, JsonBuilder jb, string resourceNamePlural, string id, string childId);
        HttpStatusCode Put(IRestApiRequestContext context, ElementList elementList, JsonBuilder jb, string id);
        HttpStatusCode Put(IRestApiRequestContext context, ElementList elementList, JsonBuilder jb, string resourceNamePlural, string id, string childId);

        /// <summary>
        /// The second overload adds a parent ResourceEntry and its id, which ties the task list to
        /// a parent resource.
        /// </summary>
        string GetTaskListInJson(IRestApiRequestContext context);
        string GetTaskListInJson(IRestApiRequestContext context, ResourceEntry parentResource, string parentId);
        HttpStatusCode TaskParams(IRestApiRequestContext context, string pathId, JsonBuilder jb);

        string GetDefinitions(IRestApiRequestContext context);
        string GetChildResources(IRestApiRequestContext context);
        string GetChildItemsDefinitions(IRestApiRequestContext context);
    }
}
