/*
 * Data contract for one service entry returned by GetServicesAsync on the registration service;
 * element names come from the DataMember attributes, not the property names.
 */
using System.Runtime.Serialization;

namespace VideoOS.GatewayService.Common.Token;

[DataContract(Name = "ServiceInfo", Namespace = "http://videoos.net/2/MeltaLioCSServiceRegistration")]
public class ServiceInfo
{
    [DataMember(Name = "description")]
    public string? Description { get; set; }

    [DataMember(Name = "enabled")]
    public bool Enabled { get; set; }

    [DataMember(Name = "endpointdefinition")]
    public string? Endpointdefinition { get; set; }

    [DataMember(Name = "endpoints")] 
    public ServiceEndpoint[]? Endpoints { get; set; }

    [DataMember(Name = "instance")] 
    public Guid Instance { get; set; }

    [DataMember(Name = "name")] 
    public string? Name { get; set; }

    [DataMember(Name = "trusted")] 
    public bool Trusted { get; set; }

    /// <summary>
    /// VmsAddressResolver compares this with its fixed Event Server type GUID to pick the Event
    /// Server entry.
    /// </summary>
    [DataMember(Name = "type")] 
    public Guid Type { get; set; }

    /// <summary>
    /// The resolver takes the first string here as the Event Server base address.
    /// </summary>
    [DataMember(Name = "uri")] 
    public string[]? Uri { get; set; }
}
