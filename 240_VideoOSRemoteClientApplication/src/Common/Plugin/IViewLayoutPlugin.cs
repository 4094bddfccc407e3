namespace VideoOS.RemoteClient.Application.Common.Plugin
{
    /// <summary>
    /// Marks the kind; implemented by <see cref="for"/>.
    /// </summary>
    public interface IViewLayoutPlugin
    {
    }
}
