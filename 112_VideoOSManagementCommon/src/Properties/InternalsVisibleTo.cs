using System.Runtime.CompilerServices;

// VideoOS.Management.Client reads the storage information contracts (StorageInformationInfo,
// StorageDiskUsageInfo), whose members are internal; VideoOS.Management.VmoClient also uses the
// patrolling schema classes and NestedPropertyHelper.
[assembly: InternalsVisibleTo("VideoOS.Management.Client")]
[assembly: InternalsVisibleTo("VideoOS.Management.VmoClient")]
