/*
 * Supplies default behaviour for every ISubController request so that a concrete sub-controller
 * overrides only the operations its resource handles. Most members throw NotSupportedException,
 * which signals that a request kind does not apply to this resource. Two members return data
 * instead: the parentless GetTaskListInJson turns TaskList into a JSON array of id and
 * display-name objects, and GetChildResources returns an empty JSON array.
 */
namespace VideoOS.Management.Server.RestApi
{
    using System;
    using System.Collections.Generic;
    using System.Net;
    using VideoOS.Platform.JsonHandling;

    internal class SubControllerBase : ISubController
    {
        public virtual string GetArrayOfItems(IRestApiRequestContext context)
        {
            throw new NotSupportedException();
        }

        public virtual void LoadSpecificItem(IRestApiRequestContext context, string pathId)
        {
            throw new NotSupportedException();
        }

        public virtual void LoadSpecificChildItem(IRestApiRequestContext context, string resourceNamePlural, string id, string childId)
        {
            throw new NotSupportedException();
        }

        public virtual string SerializeLoadedItem(IRestApiRequestContext context)
        {
            throw new NotSupportedException();
        }

        public virtual string GetArrayOfChildItems(IRestApiRequestContext context, string resourceNamePlural, string id, string childType)
        {
            throw new NotSupportedException();
        }

        public virtual string Delete(IRestApiRequestContext context, string pathId)
        {
            throw new NotSupportedException();
        }

        public virtual string Delete(IRestApiRequestContext context, string resourceNamePlural, string id, string childId)
        {
            throw new NotSupportedException();
        }

        public virtual HttpStatusCode Post(IRestApiRequestContext context, ElementList elementList, JsonBuilder jb)
        {
            throw new NotSupportedException();
        }

        public virtual HttpStatusCode Post(IRestApiRequestContext context, ElementList elementList, JsonBuilder jb, string id)
        {
            throw new NotSupportedException();
        }

        public virtual HttpStatusCode Post(IRestApiRequestContext context, ElementList elementList, JsonBuilder jb, string id, string childResourceName)
        {
            throw new NotSupportedException();
        }

        public virtual HttpStatusCode TaskParams(IRestApiRequestContext context, string pathId, JsonBuilder jb)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Defaults to an empty dictionary, so the task list is an empty array until a derived
        /// class overrides this property or adds entries to the dictionary it returns.
        /// </summary>
        public virtual Dictionary<string, string> TaskList { get; } = new Dictionary<string, string>();

        /// <summary>
        /// Emits one object per TaskList entry, in the dictionary's enumeration order; for example,
        /// an entry with key "start" and value "Start" becomes an element with id "start" and
        /// displayName "Start".
        /// </summary>
        public virtual string GetTaskListInJson(IRestApiRequestContext context)
        {
            var reply = new JsonBuilder(true);
            foreach (var task in TaskList)
            {
                // A fresh builder for each task keeps each element's keys separate before the
                // element is appended to the outer array.
                var builder = new JsonBuilder(false);
                builder.AppendKeyString("id", task.Key);
                builder.AppendKeyString("displayName", task.Value);
                reply.AppendElement(builder.ToJson());
            }

            return reply.ToJson();
        }

        /// <summary>
        /// Only the parentless overload has a working default; task lists scoped to a parent
        /// resource must be supplied by an override.
        /// </summary>
        public virtual string GetTaskListInJson(IRestApiRequestContext context, ResourceEntry parentResource, string parentId)
        {
            throw new NotSupportedException();
        }

        public virtual string GetDefinitions(IRestApiRequestContext context, string id)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returns an empty array rather than throwing, so a resource without child resources needs
        /// no override here.
        /// </summary>
        public virtual string GetChildResources(IRestApiRequestContext context, string id)
        {
            var jb = new JsonBuilder(true);
            return jb.ToJson();
        }

        /// <summary>
        /// This member is not virtual, so a derived class cannot override it, and calls made
        /// through this type always throw.
        /// </summary>
        public string GetChildItemsDefinitions(IRestApiRequestContext context)
        {
            throw new NotSupportedException();
        }

        public virtual HttpStatusCode Patch(IRestApiRequestContext context, ElementList elementList, JsonBuilder jb, string id)
        {
            throw new NotSupportedException();
        }

        public virtual HttpStatusCode Patch(IRestApiRequestContext context, ElementList elementList, JsonBuilder jb, string resourceNamePlural, string id, string childId)
        {
            throw new NotSupportedException();
        }

        public virtual HttpStatusCode Put(IRestApiRequestContext context, ElementList elementList, JsonBuilder jb, string id)
        {
            throw new NotSupportedException();
        }

        public virtual HttpStatusCode Put(IRestApiRequestContext context, ElementList elementList, JsonBuilder jb, string resourceNamePlural, string id, string childId)
        {
            throw new NotSupportedException();
        }
    }
}
