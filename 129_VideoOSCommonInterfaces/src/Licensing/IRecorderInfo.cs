using System;
using System.Collections.Generic;

namespace VideoOS.Common.Interfaces.Licensing
{
    /// <summary>
    /// The recorder info object describes tha basic info about a recording server object
    /// Currently Id is the only identifying property
    /// </summary>
    public interface IRecorderInfo
    {
        Guid Id { get; }
        bool Enabled { get; }
        string DevicePackInfo { get; }
        void AddHardware(IHardwareInfo hardwareInfo);

        void ClearExistingLicenseInformation();
        /// <summary>
        /// An IReadOnlyList, so entries go in through AddHardware rather than the list.
        /// </summary>
        IReadOnlyList<IHardwareInfo> Hardware { get; }
    }
}
