using System.Runtime.CompilerServices;

// The tests drive the server's rules (driver settings keys, device permission keys, the data collector resolve, the
// retention time forecast).
[assembly: InternalsVisibleTo("VideoOS.Tests")]
