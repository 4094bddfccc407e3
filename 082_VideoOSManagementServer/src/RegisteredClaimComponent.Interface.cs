using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    internal interface IRegisteredClaimComponent
    {
        /// <summary>
        /// Create a new registered claim
        /// </summary>
        /// <param name="loginProviderId">Identifies the login provider it is registered to</param>
        /// <param name="name">Claim name</param>
        /// <param name="displayName">Claim display name</param>
        /// <param name="caseSensitive">Should name be handled case sensitive or not</param>
        /// <returns>A new inserted version of the data</returns>
        RegisteredClaimData Create(Guid loginProviderId, string name, string displayName, bool caseSensitive);

        /// <summary>
        /// Get all registered claim ids, for a specific login provider
        /// </summary>
        /// <param name="loginProviderId">The login provider to query for</param>
        /// <returns>A list of ids</returns>
        int[] QueryIdsByLoginProvider(Guid loginProviderId);

        /// <summary>
        /// Get a registered claim by its ID
        /// </summary>
        /// <param name="id">The ID of the registered claim</param>
        /// <returns>The claim, if it exists, else null</returns>
        RegisteredClaimData QueryById(int id);

        /// <summary>
        /// Get multiple registered claims by their IDs
        /// </summary>
        /// <param name="ids">The IDs</param>
        /// <returns>The claims found</returns>
        RegisteredClaimData[] QueryByIds(IEnumerable<int> ids);

        /// <summary>
        /// Get all registered claims
        /// </summary>
        /// <returns>a list of registered claims</returns>
        RegisteredClaimData[] QueryAll();

        /// <summary>
        /// Update a registered claim
        /// </summary>
        /// <param name="id">Id of the registered claim to update</param>
        /// <param name="name">New name</param>
        /// <param name="displayName">New display Name</param>
        void Update(int id, string name, string displayName);

        /// <summary>
        /// Delete a registered claim
        /// </summary>
        /// <param name="id">The ID to delete</param>
        void Delete(int id, Guid sessionId);
    }
}
