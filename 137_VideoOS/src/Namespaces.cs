// Namespaces that the plug-in's files import but that no assembly declares (imports of other layouts whose types the
// files name under other namespaces). Declared here so that those using directives resolve.
namespace VideoOS.RemoteClient.Application.Messaging { }
namespace VideoOS.RemoteClient.Application.Events { }
namespace VideoOS.RemoteClient.Application.Interfaces { }
namespace VideoOS.RemoteClient.Application.Internal.ContentHolderToolbar { }
namespace VideoOS.RemoteClient.Application.Timeline { }
namespace VideoOS.RemoteClient.Application.Controllers.WorkroomManager { }
namespace VideoOS.RemoteClient.Application.Data.Customizations { }
namespace VideoOS.RemoteClient.Application.Data.FilterState { }
namespace VideoOS.RemoteClient.Application.Data.WindowManager { }
namespace VideoOS.RemoteClient.Application.Common.Enums { }
namespace VideoOS.RemoteClient.UI.Common.WPF.UIComponentControls { }
namespace VideoOS.RemoteClient.UI.Common.WPF.Interfaces.ConvertBack { }
namespace VideoOS.Shared.Windows { }
