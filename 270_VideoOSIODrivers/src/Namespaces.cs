// A namespace that InteropMediaDeviceDriverBase.cs imports but from which it uses no type.
// Declared here so that the using directive resolves.
namespace VideoOS.Common.Integration.Primitives { }
