using System.Runtime.CompilerServices;

// The executer's SDK seam (ISDKWrapper, the internal constructor) is there for its tests.
[assembly: InternalsVisibleTo("VideoOS.Tests.Net")]
