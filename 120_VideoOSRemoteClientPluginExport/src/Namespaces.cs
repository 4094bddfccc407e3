// Namespaces that the plug-in's files import but that no assembly declares (imports of other layouts whose types the
// files name under other namespaces). Declared here so that those using directives resolve.
namespace VideoOS.RemoteClient.Application.Components.CameraList { }
namespace VideoOS.RemoteClient.Application.Components.Search.Worker { }
namespace VideoOS.RemoteClient.Application.Controllers.OsController { }
namespace VideoOS.RemoteClient.Application.Controllers.ViewSelection.SelectedHardware { }
namespace VideoOS.RemoteClient.Application.Data.CommonData { }
namespace VideoOS.RemoteClient.Application.Data.ExternalDataInjection { }
namespace VideoOS.RemoteClient.Application.Data.ItemMetadata { }
namespace VideoOS.RemoteClient.Application.Data.Options.MasterServers { }
namespace VideoOS.RemoteClient.Application.Data.Options.Types { }
namespace VideoOS.RemoteClient.Application.Data.Options.Types.Compression { }
namespace VideoOS.RemoteClient.Application.Data.Options.Types.Enums { }
namespace VideoOS.RemoteClient.Application.Data.Options.Types.Snapshot { }
namespace VideoOS.RemoteClient.Application.Data.ViewLayout { }
namespace VideoOS.RemoteClient.Application.DisplayCommands { }
namespace VideoOS.RemoteClient.Application.Events { }
namespace VideoOS.RemoteClient.Application.Helper { }
namespace VideoOS.RemoteClient.Application.Services { }
namespace VideoOS.RemoteClient.Application.UI.ClientApiMessaging { }
namespace VideoOS.RemoteClient.Plugin.Export.Helper { }
namespace VideoOS.RemoteClient.Plugin.Export.TreeNodes { }
namespace VideoOS.RemoteClient.UI.Common.WPF.Crosscutting { }
namespace VideoOS.RemoteClient.UI.Common.WPF.Extensions { }
