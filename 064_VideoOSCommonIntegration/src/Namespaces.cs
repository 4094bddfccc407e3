// Namespaces of this assembly that files import (Configuration/ConfigurationManager.cs,
// Communication/IRecorderComm.cs and others) but from which they use no type. Declared here so
// that those using directives resolve.
namespace VideoOS.Common.Integration.DirectoryCache { }
namespace VideoOS.Common.Integration.Lib { }
namespace VideoOS.Common.Integration.Notification { }
namespace VideoOS.Common.Integration.Persistence { }
