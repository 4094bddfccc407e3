/*
 * Reads and edits basic owner information entries by id, passing name, property or value, and
 * order as strings; UpdateBasicOwnerInfo also takes a session Guid.
 */
namespace VideoOS.Management.Server.ConfigurationApi
{
    internal interface IBasicOwnerInformationDataRepository
    {
        BasicOwnerInfo[] QueryBasicUserInfo(
            IGeminiRequestContext requestContext);

        string GetServerId(
            IGeminiRequestContext requestContext);

        void AddBasicUserInfo(IGeminiRequestContext requestContext, string id, string name,
            string property, string order);

        void RemoveBasicUserInfo(IGeminiRequestContext requestContext, string id);

        void UpdateBasicOwnerInfo(IGeminiRequestContext requestContext, string id, string name, string value, string order, System.Guid sessionId);
    }
}
