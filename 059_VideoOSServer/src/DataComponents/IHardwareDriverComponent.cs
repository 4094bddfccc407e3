using System;

namespace VideoOS.Server.DataComponents
{
    /// <summary>
    /// Hardware driver data access component.
    /// </summary>
    internal interface IHardwareDriverComponent : IDisposable
    {
        #region Methods

        /// <summary>
        /// Queries the active DRARIVEL drivers.
        /// </summary>
        /// <returns>Array of <see cref="HardwareDriverInfo"/> items.</returns>
        HardwareDriverInfo[] QueryActiveDRARIVELDrivers();

        #endregion
    }
}
