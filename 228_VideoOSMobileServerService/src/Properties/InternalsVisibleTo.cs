using System.Runtime.CompilerServices;

// The tests start the server's work (MainThread) and drive its communication channel and QoS methods.
[assembly: InternalsVisibleTo("VideoOS.Tests")]
