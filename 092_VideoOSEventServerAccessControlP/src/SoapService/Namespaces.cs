namespace VideoOS.EventServer.AccessControl.Plugin.SoapService
{
    /// <summary>
    /// The XML namespaces of the access-control service's data contracts (its clients use the same).
    /// </summary>
    internal static class Namespaces
    {
        public const string AccessControlCommand = "http://videoos.net/2/EventServerAccessControlCommand";
    }
}
