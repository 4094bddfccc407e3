// Namespaces that files of this assembly import (Authentication.cs, Preset.cs,
// Definition/hardware_definition_device.cs) but from which they use no type; the types that
// belong there stand in other assemblies. Declared here so that those using directives resolve.
namespace VideoOS.Common.Util { }
namespace VideoOS.Common.Service.Implementation { }
namespace VideoOS.Common.Definition.Schema.Driver { }
