using System.Runtime.CompilerServices;

// The tests read the management server's configuration as the configuration loader hands it on.
[assembly: InternalsVisibleTo("VideoOS.Tests")]
