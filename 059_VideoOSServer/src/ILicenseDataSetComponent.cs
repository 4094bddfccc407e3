/*
 * Declares how license snapshots are loaded and saved, with a ReaderWriterLockSlim exposed for the
 * license cache.
 */
using System.Threading;

using VideoOS.Common.Interfaces.Licensing;

namespace VideoOS.Server
{
    interface ILicenseDataSetComponent
    {
        ReaderWriterLockSlim LicenseCacheLock { get; }

        void WriteLicenseDataSetChangesToDatabase(ILicenseSnapshot licenseSnapshot);
        ILicenseSnapshot LoadLicenseDataSetByEnabled(bool enabled);
        /// <summary>
        /// The out flag reports whether the snapshot came from the cache.
        /// </summary>
        ILicenseSnapshot LoadLicenseDataSet(out bool isObtainedFromCache);
    }
}
