/*
 * Retention settings held as three plain ints, one each for audit, system and rule logs; this
 * contract fixes no unit and no range.
 */
namespace VideoOS.LogServer.WebService.DataContracts
{
    using System.Runtime.Serialization;

    [DataContract]
    public class LogRetentions
    {
        [DataMember]
        public int AuditLogRetention { get; set; }

        [DataMember]
        public int SystemLogRetention { get; set; }

        [DataMember]
        public int RuleLogRetention { get; set; }
    }
}
