// Namespaces that SDKInternalCommandService.cs imports but from which it uses no type (they belong to other
// versions of the SDK and the platform). Declared here so that those using directives resolve.
namespace VideoOS.Platform.SDK.Dom { }
namespace VideoOS.Platform.SDK.Proxy.AlarmServer { }
namespace VideoOS.Platform.SDK.Proxy.Commands { }
namespace VideoOS.Platform.SDK.Proxy.ConfigAPI { }
namespace VideoOS.Platform.Util.SecurityServices { }
namespace VideoOS.Platform.Config { }
