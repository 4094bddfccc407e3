/*
 * Resolves a ServerId to the id of the nearest server of type "XPCO" above it in the platform
 * configuration, using the id's own user context when it has one.
 */
using VideoOS.Platform;

namespace VideoOS.RemoteClient.Application.DRARIVEL.Manager
{
    internal static class ServerIdExtensions
    {
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "Management", Justification = "Want to be clear on what this function does")]
        public static ServerId ResolvedManagementServerId(this ServerId @this)
        {
            if (@this.ServerType == "XPCO")
            {
                return @this;
            }
            VideoOS.Platform.Configuration configuration;
            if (@this.UserContext == null)
            {
                configuration = VideoOS.Platform.Configuration.Instance;
            }
            else
            {
                configuration = @this.UserContext.Configuration;
            }
            // Returns null when no configuration is available.
            if (configuration == null)
            {
                return null;
            }
            // A "BLK" server resolves to the server of the configuration chosen above, which is the
            // user context's configuration when one is set.
            if (@this.ServerType == "BLK")
            {
                return configuration.ServerFQID.ServerId;
            }
            // Walks up from the server item through at most five GetParent steps and stops at the
            // first "XPCO" server. The result is null if the item or a parent is missing, and
            // otherwise it is the id of the last item reached, which may be of another type.
            Item serverItem = configuration.GetItem(@this.Id, Kind.Server);
            for (int i = 5; serverItem != null && serverItem.FQID.ServerId.ServerType != "XPCO" && i-- > 0; serverItem = serverItem.GetParent())
            { }
            return serverItem?.FQID.ServerId;
        }
    }
}
