namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// The method ids of the view group items' invoke infos: the names that the platform's ViewGroupFolder
    /// executes, and the security method that SecurityConfigurationApiBase offers.
    /// </summary>
    internal static class MethodIdInvokeInfoCreator
    {
        public const string AddViewGroupMethod = "AddViewGroup";
        public const string RemoveViewGroupMethod = "RemoveViewGroup";
        public const string ChangePermissionsMethod = "ChangeSecurityPermissions";
    }
}
