namespace VideoOS.RemoteClient.Application.UI.SmartMap
{
    /// <summary>
    /// Marks the kind; implemented by <see cref="ThinkGeoLicenseMissingSmartMapControl"/>.
    /// </summary>
    public interface ISmartMapControl
    {
    }
}
