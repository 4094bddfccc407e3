/*
 * Holds a single right, Activate, which stays false unless set. OutputInfo references this through
 * OutputSecurity.
 */
using System.Runtime.Serialization;

namespace VideoOS.WebService.Common.ServerCommandService
{
    /// <summary>
    /// Represents output security rights.
    /// </summary>
    [DataContract(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    public sealed class OutputSecurityInfo
    {
        [DataMember] public bool Activate { get; set; }
    }
}
