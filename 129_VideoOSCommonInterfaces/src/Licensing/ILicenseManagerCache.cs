using System;

namespace VideoOS.Common.Interfaces.Licensing
{
    /// <summary>
    /// Used for caching licenses used doing merge snapshot and determining changed devices
    /// </summary>
    public interface ILicenseManagerCache
    {
        bool IsRunning { get; }
        void ClearAllCaches();

        void AddLicenseSnapshot(ILicenseSnapshot licenseSnapshot);
        /// <summary>
        /// Snapshot add and retrieve take no key, unlike recorder licenses, which are keyed by
        /// recorder Guid.
        /// </summary>
        ILicenseSnapshot RetrieveLicenseSnapshot();

        void AddRecordingServerLicense(Guid recordingServerId, byte[] license);
        bool RetrieveRecordingServerLicense(Guid recordingServerId, out byte[] license);
    }
}
