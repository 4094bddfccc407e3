// Namespaces that files of this part import but from which they use no type. Declared here so that
// the using directives resolve.
namespace VideoOS.Common.Util { }
namespace VideoOS.EventServer.AccessControl.Common.Data { }
namespace VideoOS.Platform.AccessControl.Internal.Configuration { }
namespace VideoOS.Platform.AccessControl.Plugin.Commands { }
namespace VideoOS.Platform.AccessControl.Internal.RuleProcessing { }
namespace VideoOS.EventServer.Common.Domain.Repository.VideoOS.EventServer.Common.Domain.Repository { }
namespace VideoOS.EventServer.Events.Domain.Context { }
