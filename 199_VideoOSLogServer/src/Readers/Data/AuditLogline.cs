/*
 * Audit log line data: the shared log line fields plus user, user location and permission type
 * values.
 */
using VideoOS.LogServer.WebService.DataContracts;

namespace VideoOS.LogServer.Readers.Data
{
    internal class AuditLogline : LoglineBase
    {
        public string User { get; set; }

        public string UserLocation { get; set; }

        public PermissionType PermissionType { get; set; }
    }
}
