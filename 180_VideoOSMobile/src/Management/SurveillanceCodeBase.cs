namespace VideoOS.Mobile.Management
{
    /// <summary>
    /// The code base a surveillance server product is built on (SurveillanceServer.GetMappingsCodeBase).
    /// </summary>
    public enum SurveillanceCodeBase
    {
        Unknown,
        XPE,
        XPCo,
        MeltaLio,
        MeltaLioCorporate
    }
}
