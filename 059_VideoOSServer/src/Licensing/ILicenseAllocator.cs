/*
 * Declares how licenses are allocated to a recorder's hardware from a license snapshot, and how
 * the count of changes made without activation is reset to a given number.
 */
using VideoOS.Common.Integration.InstructionFile;
using VideoOS.Common.Integration.IntegrationConstants.Licensing;
using VideoOS.Common.Interfaces.Licensing;

namespace VideoOS.Server.Licensing
{
    /// <summary>
    /// Interface for the license allocator class.
    /// </summary>
    internal interface ILicenseAllocator
    {
        void AllocateLicenses(IHardwareInfo hardwareInfo, RecorderLicense recorderLicense, ILicenseSnapshot licenseSnapshot, bool acquireNewLicenses,
                                     bool ignoreAlreadyLicensed);
        void ResetChangesWithoutActivation(int changesWithoutActivation);
    }
}
