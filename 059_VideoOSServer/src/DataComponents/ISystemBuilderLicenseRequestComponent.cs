using System;

namespace VideoOS.Server.DataComponents
{
    /// <summary>
    /// Data access component to get the system builder license request.
    /// </summary>
    internal interface ISystemBuilderLicenseRequestComponent : IDisposable
    {
        #region Methods

        /// <summary>
        /// Gets the system builder license request.
        /// </summary>
        /// <returns>The system builder license request.</returns>
        SystemBuilderLicenseRequest GetSystemBuilderLicenseRequest();

        #endregion
    }
}
