using System.Runtime.CompilerServices;

// The tests drive the failover status (FailoverStatusProvider, FailoverRestApi) and its configuration.
[assembly: InternalsVisibleTo("VideoOS.Tests")]
