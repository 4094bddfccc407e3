/*
 * Audit log line that adds the acting user, the user's location and a permission type to the
 * shared LoglineBase fields.
 */
namespace VideoOS.LogServer.WebService.DataContracts
{
    using System.Runtime.Serialization;

    [DataContract]
    public class AuditLogline : LoglineBase
    {
        [DataMember]
        public string User { get; set; }

        [DataMember]
        public string UserLocation { get; set; }

        [DataMember]
        public PermissionType PermissionType { get; set; }
    }
}
