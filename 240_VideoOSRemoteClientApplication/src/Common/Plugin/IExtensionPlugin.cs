using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Application.Common.Plugin
{
    /// <summary>
    /// A plug-in that extends the client: the application initializes each one with its controller manager after
    /// logging in and closes them when it closes (see <see cref="ExtensionPluginBase"/>).
    /// </summary>
    public interface IExtensionPlugin : IPlugin
    {
        void Init(IControllerManager controllerManager);

        void Close();
    }
}
