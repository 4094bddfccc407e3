// Namespaces of this assembly that files import (KnownStatusEvents.cs, DataConvert.cs) but from which they use no
// type. Declared here so that those using directives resolve.
namespace VideoOS.Platform.SDK.Events { }
namespace VideoOS.Platform.SDK.EventsGen { }
namespace VideoOS.Platform.SDK.Proxy.EventServer.EventStatusSubscriptionWsSoap { }
namespace VideoOS.Platform.SDK.Utilities { }
namespace VideoOS.Platform.SDK.Proxy.Evidence { }
namespace VideoOS.Platform.Server { }
namespace VideoOS.IdentityServer.Common.Abstractions { }
