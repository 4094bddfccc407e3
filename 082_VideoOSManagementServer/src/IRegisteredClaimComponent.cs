using System;
using System.Collections.Generic;
using VideoOS.Management.Server.Exceptions;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Component exposing functions for working with <see cref="RegisteredClaimData">registered claims</see>.
    /// </summary>
    internal interface IRegisteredClaimComponent : IDisposable
    {
        //NOTE!  DO NOT CHANGE PARAMETER ORDER!

        /// <summary>
        /// Create registered claim.
        /// </summary>
        /// <param name="loginProviderId">Login provider id.</param>
        /// <param name="name">Claim name.</param>
        /// <param name="displayName">Claim display name.</param>
        /// <param name="caseSensitive">Claim value case sensitive setting.</param>
        /// <exception cref="CreateObjectDRARIVELException">If creation failed.</exception>
        /// <exception cref="InvalidArgumentDRARIVELException">If login provider id, name or display name is null or empty.</exception>
        /// <returns>New data.</returns>
        RegisteredClaimData Create(Guid loginProviderId, String name, String displayName, Boolean caseSensitive);

        /// <summary>
        /// Query registered claim ids for login provider.
        /// </summary>
        /// <param name="loginProviderId">Login provider id.</param>
        /// <exception cref="FetchFailedDRARIVELException">If fetching object specific itemreference fails.</exception>
        /// <exception cref="InvalidArgumentDRARIVELException">If login provider id is null.</exception>
        /// <returns>Authorization server ids.</returns>
        Int32[] QueryIdsByLoginProvider(Guid loginProviderId);

        /// <summary>
        /// Query negistered claim by id.
        /// </summary>
        /// <param name="id">Claim id.</param>
        /// <exception cref="FetchFailedDRARIVELException">If fetching object specific itemreference fails.</exception>
        /// <returns>Data.</returns>
        RegisteredClaimData QueryById(Int32 id);

        /// <summary>
        /// Query negistered claims by ids.
        /// </summary>
        /// <param name="ids">Claim ids.</param>
        /// <exception cref="FetchFailedDRARIVELException">If fetching object specific itemreference fails.</exception>
        /// <exception cref="InvalidArgumentDRARIVELException">If ids is null.</exception>
        /// <returns>Data.</returns>
        RegisteredClaimData[] QueryByIds(IEnumerable<Int32> ids);

        /// <summary>
        /// Get all registered claims.
        /// </summary>
        /// <returns>All register claim configurations.</returns>
        RegisteredClaimData[] QueryAll();

        /// <summary>
        /// Update claim.
        /// </summary>
        /// <param name="id">Claim id.</param>
        /// <param name="name">Claim name.</param>
        /// <param name="displayName">Claim display name.</param>
        /// <exception cref="UpdateObjectDRARIVELException">If update failed.</exception>
        /// <exception cref="InvalidArgumentDRARIVELException">If name or display name are null or empty.</exception>
        void Update(Int32 id, String name, String displayName);

        /// <summary>
        /// Delete claim.
        /// </summary>
        /// <param name="id">Claim id.</param>
        /// <param name="sessionId">Id of transition session.</param>
        /// <exception cref="DeleteObjectDRARIVELException">If deletion failed.</exception>
        void Delete(Int32 id, Guid sessionId);
    }
}
