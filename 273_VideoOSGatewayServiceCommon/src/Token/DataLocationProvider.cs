using VideoOS.GatewayService.Utilities.Oem;

namespace VideoOS.GatewayService.Common.Token;

/// <summary>
/// Every resource value this path needs is read on each access rather than cached.
/// </summary>
public class DataLocationProvider : IDataLocation
{
    private readonly IGatewayServiceOemResource _applicationResources;

    /// <summary>
    /// Construct <see cref="DataLocationProvider"/> instance.
    /// </summary>
    /// <param name="applicationResources"></param>
    public DataLocationProvider(IGatewayServiceOemResource applicationResources)
    {
        _applicationResources = applicationResources;
    }

    /// <summary>
    /// The absolute data location path.
    /// </summary>
    public string AbsolutePath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), _applicationResources.CompanyNameShort, _applicationResources.ApiGatewayInstallDir);
}
