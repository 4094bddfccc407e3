// Namespaces that the plug-in's files import but that no assembly declares (imports of another layout of the WPF
// common UI whose types the files name under 194's namespaces). Declared here so that those using directives resolve.
namespace VideoOS.RemoteClient.UI.Common.WPF.Utils.StatusMessage { }
namespace VideoOS.RemoteClient.UI.Common.WPF.Workroom { }
namespace VideoOS.RemoteClient.UI.Common.WPF.Workroom.Dependencies { }
namespace VideoOS.RemoteClient.UI.Common.WPF.VideoPlayer { }
namespace VideoOS.RemoteClient.UI.Common.WPF.Controls.SearchFilterControls { }
