// A namespace that a file here imports (SDKClientControl.cs) but from which it uses no type; it stands
// nowhere else in this source. Declared here so that the using directive resolves.
namespace VideoOS.Platform.Common.Invoke { }
