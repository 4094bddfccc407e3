namespace VideoOS.Alert.Common
{
    /// <summary>
    /// Names of the alert server's services.
    /// </summary>
    public static class AlertConstants
    {
        /// <summary>The path of the generic XML data (alert image) service on the alert server.</summary>
        public const string DataServiceName = "GenericXmlDataService";
    }
}
