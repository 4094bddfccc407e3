using System.Runtime.CompilerServices;

// The tests check the login settings that the session builds for the SDK.
[assembly: InternalsVisibleTo("VideoOS.Tests")]
