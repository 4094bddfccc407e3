// Namespaces of this assembly that files import (Configuration/ConfigurationManager.cs,
// Communication/IRecorderComm.cs and others) but from which they use no type. Declared here so
// that those using directives resolve.
namespace VideoOS.Common.Integration.DirectoryCache { }
namespace VideoOS.Common.Integration.Lib { }
namespace VideoOS.Common.Integration.Notification { }
namespace VideoOS.Common.Integration.Persistence { }
namespace VideoOS.Common.Integration.Utility { }
namespace VideoOS.Common.Integration.Communication.DTO { }

// Namespaces of other assemblies that files here import (Communication/IServerRecorderConnection.cs,
// Communication/AutomaticScanResultDto.cs,
// Configuration/IPHardwareBlock.cs and three others, Configuration/ViewGroupData.cs,
// Rule/TimeProfile.cs, Definition/Event/BuiltInEventTypes.cs, Rule/RuleProcessor.cs) but from which
// they use no type; none of them stands in the tree.
namespace VideoOS.Common.Client.Server.Config { }
namespace VideoOS.Common.Discovery { }
namespace Calbevia.UtilityLibrary { }
namespace VideoOS.Common.Utilities.Collections { }
namespace VideoOS.Platform.Administration { }
namespace VideoOS.Management.Service { }

// 064's own diagnostics namespace, whose older classes stay out of the build (256's
// VideoOS.Vms.Utilities.Diagnostics are built); SqlLogEntry.cs imports it without using a type.
// The data access namespace that SqlLogEntry.cs also imports stands nowhere; it uses 112's
// VideoOS.Management.Common.DataAccess.
namespace VideoOS.Common.Integration.Diagnostics { }
namespace VideoOS.Database.Common.DataAccess { }
