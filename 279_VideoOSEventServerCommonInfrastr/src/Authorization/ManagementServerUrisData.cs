/*
 * JSON shape of the management server's well-known URI document. The shown address resolver reads
 * only IdentityProvider from it.
 */
namespace VideoOS.EventServer.Common.Infrastructure.Authorization
{
    public class ManagementServerUrisData
    {
        public string ProductVersion { get; set; }

        public string UnsecureManagementServer { get; set; }

        public string SecureManagementServer { get; set; }

        public string IdentityProvider { get; set; }

        public string[] ApiGateways { get; set; }
    }
}
