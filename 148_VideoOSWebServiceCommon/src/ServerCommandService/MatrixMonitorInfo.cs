/*
 * Identifies a Matrix display monitor by its Guid and display name. The debugger view shows the
 * name followed by the id in brackets.
 */
using System.Diagnostics;
using System.Runtime.Serialization;

namespace VideoOS.WebService.Common.ServerCommandService
{
    /// <summary>
    /// Represents a Matrix display monitor information.
    /// </summary>
    [DebuggerDisplay("MatrixMonitorInfo: {DisplayName} ({MatrixMonitorId})")]
    [DataContract(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    public sealed class MatrixMonitorInfo
    {
        [DataMember] public System.Guid MatrixMonitorId { get; set; }
        [DataMember] public string DisplayName { get; set; }
    }
}
