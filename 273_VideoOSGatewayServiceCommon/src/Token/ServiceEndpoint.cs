/*
 * Data contract for one endpoint of a registered service; the DataMember names set the lower-case
 * element names on the wire, so renaming a property leaves the contract unchanged.
 */
using System.Runtime.Serialization;

namespace VideoOS.GatewayService.Common.Token;

[DataContract(Name = "ServiceEndpoint", Namespace = "http://videoos.net/2/MeltaLioCSServiceRegistration")]
public class ServiceEndpoint
{
    [DataMember(Name = "authentication")]
    public string? Authentication { get; set; }

    [DataMember(Name = "description")]
    public string? Description { get; set; }

    [DataMember(Name = "name")]
    public string? Name { get; set; }

    [DataMember(Name = "uri")]
    public string? Uri { get; set; }
}
