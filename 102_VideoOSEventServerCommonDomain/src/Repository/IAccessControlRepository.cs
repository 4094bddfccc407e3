#region

using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using VideoOS.Platform;

#endregion

namespace VideoOS.EventServer.Common.Domain.Repository
{
    /// <summary>
    /// All lookups are asynchronous and return Tasks.
    /// </summary>
    public interface IAccessControlRepository
    {
        /// <summary>
        /// Gets the access control point units.
        /// </summary>
        /// <param name="accessControlIntegrationDrarivelItemId">The system owning the access control point</param>
        /// <returns>The corresponding point units.</returns>
        Task<IEnumerable<Guid>> GetAccessControlPointUnitsAsync(Guid accessControlIntegrationDrarivelItemId);

        /// <summary>
        /// Gets the access control element ID async.
        /// </summary>
        /// <param name="accesControlSystemId">The acces control system id.</param>
        /// <param name="accessControlElementSourceId">The access control element source id.</param>
        /// <returns>The element id.</returns>
        Task<Guid> GetAccessControlElementIdAsync(Guid accesControlSystemId, Guid accessControlElementSourceId);

        /// <summary>
        /// Overload without the system id; it resolves from the source id alone, so that id has to
        /// identify the element by itself.
        /// </summary>
        Task<Guid> GetAccessControlElementIdAsync(Guid accessControlElementSourceId);

        /// <summary>
        /// Gets the access control event types.
        /// </summary>
        /// <returns>A list of event types.</returns>
        Task<AccessControlEventTypeDto[]> GetAccessControlEventTypesAsync();

        /// <summary>
        /// Gets the server id for an access control system. If the access control system is installed in child system then this method will find the correct system for you.
        /// </summary>
        /// <param name="accessControlSystemId">The access control system.</param>
        /// <returns>The corresponding server ID.</returns>
        Task<ServerId> GetAccessControlSystemServerIdAsync(Guid accessControlSystemId);
    }
}
