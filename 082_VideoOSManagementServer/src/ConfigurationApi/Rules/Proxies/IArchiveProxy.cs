/*
 * Looks up one archive storage by string id and returns its data contract.
 */
namespace VideoOS.Management.Server.ConfigurationApi.Rules.Proxies
{
    interface IArchiveProxy
    {
        ArchiveStorageDataContract QueryArchiveStorage(IGeminiRequestContext requestContext, string archiveStorageId);
    }
}
