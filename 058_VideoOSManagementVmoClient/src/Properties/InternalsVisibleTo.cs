using System.Runtime.CompilerServices;

// The management server engine (VideoOS.Server) words its VMO errors with the same VMO message
// resources (VmoResources) as the client.
[assembly: InternalsVisibleTo("VideoOS.Server")]
