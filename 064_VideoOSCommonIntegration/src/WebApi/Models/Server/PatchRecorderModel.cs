/*
 * Holds a nullable flag, so a request can leave event subscription out entirely.
 */
namespace VideoOS.Common.Integration.WebApi.Models.Server
{
    public class PatchRecorderModel
    {
        public bool? EventSubscription { get; set; }
    }
}
