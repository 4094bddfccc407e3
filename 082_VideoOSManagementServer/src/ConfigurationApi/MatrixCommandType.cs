namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// The commands of the matrix's send-command method (its MatrixCommandType property). The values stand
    /// nowhere in the tree: these are this build's own; clients read them from the property's value list.
    /// </summary>
    internal enum MatrixCommandType
    {
        ShowCameras = 0,
        Clear = 1
    }
}

namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// Method ids of the Configuration API items (the matrix's, the analytics events folder's), as the items
    /// list them and the resources name them ("Method" + id).
    /// </summary>
    internal static class InvokeMethodIds
    {
        public const string ChangeSecurityPermissions = "ChangeSecurityPermissions";
        public const string MatrixCommand = "MatrixCommand";
        public const string AddAnalyticsEvent = "AddAnalyticsEvent";
        public const string RemoveAnalyticsEvent = "RemoveAnalyticsEvent";
    }
}
