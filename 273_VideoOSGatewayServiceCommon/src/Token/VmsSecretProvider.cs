using VideoOS.Common.Crypto;
using VideoOS.GatewayService.Utilities.Oem;

namespace VideoOS.GatewayService.Common.Token;

/// <summary>
/// Implementation of <see cref="FileSecretProvider"/> using the application data folder
/// </summary>
public class VmsSecretProvider : FileSecretProvider
{
    /// <summary>
    /// Must point at the same folder as DataLocationProvider; idp.tmp and idp.sec are the file
    /// names given to the base provider.
    /// </summary>
    public VmsSecretProvider(IGatewayServiceOemResource oemResources) : base(
        Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), oemResources.CompanyNameShort, oemResources.ApiGatewayInstallDir), "idp.tmp",
        "idp.sec")
    {
    }
}
