namespace VideoOS.RemoteClient.Application.Data.ViewLayouts
{
    /// <summary>
    /// Marks the kind; implemented by <see cref="ViewLayoutRuntimeView"/>.
    /// </summary>
    public interface IInternalViewLayoutPlugin
    {
    }
}
