// Namespaces that files here import (the action, state, event and credential holder tabs) but
// from which they use no type; they stand nowhere else in this source. Declared here so that those
// using directives resolve.
namespace VideoOS.AccessControl.Plugin.Util { }
namespace VideoOS.AccessControl.Plugin.Properties { }
namespace VideoOS.EventServer.Shared.Util { }
namespace VideoOS.Platform.AccessControl.Internal.Components { }
namespace VideoOS.Platform.AccessControl.Internal.AccessControlEvents { }
namespace VideoOS.Platform.AccessControl.Internal.UI { }
namespace VideoOS.Platform.AccessControl.Internal.EventServer { }
