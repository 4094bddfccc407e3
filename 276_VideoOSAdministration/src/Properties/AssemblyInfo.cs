using System.Runtime.CompilerServices;

// The admin add-in (080) uses the hosting server data set loader, which is internal here.
[assembly: InternalsVisibleTo("VideoOS.Administration.Addin")]
