using System.Runtime.CompilerServices;

// The tests check the service sessions' address rules and the image-server connect call.
[assembly: InternalsVisibleTo("VideoOS.Tests")]
