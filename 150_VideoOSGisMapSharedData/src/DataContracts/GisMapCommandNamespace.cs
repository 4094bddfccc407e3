namespace VideoOS.GisMapSharedData.DataContracts
{
    /// <summary>
    /// The XML namespace of the GIS map command service's data contracts, which the client's proxies
    /// and the event server's service both name ("http://videoos.net/2/GisMapCommand").
    /// </summary>
    public static class GisMapCommand
    {
        public const string NS = "http://videoos.net/2/GisMapCommand";
    }

    /// <summary>
    /// The same namespace under the name the Get* contracts use.
    /// </summary>
    public static class GisMapCommandServiceClientInfo
    {
        public const string RefNs = GisMapCommand.NS;
    }

    /// <summary>
    /// The same namespace under the name the Update* contracts use.
    /// </summary>
    public static class MapCommand
    {
        public const string XmlNamespace = GisMapCommand.NS;
    }
}
