using VideoOS.Management.Server;
using System;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Interface solely to retrieve and modify information related to <see cref="PatrollingProfile">patrolling profiles</see>, like name, id, description and tour definition.
    /// </summary>
    public interface IPatrollingProfileComponent : IDisposable
    {
        /// <summary>
        /// Return a set of <see cref="PatrollingProfile">patrolling profiles</see>.
        /// </summary>
        /// <param name="patrollingProfileIds"> Patrolling profile ids for which the information should be retrived.</param>
        /// <returns> Patrolling profiles found by id.</returns>
        PatrollingProfile[] QueryPatrollingProfiles(string[] patrollingProfileIds);

        /// <summary>
        /// Looks up profiles by the camera they belong to, not by profile id; the string overload
        /// above takes profile ids as an array, so the parameter type decides which lookup runs.
        /// </summary>
        PatrollingProfile[] QueryPatrollingProfiles(string cameraDeviceId);
        
        /// <summary>
        /// Return a <see cref="PatrollingProfile">patrolling profile</see>.
        /// </summary>
        /// <param name="patrollingProfileId"> Patrolling profile id for which the information should be retrived.</param>
        /// <returns> Patrolling profile found by id.</returns>
        PatrollingProfile QueryPatrollingProfileById(string patrollingProfileId);

        /// <summary>
        /// Create a <see cref="PatrollingProfile">patrolling profile</see>.
        /// </summary>
        /// <param name="cameraDeviceId">Id of the camera to whose list of patrolling profiles the new one should be added</param>
        /// <param name="newPatrollingProfile">Contains the definition of the patrolling profile to be created</param>
        /// <param name="sessionId">The sessionId from a previous call to <see cref="PTZSessionComponent.PTZStartSession(string,string,int)"/> </param>
        void CreatePatrollingProfile(string cameraDeviceId, PatrollingProfile newPatrollingProfile, Guid sessionId);

        /// <summary>
        /// Update the information of a from a patrolling profile.
        /// </summary>
        /// <param name="patrollingProfileId">The patrolling profile is already defined in the system and should be updated.</param>
        /// <param name="name">New name for the patrolling profile.</param>
        /// <param name="description">New description for the patrolling profile.</param>
        /// <param name="definitionXml">Tour definition containing the current content of the patrolling profile.</param>
        /// <param name="sessionId">The sessionId from a previous call to <see cref="PTZSessionComponent.PTZStartSession(string,string,int)"/></param>
        void UpdatePatrollingProfile(string patrollingProfileId, string name, string description, string definitionXml, Guid sessionId);

        /// <summary>
        /// Delete a <see cref="PatrollingProfile">patrolling profile</see>.
        /// </summary>
        /// <param name="patrollingProfileId">The patrolling profile to be deleted.</param>
        /// <param name="name">Name of the patrolling profile to be deleted. (Used for logging only)</param>
        /// <param name="sessionId">The sessionId from a previous call to <see cref="PTZSessionComponent.PTZStartSession(string,string,int)"/></param>
        void DeletePatrollingProfile(string patrollingProfileId, string name, Guid sessionId);
    }
}
