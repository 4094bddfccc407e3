using System.Runtime.CompilerServices;

// The tests read match list files with the admin's CSV parser.
[assembly: InternalsVisibleTo("VideoOS.Tests")]
