// Namespaces that the plug-in's files import but that no assembly declares (imports of another layout whose types the
// files name under other namespaces). Declared here so that those using directives resolve.
namespace VideoOS.RemoteClient.Application.Cache { }
namespace VideoOS.RemoteClient.Application.Controllers.Browse { }
namespace VideoOS.RemoteClient.Application.Controllers.Data.Source.Types.Video { }
namespace VideoOS.RemoteClient.Application.Controllers.Settings { }
namespace VideoOS.RemoteClient.Application.Data.Actions { }
namespace VideoOS.RemoteClient.Application.Login.Containers { }
namespace VideoOS.RemoteClient.Application.Login.Containers.Commands { }
namespace VideoOS.RemoteClient.Application.Login.Services { }
namespace VideoOS.RemoteClient.Application.Login.States { }
namespace VideoOS.RemoteClient.Application.Server { }
namespace VideoOS.RemoteClient.Application.Server.ServerCommands { }
namespace VideoOS.RemoteClient.Application.UI.Form { }
namespace VideoOS.RemoteClient.Application.Workspace.Containers { }
namespace VideoOS.RemoteClient.Application.Workspace.Containers.Commands { }
namespace VideoOS.RemoteClient.Application.Workspace.Containers.Components.Attachments { }
namespace VideoOS.RemoteClient.Application.Workspace.Containers.Components.Settings { }
namespace VideoOS.RemoteClient.Application.Workspace.Services { }
namespace VideoOS.RemoteClient.Application.Workspace.States { }
namespace VideoOS.RemoteClient.Plugin.Transact.Diagram { }
namespace VideoOS.RemoteClient.Plugin.Transact.Layouts { }
namespace VideoOS.RemoteClient.Plugin.Transact.UserControls { }
namespace VideoOS.Shared.Ase { }
namespace VideoOS.RemoteClient.Application.Messaging { }
namespace VideoOS.Shared.Util { }
