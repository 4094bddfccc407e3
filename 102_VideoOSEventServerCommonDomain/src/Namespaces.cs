// A namespace that TimeProfiles/ITimeProfileManager.cs imports but from which it uses no type.
// Declared here so that the using directive resolves.
namespace VideoOS.Platform.SystemDefinitions { }
