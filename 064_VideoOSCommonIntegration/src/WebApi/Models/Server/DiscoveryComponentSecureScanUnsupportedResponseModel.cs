namespace VideoOS.Common.Integration.WebApi.Models.Server
{
    /// <summary>
    /// Device discovery component secure scan unsupported response model.
    /// </summary>
    public class DiscoveryComponentSecureScanUnsupportedResponseModel : ResponseModel
    {
    }
}
