// Namespaces that InteropOutputDeviceDriver.cs and InteropMediaDeviceDriverBase.cs import but from
// which they use no type. Declared here so that those using directives resolve.
namespace VideoOS.Recorder { }
namespace VideoOS.Common.Integration.Primitives { }
