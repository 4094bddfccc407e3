// Namespaces that the plug-in's files import but that no assembly declares (imports of another layout of the WPF
// common UI whose types the files name under 194's namespaces). Declared here so that those using directives resolve.
namespace VideoOS.RemoteClient.UI.Common.WPF.Utils.StatusMessage { }
namespace VideoOS.RemoteClient.UI.Common.WPF.Workroom { }
namespace VideoOS.RemoteClient.UI.Common.WPF.Workroom.Dependencies { }
namespace VideoOS.RemoteClient.UI.Common.WPF.VideoPlayer { }
namespace VideoOS.RemoteClient.UI.Common.WPF.Controls.SearchFilterControls { }
// Imports of another layout of the client, the platform and the utilities (their types are named under other namespaces).
namespace VideoOS.RemoteClient.SharedComponent { }
namespace VideoOS.RemoteClient.Utilities { }
namespace VideoOS.RemoteClient.DrarivelComponents.Report { }
namespace VideoOS.RemoteClient.DrarivelComponents.Report.UI { }
namespace VideoOS.RemoteClient.Application.Serialization { }
namespace VideoOS.RemoteClient.Application.DRARIVEL.Feature { }
namespace VideoOS.RemoteClient.Application.DRARIVEL.Insights.UI.Criteria.ViewModels { }
namespace VideoOS.Platform.Evidence { }
namespace VideoOS.Platform.SearchFilters { }
namespace VideoOS.Utilities.EvaluationResults { }
namespace VideoOS.Utilities.Utilities { }
namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Utilities { }
namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Utility { }
namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Core { }
namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.BindingObjects { }
namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.DRARIVELPlugin.Extensions { }
namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Utility.Log { }
