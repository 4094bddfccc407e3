using System;
using System.Collections.Generic;
using VideoOS.EventServer.Communication.Data;
using VideoOS.Event.Server.Communication.Data;

namespace VideoOS.Event.Server.Communication
{
    /// <summary>
    /// Interface for Recording server ImageServerSession
    /// </summary>
    public interface IImageServerClient
    {
        /// <summary>
        /// Get the guid identifying the Image Server.
        /// </summary>
        Guid ServerGuid { get; }
        /// <summary>
        /// Server type for the connected server. Valid types are Recording Server and Failover server.
        /// </summary>
        ConfigHost.ServerType ServerType { get; }
        /// <summary>
        /// the Event_trigger.
        /// Event_Trigger is uses when an event in the recording server tirgger or reset an event. Controlling the event server counterpart.
        /// </summary>
        /// <remarks>
        /// The server will perform a rule and alarm synchronization similar to that of the recording server.
        /// </remarks>
        /// <param name="eventId">Id of the event to activate</param>
        /// <param name="deviceId"> Id of the recording device triggering the event.</param>
        void ActivateEvent(Guid eventId, Guid deviceId);
        /// <summary>
        /// the Event_trigger.
        /// Event_Trigger is uses when an event in the recording server tirgger or reset an event. Controlling the event server counterpart.
        /// </summary>
        /// <remarks>
        /// The server will perform a rule and alarm synchronization similar to that of the recording server.
        /// </remarks>
        /// <param name="eventId">Id of the event to activate</param>
        /// <param name="deviceIds">List with Ids of the recording devices triggering the event.</param>
        void ActivateEvent(Guid eventId, List<Guid> deviceIds);
        /// <summary>
        /// Activates auxiliary commands on the camera.
        /// </summary>
        /// <param name="cameraId">Camera Id.</param>
        /// <param name="aux">Aux command</param>
        /// <param name="state">On or Off state</param>
        void ActivatePTZauxEvent(Guid cameraId, int aux, OnOffState state);
        /// <summary>
        /// Activates a preset on the camera.
        /// </summary>
        /// <param name="cameraId">Camera Id</param>
        /// <param name="preset">A preset for the device</param>
        void ActivatePTZEvent(Guid cameraId, string preset);
        /// <summary>
        /// Starts recording on the specified device - currently only supports Cameras or AudioDevices.
        /// Recording will last as long as the value specified in the duration (TimeSpan) or until recording is stopped with the stop command 
        /// in the Recording Server API.
        /// </summary>
        /// <param name="cameraId">Camera Id</param>
        /// <param name="duration">Timespan - time in the future the record command should wait before stopping</param>
        /// <returns>Had to return dirty bit since rules are not supported</returns>
        bool StartRecording(Guid cameraId, TimeSpan duration);
        /// <summary>
        /// Asynchronously Starts recording on the specified device - currently only supports Cameras or AudioDevices.
        /// Recording will last as long as the value specified in the duration (TimeSpan) or until recording is stopped in Recording Server API.
        /// </summary>
        /// <param name="cameraId">Camera Id</param>
        /// <param name="duration">Timespan - time in the future the record command should wait before stopping</param>
        void StartRecordingAsync(Guid cameraId, TimeSpan duration);
        /// <summary>
        /// Turns on the specific relay output.
        /// </summary>
        /// <param name="outputId">Output Id</param>
        void ActivateOutput(Guid outputId);
        /// <summary>
        /// Turns off the specific relay output.
        /// </summary>
        /// <param name="outputId">Output Id</param>
        void DeactivateOutput(Guid outputId);
    }
}
