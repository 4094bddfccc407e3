using System;
using System.Collections.Generic;
using VideoOS.Management.Server.Exceptions;

namespace VideoOS.Management.Server
{
    //NOTE!  DO NOT CHANGE PARAMETER ORDER!  ORDER OF PARAMETERS AND TYPE MATTERS!

    /// <summary>
    /// Component exposing functions for working with <see cref="RestrictedMediaPlaybackData">restricted media playback</see> and <see cref="RestrictedMediaLiveData">restricted media live</see> accesses.
    /// </summary>
    internal interface IRestrictedMediaComponent : IDisposable
    {
        /// <summary>
        /// Create playback data based on provided Ids
        /// </summary>
        /// <param name="id">Identity to be used for data, if empty, a new one will be created.</param>
        /// <param name="deviceIds">Playback.</param>
        /// <param name="header">Playback operation header.</param>
        /// <param name="description">Playback operation description.</param>
        /// <param name="userName">User name performing playback operation.</param>
        /// <param name="startTime">Start time of playback operation.</param>
        /// <param name="endTime">End time of playback operation.</param>
        /// <param name="lastModified">Time of last modification to time interval.</param>
        /// <param name="sessionId">Id of transition session.</param>
        /// <exception cref="InvalidArgumentDRARIVELException">If any of the arguments are invalid.</exception>
        /// <exception cref="CreateObjectDRARIVELException">If creation of meta-data in database fails.</exception>
        /// <returns>Identities of the newly created non-deletable objects.</returns>
        Guid[] CreatePlayback(Guid id, string[] deviceIds, string header, string description, string userName, DateTime startTime, DateTime endTime, DateTime lastModified, Guid sessionId);

        /// <summary>
        /// Update playback data for affected devices.
        /// </summary>
        /// <param name="Id">Identity of playback data.</param>
        /// <param name="deviceIds">Playback.</param>
        /// <param name="header">Playback operation header.</param>
        /// <param name="description">Playback operation description.</param>
        /// <param name="startTime">Start time of playback operation.</param>
        /// <param name="endTime">End time of playback operation.</param>
        /// <param name="lastModified">Time of last modification to time interval.</param>
        /// <param name="sessionId">Id of transition session.</param>
        /// <exception cref="InvalidArgumentDRARIVELException">If <i>id</i> is not an existing playback instance.</exception>
        /// <exception cref="UpdateObjectDRARIVELException">If update to database fails.</exception>
        /// <returns>Identities of the newly updated non-deletable objects.</returns>
        Guid[] UpdatePlayback(Guid Id, string[] deviceIds, string header, string description, DateTime startTime, DateTime endTime, DateTime lastModified, Guid sessionId);

        /// <summary>
        /// Delete playback image for affected devices.  Image will be available in case of admin overridden evidence.
        /// </summary>
        /// <param name="Id">Identity of playback data.</param>
        /// <param name="sessionId">Id of transition session.</param>
        /// <exception cref="InvalidArgumentDRARIVELException">If <i>id</i> is not an existing playback instance.</exception>
        /// <exception cref="DeleteObjectDRARIVELException">If deletion from database fails.</exception>
        /// <returns>Identities of the newly updated non-deletable objects.</returns>
        Guid[] DeletePlayback(Guid Id, Guid sessionId);

        /// <summary>
        /// Query playback information based on identity
        /// </summary>
        /// <param name="id">id of playback operation information to fetch</param>
        /// <exception cref="InvalidArgumentDRARIVELException">If <i>id</i> is not an existing playback instance.</exception>
        /// <exception cref="FetchFailedDRARIVELException">If update to database fails.</exception>
        /// <returns>Requested playback operation instance.</returns>
        RestrictedMediaDataContract QueryPlayback(Guid id);

        /// <summary>
        /// Query all playback operations currently available.
        /// </summary>
        /// <exception cref="FetchFailedDRARIVELException">If update to database fails.</exception>
        RestrictedMediaDataContract[] QueryAllPlayback();

