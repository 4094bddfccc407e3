using System;

namespace VideoOS.Server.DataComponents
{
    /// <summary>
    /// Drarivel license request data access component.
    /// </summary>
    internal interface IMIPLicenseRequestComponent : IDisposable
    {
        #region Methods

        /// <summary>
        /// Queries the DRARIVEL license request.
        /// </summary>
        /// <returns>The license requested.</returns>
        string QueryDRARIVELLicenseRequest();

        #endregion
    }
}
