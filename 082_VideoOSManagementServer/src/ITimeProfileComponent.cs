using System;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Handles time profile data.
    /// </summary>
    public interface ITimeProfileComponent : IDisposable
    {
        /// <summary>
        /// Create a new time profile.
        /// </summary>
        /// <param name="timeProfile">The time profile data.</param>
        void CreateTimeProfile(TimeProfile timeProfile);

        /// <summary>
        /// Queries the ids of all the server's time profiles.
        /// </summary>
        /// <returns>The ids of all the server's time profiles.</returns>
        string[] QueryTimeProfileIds();

        /// <summary>
        /// Queries the ids of all the server's time profiles of the given type.
        /// </summary>
        /// <returns>The ids of all the server's time profiles.</returns>
        string[] QueryTimeProfileIds(TimeProfileType type);

        /// <summary>
        /// Queries information about a time profile.
        /// </summary>
        /// <param name="timeProfileId">The id of the time profile.</param>
        /// <returns>The time profile data.</returns>
        TimeProfile QueryTimeProfile(string timeProfileId);

        /// <summary>
        /// Queries information about a number of time profiles. 
        /// </summary>
        /// <returns>The queried time profiles.</returns>
        TimeProfile[] QueryTimeProfiles();

        /// <summary>
        /// Queries information about a number of time profiles. 
        /// </summary>
        /// <param name="timeProfileIds">Ids of the time profiles to query.</param>
        /// <returns>The queried time profiles.</returns>
        TimeProfile[] QueryTimeProfilesByIds(string[] timeProfileIds);

        /// <summary>
        /// Updates the time profile.
        /// </summary>
        /// <param name="timeProfile">The time profile data.</param>
        /// <param name="sessionId">SessionId of the query.</param>
        void UpdateTimeProfile(TimeProfile timeProfile, Guid sessionId);

        /// <summary>
        /// Removes the time profile.
        /// </summary>
        /// <param name="timeProfileId">Time profile id.</param>
        void DeleteTimeProfile(string timeProfileId);
    }
}
