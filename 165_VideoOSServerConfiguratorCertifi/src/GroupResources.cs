using System.Resources;

namespace VideoOS.ServerConfigurator.CertificateConfigurator.Presenters
{
    /// <summary>
    /// Texts of the event server certificate group.
    /// </summary>
    internal static class EventServerGroupResource
    {
        internal static ResourceManager ResourceManager { get; } = new ResourceManager(typeof(EventServerGroupResource).FullName, typeof(EventServerGroupResource).Assembly);
    }

    /// <summary>
    /// Texts of the recording server certificate group.
    /// </summary>
    internal static class ImageServerGroupResource
    {
        internal static ResourceManager ResourceManager { get; } = new ResourceManager(typeof(ImageServerGroupResource).FullName, typeof(ImageServerGroupResource).Assembly);
    }

    /// <summary>
    /// Texts of the mobile server certificate group.
    /// </summary>
    internal static class MobileServerGroupResource
    {
        internal static ResourceManager ResourceManager { get; } = new ResourceManager(typeof(MobileServerGroupResource).FullName, typeof(MobileServerGroupResource).Assembly);
    }

    /// <summary>
    /// Texts of the server to server certificate group.
    /// </summary>
    internal static class ServerToServerGroupResource
    {
        internal static ResourceManager ResourceManager { get; } = new ResourceManager(typeof(ServerToServerGroupResource).FullName, typeof(ServerToServerGroupResource).Assembly);
    }
}
