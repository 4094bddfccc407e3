using System.Collections.Generic;

namespace VideoOS.Common.Interfaces.Licensing
{
    /// <summary>
    /// An interface for support the 30 day allowed change licensing in LSM 2020 R1 and above.
    /// </summary>
    public interface ITemporaryChangesWithoutActivation
    {
        /// <summary>
        /// Gets the current temporary hardware changes without activation.
        /// </summary>
        /// <param name="licenseActivatedDate"></param>
        /// <returns></returns>
        HashSet<string> LoadTemporaryHardwareChangesWithoutActivationIdentifiers(System.DateTime licenseActivatedDate);

        /// <summary>
        /// Gets the current temporary device changes without activation.
        /// </summary>
        /// <param name="licenseActivatedDate"></param>
        /// <returns></returns>
        HashSet<string> LoadTemporaryDeviceChangesWithoutActivationIdentifiers(System.DateTime licenseActivatedDate);
    }
}
