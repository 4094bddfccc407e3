using System.Runtime.CompilerServices;

// The tests read match list files with the admin's CSV parser.
[assembly: InternalsVisibleTo("VideoOS.Tests")]

// The desktop client asks the LPR server plug-in for its sites and video sources with the plug-in's own message ids and
// parameter classes (240's LPRManager).
[assembly: InternalsVisibleTo("VideoOS.RemoteClient.Application")]
