using System;
using VideoOS.Platform.JsonHandling;
using VideoOS.Platform.Login;

namespace VideoOS.Platform.Proxy.RestApi
{
    /// <summary>
    /// The production <see cref="IRestApiClient"/>: it addresses the management server's REST
    /// resources by type and id, relative to the base URL that <see cref="RestApiBase"/> resolves
    /// (the API gateway's rest/v1, or the management server's own api), and returns the bodies
    /// parsed as JSON.
    /// </summary>
    internal class RestApiClient : RestApiBase, IRestApiClient
    {
        void IRestApiClient.Initialize(LoginSettings loginSettings, bool debugLog)
        {
            Initialize(loginSettings, debugLog);
        }

        /// <summary>
        /// GET resourceType/id. With <paramref name="askResources"/> the server also lists the
        /// child resource types of the item.
        /// </summary>
        public JsonObject GetSpecificResource(string resourceType, string id, bool askResources)
        {
            string url = Path(resourceType, id) + (askResources ? "?resources" : string.Empty);
            return Get(url);
        }

        /// <summary>
        /// GET resourceType/id/childResourceType/childId.
        /// </summary>
        public JsonObject GetSpecificResource(string resourceType, string id, string childResourceType, string childId)
        {
            return Get(Path(resourceType, id, childResourceType, childId));
        }

        /// <summary>
        /// GET resourceType: every resource of that type.
        /// </summary>
        public JsonObject GetResources(string resourceType)
        {
            return Get(Path(resourceType));
        }

        /// <summary>
        /// GET resourceType/id/childResourceType: the child resources of one item.
        /// </summary>
        public JsonObject GetResources(string resourceType, string id, string childResourceType)
        {
            return Get(Path(resourceType, id, childResourceType));
        }

        /// <summary>
        /// GET of a ready-made relative URL, query included.
        /// </summary>
        public JsonObject GetResourcesUrl(string url)
        {
            if (url == null)
                throw new ArgumentNullException("url");
            return Get(url);
        }

        public JsonObject Patch(string resourceType, string id, string json)
        {
            return ToJson(PatchRequestWithRetry(Path(resourceType, id), json));
        }

        public JsonObject Patch(string parentResourceType, string parentId, string resourceType, string id, string json)
        {
            return ToJson(PatchRequestWithRetry(Path(parentResourceType, parentId, resourceType, id), json));
        }

        public JsonObject Delete(string resourceType, string id)
        {
            return ToJson(DeleteRequestWithRetry(Path(resourceType, id)));
        }

        /// <summary>
        /// POST resourceType[/id][?task=methodId]. An empty method id posts to the resource itself,
        /// which adds a new item to a collection.
        /// </summary>
        public JsonObject Post(string resourceType, string id, string methodId, string json, out int httpStatus)
        {
            return PostTo(Path(resourceType, id) + Task(methodId), json, out httpStatus);
        }

        /// <summary>
        /// POST parentResourceType/parentId/resourceType[/id][?task=methodId].
        /// </summary>
        public JsonObject Post(string parentResourceType, string parentId, string resourceType, string id, string methodId, string json, out int httpStatus)
        {
            return PostTo(Path(parentResourceType, parentId, resourceType, id) + Task(methodId), json, out httpStatus);
        }

        public JsonObject Put(string resourceType, string id, string json)
        {
            return ToJson(PutRequestWithRetry(Path(resourceType, id), json));
        }

        void IRestApiClient.Dispose()
        {
            Dispose();
        }

        private JsonObject Get(string url)
        {
            string body = GetRequestWithRetry(url);
            // The base class answers a 404 with null: the resource does not exist.
            if (body == null)
                throw new PathNotFoundDRARIVELException(url);
            return ToJson(body);
        }

        private JsonObject PostTo(string url, string json, out int httpStatus)
        {
            var (body, status) = PostRequestWithRetry(url, json);
            httpStatus = status;
            return ToJson(body);
        }

        private static JsonObject ToJson(string body)
        {
            return string.IsNullOrWhiteSpace(body) ? null : JsonObject.Parse(body);
        }

        private static string Task(string methodId)
        {
            return string.IsNullOrEmpty(methodId) ? string.Empty : "?task=" + Uri.EscapeDataString(methodId);
        }

        /// <summary>
        /// Joins the non-empty segments with '/', escaping each one.
        /// </summary>
        private static string Path(params string[] segments)
        {
            var parts = new System.Collections.Generic.List<string>();
            foreach (string segment in segments)
            {
                if (!string.IsNullOrEmpty(segment))
                    parts.Add(Uri.EscapeDataString(segment));
            }
            if (parts.Count == 0)
                throw new ArgumentException("No resource given");
            return string.Join("/", parts.ToArray());
        }
    }
}
