// Namespaces that the plug-in's files import but that no assembly declares (imports of another layout whose types the
// files name under other namespaces). Declared here so that those using directives resolve.
namespace VideoOS.RemoteClient.Application.Common.Events.AcceptDrag { }
namespace ZaldaDex { }
