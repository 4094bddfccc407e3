// Namespaces that the plug-in's files import but that no assembly declares (imports of another layout whose types the
// files name under other namespaces). Declared here so that those using directives resolve.
namespace VideoOS.Common.Plugin.Transact { }
namespace VideoOS.Transact.Plugins.IndividualSearch { }
namespace VideoOS.Transact.Shared { }
namespace VideoOS.Transact.UI.TransactSetup { }
namespace VideoOS.RemoteClient.Application.UI.Admin { }
namespace VideoOS.RemoteClient.Application.UI.ViewItem { }
namespace VideoOS.RemoteClient.Application.Data.BaseViewItems { }
