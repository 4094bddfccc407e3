// Namespaces that files here import (IncidentManagerPluginDefinition.cs, Admin/IncidentManagerPluginUserControl.cs,
// Client/IncidentManagerPluginSidePanelWpfUserControl.xaml.cs) but from which they use no type; no type of the
// tree stands under them. Declared here so that those using directives resolve.
namespace VideoOS.IM.Plugin.View.ViewModels.DynamicalData { }
namespace VideoOS.IM.Common.Dto.DtoModels.Implementations.IncidentExtendedInfoConfiguration { }
namespace VideoOS.IM.Common.Dto.DtoModels.Implementations.UserAccessManagement { }
namespace VideoOS.IM.Common.Dto.DtoResponseObjectModels.UserAccessManagement { }
namespace VideoOS.Platform.SmartMap { }
namespace VideoOS.Platform.UserDefinedEvents { }