        /// <summary>
        /// Create live data based on provided Ids
        /// </summary>
        /// <param name="deviceIds">Identity of live widget in operation.</param>
        /// <param name="userName">User name performing live operation.</param>
        /// <param name="startTime">Start time of live operation.  A null value indicates undefined time.</param>
        /// <param name="lastModified">Time of entering live mode.</param>
        /// <param name="sessionId">Id of transition session.</param>
        /// <exception cref="InvalidArgumentDRARIVELException">If any of the arguments are invalid.</exception>
        /// <exception cref="CreateObjectDRARIVELException">If creation of meta-data in database fails.</exception>
        /// <returns>Identities of the newly created non-deletable objects.</returns>
        Guid[] EnterLive(string[] deviceIds, string userName, DateTime startTime, DateTime lastModified, Guid sessionId);

        /// <summary>
        /// Updates live operation information and converts it to playback information and deletes live mode information.
        /// </summary>
        /// <param name="id">Identity of playback data.</param>
        /// <param name="deviceIds">Identity of live widget in operation.</param>
        /// <param name="header">Playback operation header.</param>
        /// <param name="description">Playback operation description.</param>
        /// <param name="userName">User name performing playback operation.</param>
        /// <param name="startTime">Start time of playback operation.</param>
        /// <param name="endTime">End time of playback operation.</param>
        /// <param name="lastModified">Time of last modification to time interval.</param>
        /// <param name="sessionId">Id of transition session.</param>
        /// <exception cref="InvalidArgumentDRARIVELException">If <i>id</i> is not an existing playback instance.</exception>
        /// <exception cref="UpdateObjectDRARIVELException">If update to database fails.</exception>
        Guid[] ExitLive(Guid id, string[] deviceIds, string header, string description, string userName, DateTime startTime, DateTime endTime, DateTime lastModified, Guid sessionId);
        
        /// <summary>
        /// Update live data for affected devices.
        /// </summary>
        /// <param name="deviceIds">Live.</param>
        /// <param name="startTime">Activation start time.</param>
        /// <param name="lastModified">Time of last modification to time interval.</param>
        /// <param name="sessionId">Id of transition session.</param>
        /// <exception cref="InvalidArgumentDRARIVELException">If <i>id</i> is not an existing playback instance.</exception>
        /// <exception cref="UpdateObjectDRARIVELException">If update to database fails.</exception>
        /// <returns>Identities of the newly updated non-deletable objects.</returns>
        Guid[] UpdateLive(string[] deviceIds, DateTime startTime, DateTime lastModified, Guid sessionId);

        /// <summary>
        /// Delete live image for affected devices.  Image will be available in case of admin overridden evidence.
        /// </summary>
        /// <param name="deviceIds">Identity of live associated with live data.</param>
        /// <param name="sessionId">Id of transition session.</param>
        /// <exception cref="InvalidArgumentDRARIVELException">If <i>id</i> is not an existing live instance.</exception>
        /// <exception cref="DeleteObjectDRARIVELException">If deletion from database fails.</exception>
        /// <returns>Identities of the newly updated non-deletable objects.</returns>
        Guid[] DeleteLive(string[] deviceIds, Guid sessionId);

        /// <summary>
        /// Query live instances based on identity
        /// </summary>
        /// <param name="deviceIds">Identity of live associated with live instance.</param>
        /// <exception cref="FetchFailedDRARIVELException">If update to database fails.</exception>
        RestrictedMediaLiveDataContract[] QueryLiveByIds(IEnumerable<string> deviceIds);

        /// <summary>
        /// Query all live instances currently available.
        /// </summary>
        /// <exception cref="FetchFailedDRARIVELException">If update to database fails.</exception>
        RestrictedMediaLiveDataContract[] QueryAllLive();
    }
}
