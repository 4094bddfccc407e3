using System.Runtime.CompilerServices;

// VideoOS.Management.Client reads the storage information contracts (StorageInformationInfo,
// StorageDiskUsageInfo), whose members are internal; VideoOS.Management.VmoClient also uses the
// patrolling schema classes and NestedPropertyHelper.
[assembly: InternalsVisibleTo("VideoOS.Management.Client")]
[assembly: InternalsVisibleTo("VideoOS.Management.VmoClient")]
// VideoOS.Server (the management server) writes and reads its archive task status details through
// XmlSerializationHelper.
[assembly: InternalsVisibleTo("VideoOS.Server")]
// VideoOS.Management.Server (the management web application) reads the patrolling schema classes and
// the event generator types.
[assembly: InternalsVisibleTo("VideoOS.Management.Server")]
[assembly: InternalsVisibleTo("VideoOS.Administration.Controls")]
// VideoOS.Administration.Addin (the admin client's screens) reads a device type's built-in name (DeviceTypes.ToBuiltInDeviceType) when
// it moves hardware.
[assembly: InternalsVisibleTo("VideoOS.Administration.Addin")]
