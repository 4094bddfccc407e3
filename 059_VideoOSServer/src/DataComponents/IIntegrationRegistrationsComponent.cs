using System;
using System.Collections.Generic;

namespace VideoOS.Server.DataComponents
{
    /// <summary>
    /// Integration registrations data access component.
    /// </summary>
    internal interface IIntegrationRegistrationsComponent : IDisposable
    {
        #region Methods

        /// <summary>
        /// Queries the integration registrations.
        /// </summary>
        /// <returns>Array of <see cref="IntegrationRegistrationRow"/> items.</returns>
        List<IntegrationRegistrationRow> QueryIntegrationRegistrations();

        /// <summary>
        /// Deletes the integration registrations older than.
        /// </summary>
        /// <param name="days">The days.</param>
        void DeleteIntegrationRegistrationsOlderThan(int days);

        #endregion
    }
}
