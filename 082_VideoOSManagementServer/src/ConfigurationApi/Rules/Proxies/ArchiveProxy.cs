/*
 * Forwards archive storage lookups to the static ArchiveStorage.QueryArchiveStorage through the
 * IArchiveProxy interface.
 */
using VideoOS.Management.Server.SystemAPI;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Proxies
{
    class ArchiveProxy : IArchiveProxy
    {
        public ArchiveStorageDataContract QueryArchiveStorage(IGeminiRequestContext requestContext, string archiveStorageId)
        {
            return ArchiveStorage.QueryArchiveStorage(requestContext, archiveStorageId);
        }
    }
}
