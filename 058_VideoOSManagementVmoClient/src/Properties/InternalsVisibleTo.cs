using System.Runtime.CompilerServices;

// The management server engine (VideoOS.Server) words its VMO errors with the same VMO message
// resources (VmoResources) as the client.
[assembly: InternalsVisibleTo("VideoOS.Server")]

// The event server's common cache (VideoOS.EventServer.Common.Cache) orders the management
// server's addresses into a collection of its own (ReadOnlyAddressCollection.Add).
[assembly: InternalsVisibleTo("VideoOS.EventServer.Common.Cache")]

// The event server (VideoOS.Event.Server) reaches the management server service through the VMO
// client's ManagementServerProxy (VmoClientWrapper.WithManagementServerProxy).
[assembly: InternalsVisibleTo("VideoOS.Event.Server")]

// VideoOS.Management.Server (082): its Properties.VmoResources derives from this VmoResources (the same VMO messages).
[assembly: InternalsVisibleTo("VideoOS.Management.Server")]

// The administration add-in (080) words VMO errors with VmoResources, builds and sets motion
// exclude-region grids (Grid(string, GridSizeType), Initialize) and compares drivers by HardwareDriver.Id.
[assembly: InternalsVisibleTo("VideoOS.Administration.Addin")]

// The administration WPF controls (128) read and write a role's overall security through the
// security service's permission calls (SecurityCache: QueryPermissions, AddRemovePermissions).
[assembly: InternalsVisibleTo("VideoOS.Administration.WpfControls")]
