// Namespaces that files of this part import but from which they use no type. Declared here so that
// the using directives resolve.
namespace VideoOS.EventServer.Events.Domain.Plugin { }
namespace VideoOS.Platform.AccessControl.Internal.Data.Customize { }
