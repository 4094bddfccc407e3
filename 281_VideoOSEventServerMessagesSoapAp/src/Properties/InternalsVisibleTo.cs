using System.Runtime.CompilerServices;

// The tests call the communication service as its web service host serves it.
[assembly: InternalsVisibleTo("VideoOS.Tests")]
