/*
 * Declares a per-recorder licence record: id, modification time and a settable
 * LicenseUpdateAction.
 */
using System;

namespace VideoOS.Common.Interfaces.Licensing
{
    public interface IRecorderLicenseInfo
    {
        DateTime LastModified { get; }
        Guid Id { get; }
        LicenseUpdateAction UpdateType { get; set; }
    }
}
