/*
 * Declares a per-device licence record with modification time, identifiers, a long licence value,
 * an expiry and a settable LicenseUpdateAction.
 */
using System;

namespace VideoOS.Common.Interfaces.Licensing
{
    public interface IDeviceLicenseInfo
    {
        DateTime LastModified { get; }
        Guid Id { get; }
        string UniqueIdentifier { get; }
        long License { get; }
        DateTime Expires { get; }
        LicenseUpdateAction UpdateType { get; set; }
        bool UpdateExpireDate(DateTime expireDate);
    }
}
