// Namespaces that files here import but from which they use no type; they stand nowhere else in this
// source (DialogOptions.cs, FailoverGroupInfoTree.cs, TreeNodeInfo.cs, ViewLayoutInfoTree.cs), or stand in
// a library that has no stand-in (Infragistics.Shared: the trees use none of its types), or only
// in the program above this library (VideoOS.Administration.Properties: the admin program's internal
// resources, 025).
// Declared here so that the using directives resolve.
namespace VideoOS.Administration.Class { }
namespace VideoOS.Administration.Client.Controls { }
namespace VideoOS.Administration.Client.Utilities.UI { }
namespace VideoOS.Administration.Management { }
namespace VideoOS.Administration.Messaging { }
namespace VideoOS.Administration.Properties { }
namespace VideoOS.Administration.NetworkSetup { }
namespace VideoOS.Administration.SystemAdmin { }
namespace VideoOS.Common.Communication.CommunicationProvider { }
namespace VideoOS.Common.SharedComponent.Layout { }
namespace VideoOS.Management.Common.Licensing { }
namespace VideoOS.ManagementClient { }
namespace VideoOS.UI.Common.WPF.Controls.Host { }
namespace VideoOS.UI.WinFormsControls { }
namespace Infragistics.Shared { }
