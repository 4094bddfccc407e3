// Namespaces that the plug-in's files import but that no assembly declares (imports of other layouts whose types the
// files name under other namespaces). Declared here so that those using directives resolve.
namespace VideoOS.RemoteClient.Application.Util { }
namespace VideoOS.Shared.UI { }
namespace VideoOS.UI.Common.WPF.UserControls { }
namespace VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommunication.CommThreadExceptions { }
