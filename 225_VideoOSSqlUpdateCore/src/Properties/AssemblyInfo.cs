using System.Runtime.CompilerServices;

// The tests run the script collector, which is internal.
[assembly: InternalsVisibleTo("VideoOS.Tests")]
