// Namespaces that files of this part import but from which they use no type (usings of other
// versions of those files). Declared here so that those using directives resolve.
namespace Calbevia.Failover.Security { }
namespace VideoOS.Common.Integration.Utilities { }
namespace VideoOS.Common.Integration.Utilities.Logging { }
namespace VideoOS.Failover.SyndicationService { }
namespace VideoOS.IdentityServer.Common.Client.Authentication { }
namespace VideoOS.Vms.Types { }
