/*
 * Hooks Newtonsoft.Json into the automation peer base class so peers serialize objects as indented
 * JSON.
 */
using Newtonsoft.Json;

using VideoOS.Platform.UI.Automation.AutomationPeers;

namespace VideoOS.RemoteClient.Application.DRARIVEL.Manager
{
    internal static class AutomationPeerJsonSerializer
    {
        internal static void Initialize()
        {
            VideoOSAutomationPeerBase.JsonSerializer = JsonSerializeObject;
        }

        private static string JsonSerializeObject(object obj)
        {
            // A cyclic object graph throws a JsonSerializationException rather than being written.
            return JsonConvert.SerializeObject(obj, Formatting.Indented, new JsonSerializerSettings {ReferenceLoopHandling = ReferenceLoopHandling.Error});
        }
    }
}
