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
