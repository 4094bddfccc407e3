/*
 * Forwards retention-provider registration and retention updates to the shared
 * EventRetentionUpdate instance, always passing the LPR provider type.
 */
using VideoOS.EventServer.Communication.Configuration;

namespace VideoOS.LPR.Plugin.Admin
{
    internal class EventRetentionUpdateWrapper
    {
        public static void RegisterProvider()
        {
            EventRetentionUpdate.Instance.RegisterProvider(ProviderType.LPR);
        }

        public static void SetRetentionValue(int retentionValue, ConfigurationClient client)
        {
            EventRetentionUpdate.Instance.SetRetentionValue(ProviderType.LPR, retentionValue, client);
        }
    }
}
