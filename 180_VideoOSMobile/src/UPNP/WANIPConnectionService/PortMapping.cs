namespace VideoOS.Mobile.Upnp.WANIPConnectionService
{
    // Arguments and results of the WANIPConnection:1 actions; property names are the UPnP
    // argument names, written and read by SoapMessageSerializer.

    /// <summary>One NAT port mapping rule of an internet gateway device.</summary>
    public class PortMapping
    {
        public string NewRemoteHost { get; set; }
        public int NewExternalPort { get; set; }
        public string NewProtocol { get; set; }
        public int NewInternalPort { get; set; }
        public string NewInternalClient { get; set; }
        public bool NewEnabled { get; set; }
        public string NewPortMappingDescription { get; set; }
        public uint NewLeaseDuration { get; set; }
    }

    /// <summary>Arguments of AddPortMapping: a whole rule.</summary>
    public class AddPortMapping : PortMapping
    {
    }

    /// <summary>Arguments of DeletePortMapping: the rule's key.</summary>
    public class DeletePortMapping
    {
        public string NewRemoteHost { get; set; }
        public int NewExternalPort { get; set; }
        public string NewProtocol { get; set; }
    }

    public class GetGenericPortMappingEntry
    {
        public int NewPortMappingIndex { get; set; }
    }

    /// <summary>The rule at the asked index (without its external host key's index).</summary>
    public class GetGenericPortMappingEntryResponse : PortMapping
    {
    }

    public class GetExternalIpAddress
    {
    }

    public class GetExternalIPAddressResponse
    {
        public string NewExternalIPAddress { get; set; }
    }
}
