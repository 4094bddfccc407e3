/*
 * Composite-format URL templates for management server services; each takes scheme, host and port
 * as {0}, {1} and {2}, e.g. https, a host name and 443.
 */
namespace VideoOS.RemoteClient.Application.Common
{
    internal class ServerEndpointConstants
    {
        public const string SERVER_URL_FORMAT_STRING_CORPORATE = "{0}://{1}:{2}/ManagementServer/ServerCommandService.svc";
        public const string SERVER_URL_FORMAT_STRING_CORPORATE_SERVICEREGISTRATION = "{0}://{1}:{2}/ManagementServer/ServiceRegistrationService.svc";
        public const string SERVER_URL_FORMAT_STRING_CORPORATE_SERVICEREGISTRATION_OAUTH = "{0}://{1}:{2}/ManagementServer/ServiceRegistrationServiceOAuth.svc";
    }
}
