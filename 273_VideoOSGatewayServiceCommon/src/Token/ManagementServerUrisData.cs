/*
 * Holds the JSON from the management server's well-known uris document; VmsAddressResolver reads
 * only IdentityProvider from it.
 */
namespace VideoOS.GatewayService.Common.Token;

public class ManagementServerUrisData
{
    public string? ProductVersion { get; set; }

    public string? UnsecureManagementServer { get; set; }

    public string? SecureManagementServer { get; set; }

    public string? IdentityProvider { get; set; }

    public string[]? ApiGateways { get; set; }
}
