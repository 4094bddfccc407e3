using System;

namespace VideoOS.Server.CommandHandler
{
    /// <summary>
    /// Cache of VMO data.
    /// </summary>
    internal interface IVmoCache
    {
        /// <summary>
        /// Gets the name of the time profile.
        /// </summary>
        /// <param name="profileId">The time profile id.</param>
        /// <returns>The time profile name.</returns>
        string GetTimeProfileName(Guid profileId);
    }
}
