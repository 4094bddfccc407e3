using System.Runtime.CompilerServices;

// The tests drive the configuration manager's indication handlers directly.
[assembly: InternalsVisibleTo("VideoOS.Tests")]
