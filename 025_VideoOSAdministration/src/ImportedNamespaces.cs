// Namespaces that FormMain.SiteHierarchy.cs imports but from which it uses no type; they stand nowhere in this
// source (other versions of the client kept its subjects, site details panels and management
// objects there). Declared here so that the using directives resolve.
namespace VideoOS.Administration.Class { }
namespace VideoOS.Administration.Controls.SiteDetailsPanel { }
namespace VideoOS.Administration.Dialogs.SiteDetailsPanel { }
namespace VideoOS.Administration.Interfaces { }
namespace VideoOS.Administration.Subjects { }
namespace VideoOS.Administration.Subjects.AnalyticsEvents { }
namespace VideoOS.Administration.Subjects.Bookmarks { }
namespace VideoOS.Administration.Subjects.Centrals { }
namespace VideoOS.Administration.Subjects.Cameras { }
namespace VideoOS.Administration.Subjects.DataProtection { }
namespace VideoOS.Administration.Subjects.EdgeStorage { }
namespace VideoOS.Administration.Subjects.EventService { }
namespace VideoOS.Administration.Subjects.LogsReport { }
namespace VideoOS.Administration.Subjects.Microphones { }
namespace VideoOS.Administration.Subjects.MobileEvents { }
namespace VideoOS.Administration.Subjects.Speakers { }
namespace VideoOS.Management.VmoClient.Vmo.AccessControl { }
namespace VideoOS.Management.VmoClient.Vmo.AnalyticsEvents { }
namespace VideoOS.Management.VmoClient.Vmo.Bookmarks { }
namespace VideoOS.Management.VmoClient.Vmo.Cameras { }
namespace VideoOS.Management.VmoClient.Vmo.Centrals { }
namespace VideoOS.Management.VmoClient.Vmo.Dialogs { }
namespace VideoOS.Management.VmoClient.Vmo.DataProtection { }
namespace VideoOS.Management.VmoClient.Vmo.EventService { }
namespace VideoOS.Management.VmoClient.Vmo.IT { }
namespace VideoOS.Management.VmoClient.Vmo.Hardware { }
namespace VideoOS.Management.VmoClient.Vmo.LogsReport { }
namespace VideoOS.Management.VmoClient.Vmo.Microphones { }
namespace VideoOS.Management.VmoClient.Vmo.Rules { }
namespace VideoOS.Management.VmoClient.Vmo.Security { }
namespace VideoOS.Management.VmoClient.Vmo.Speakers { }
namespace VideoOS.Management.VmoClient.Vmo.Views { }
namespace VideoOS.Management.VmoClient.Vmo.MobileEvents { }
namespace VideoOS.Management.VmoClient.Vmo.EdgeStorage { }
namespace VideoOS.Management.VmoClient.Vmo.EdgeDevice { }
