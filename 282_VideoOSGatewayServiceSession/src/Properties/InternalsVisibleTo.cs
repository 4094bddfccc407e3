using System.Runtime.CompilerServices;

// The session handler's environment seam (the internal constructor with an IMultiUserEnvironmentWrapper) is there
// for its tests.
[assembly: InternalsVisibleTo("VideoOS.Tests.Net")]
