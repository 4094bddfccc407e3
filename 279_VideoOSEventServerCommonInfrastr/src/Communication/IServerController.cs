/*
 * Contracts for tracking remote server sessions and for driving an image server. The controller
 * records state, alive signals and recorder details per server id, exposes session info and image
 * server clients, and builds server events. The image server client triggers PTZ, recording and
 * output actions on cameras and outputs.
 */
namespace VideoOS.EventServer.Common.Infrastructure.Communication
{
    using System;
    using System.Collections.Generic;
    using VideoOS.EventServer.Alarms.Domain.RuleEngine;
    using VideoOS.EventServer.Common.Domain;
    using VideoOS.EventServer.Common.Infrastructure.Communication.Data;
    using VideoOS.Platform;
    using VideoOS.Platform.Data;

    /// <summary>
    /// On is 0, so a default OnOffState value means On.
    /// </summary>
    public enum OnOffState
    {
        On = 0,
        Off = 1,
    }

#pragma warning disable VMSPLATFORM001
    public interface IServerController
    {
        /// <summary>
        /// Set server state
        /// </summary>
        /// <param name="id">Server id</param>
        /// <param name="sessionState">Server state</param>
        void SetState(Guid id, ServerSessionInfo.SessionState sessionState);

        /// <summary>
        /// Updates a recorder's uris and name under the given server id.
        /// </summary>
        void UpdateCorporateRecorder(Guid serverId, Guid recorderId, Uri[] uris, string name);

        /// <summary>
        /// Alive server
        /// </summary>
        /// <param name="id">Server id</param>
        void SetAlive(Guid id);

        void SetAliveInterval(Guid id, long aliveInterval);

        IReadOnlyCollection<ServerSessionInfo> AllServerSessionInfo { get; }

        ServerSessionInfo GetServerSessionInfo(Guid id);

        /// <summary>
        /// A new Event server configuration is detected
        /// </summary>
        /// <param name="id">Server id</param>
        void NewHostConfigEvent(Guid id);

        /// <summary>
        /// Returns the client for the image server with the given id.
        /// </summary>
        IImageServerClient GetImageServerClient(Guid id);

        BaseEvent CreateServerEvent(string message, Guid messageId, ConfigHost configHost);
    }

    /// <summary>
    /// Handle communication with an Image Server
    /// </summary>
    public interface IImageServerClient : IEventActivator
    {
        Guid ServerGuid { get; }

        ConfigHost.ServerType ServerType { get; }

        void ActivatePTZauxEvent(Guid cameraId, int aux, OnOffState state);

        void ActivatePTZEvent(Guid cameraId, string preset);

        /// <summary>
        /// StartRecording returns a bool, while StartRecordingAsync returns nothing, so callers get
        /// no result from the latter.
        /// </summary>
        bool StartRecording(Guid cameraId, TimeSpan duration);

        void StartRecordingAsync(Guid cameraId, TimeSpan duration);

        void ActivateOutput(Guid outputId);

        void DeactivateOutput(Guid outputId);
    }
#pragma warning restore VMSPLATFORM001
}
