// Namespaces that the plug-in's files import but that no assembly declares (imports of another layout whose types the
// files name under other namespaces). Declared here so that those using directives resolve.
namespace VideoOS.RemoteClient.Application.Events { }
namespace VideoOS.RemoteClient.Application.Util { }
namespace VideoOS.RemoteClient.Application.Services.ControlPanel { }
namespace VideoOS.RemoteClient.Application.ProcessScheduler { }
namespace VideoOS.RemoteClient.Application.WindowManager { }
namespace VideoOS.UI.Common.Interfaces { }
namespace VideoOS.UI.Common.WPF.Utils.Interface { }
