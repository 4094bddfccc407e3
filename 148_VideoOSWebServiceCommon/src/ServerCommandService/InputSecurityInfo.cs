/*
 * Holds a single right, ReadInput, which is false unless set. InputInfo references this through
 * InputSecurity.
 */
using System.Runtime.Serialization;

namespace VideoOS.WebService.Common.ServerCommandService
{
    /// <summary>
    /// Represents input security rights.
    /// </summary>
    [DataContract(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    public sealed class InputSecurityInfo
    {
        [DataMember] public bool ReadInput { get; set; }
    }
}
