/*
 * Pairs an access control system with its configuration, held as one serialized string.
 */
using VideoOS.Platform.AccessControl.Internal.Data;

namespace VideoOS.EventServer.AccessControl.Plugin.RestService.Dto
{
    public class ACConfigurationDto
    {
        public AccessControlSystem AccessControlSystem { get; set; }
        public string SerializedConfiguration { get; set; }
    }
}
