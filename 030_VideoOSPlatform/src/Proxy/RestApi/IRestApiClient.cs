/*
 * Declares an internal client for a REST API with setup from login settings and a debug flag, then
 * reads, patches, deletes, posts and puts on resources addressed by type and id, each returning a
 * JsonObject.
 */
using VideoOS.Platform.JsonHandling;
using VideoOS.Platform.Login;

namespace VideoOS.Platform.Proxy.RestApi
{
    internal interface IRestApiClient
    {
        void Initialize(LoginSettings loginSettings, bool debugLog);

        JsonObject GetSpecificResource(string resourceType, string id, bool askResources);
        /// <summary>
        /// This overload and the other longer ones address a child resource beneath a parent given
        /// by type and id.
        /// </summary>
        JsonObject GetSpecificResource(string resourceType, string id, string childResourceType, string childId);
        JsonObject GetResources(string resourceType);
        JsonObject GetResources(string resourceType, string id, string childResourceType);

        JsonObject GetResourcesUrl(string url);
        JsonObject Patch(string resourceType, string id, string json);
        JsonObject Patch(string parentResourceType, string parentId, string resourceType, string id, string json);
        JsonObject Delete(string resourceType, string id);
        /// <summary>
        /// Only the Post overloads also report the HTTP status code, through the out parameter.
        /// </summary>
        JsonObject Post(string resourceType, string id, string methodId, string json, out int httpStatus);
        JsonObject Post(string parentResourceType, string parentId, string resourceType, string id, string methodId, string json, out int httpStatus);
        JsonObject Put(string resourceType, string id, string json);
        void Dispose();
    }
}
