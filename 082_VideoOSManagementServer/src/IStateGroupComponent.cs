using System;
using System.Collections.Generic;
using VideoOS.Management.Common;
using VideoOS.Management.Server.BusinessObjects.EventTypes;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Component used for working with State Groups.
    /// </summary>
    public interface IStateGroupComponent : IDisposable
    {
        /// <summary>
        /// Retrieves a state group by any id.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns>StateGroupInfo.</returns>
        StateGroupInfo QueryStateGroup(Guid id);

        /// <summary>
        /// Queries all state groups found in the site.
        /// </summary>
        /// <returns>IEnumerable of StateGroupInfo.</returns>
        IEnumerable<StateGroupInfo> QueryStateGroups();

        /// <summary>
        /// Creates the state group.
        /// </summary>
        /// <param name="stateGroupInfo">The state group information.</param>
        void CreateStateGroup(StateGroupInfo stateGroupInfo);

        /// <summary>
        /// Updates the state group.
        /// </summary>
        /// <param name="stateGroupInfo">The state group information.</param>
        void UpdateStateGroup(StateGroupInfo stateGroupInfo);

        /// <summary>
        /// Deletes the state group.
        /// </summary>
        /// <param name="id">The group id.</param>
        void DeleteStateGroup(Guid id);
    }
}
