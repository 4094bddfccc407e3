namespace VideoOS.GatewayService.InstallerPlugin
{
    /// <summary>
    /// Names for all Gateway Service installer parameters that can be found in the Xml specification.
    /// </summary>
    public static class ServerParameterNames
    {
        public const string DestinationDirectory = "INSTALLFOLDER";

        public const string AccountName = "ACCOUNTNAME";
    };

    /// <summary>
    /// Order matters if members are stored or compared as numbers; add new members at the end.
    /// </summary>
    enum ServerParameters
    {
        DestinationDir,
        WebSiteId,
        WebSiteName,
        UserAccount,
        AccountName,
        AccountPassword,
        ManagementServerUri,

        // Installer operation
        IsUpgrade,
        CreateDatabase
    };
}
