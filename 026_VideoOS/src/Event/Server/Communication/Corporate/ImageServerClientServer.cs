/*
 * Fills the IEventActivator role for a status server such as the event server. Only the two
 * ActivateEvent overloads do work: they hand the event id and one or several device ids straight
 * to the base class's status session. Output, PTZ and recording actions only write a debug log,
 * and StartRecording returns false, so callers see them as not carried out.
 */
using System;
using System.Collections.Generic;
using VideoOS.Common.CommandApi;
using VideoOS.EventServer.Alarms.Domain.RuleEngine;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Infrastructure;
using VideoOS.EventServer.Common.Infrastructure.Communication;
using VideoOS.EventServer.Common.Infrastructure.Logging;

namespace VideoOS.Event.Server.Communication.Corporate
{
    using Log = VideoOS.EventServer.Common.Infrastructure.Logging.Log;
    /// <summary>
    /// Real-time communication class for status servers (like Event Server). 
    /// Implements IEventActivator (connect actions to engine).
    /// </summary>
    internal class ImageServerClientServer : ImageServerClientBase, IImageServerClient, IEventActivator
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="serverGuid"></param>
        /// <param name="serverType"></param>
        /// <param name="packetHandlerProvider"></param>
        internal ImageServerClientServer(Guid serverGuid, EventServer.Common.Domain.ConfigHost.ServerType serverType, IPacketHandlerProvider packetHandlerProvider)
            : base(serverGuid, serverType, packetHandlerProvider)
        {
        }

        #region IEventActivator
        public void ActivateEvent(Guid eventId, Guid deviceId)
        {
            // Unlike the recorder client, there is no item lookup or type filter here; every event
            // id is passed to the session as is.
            StatusSession.ActivateEvent(eventId, deviceId);
        }

        public void ActivateEvent(Guid eventId, List<Guid> deviceIds)
        {
            StatusSession.ActivateEvent(eventId, deviceIds);
        }

        public void ActivateOutput(Guid outputId)
        {
            Log.Debug(nameof(ImageServerClientServer), "ActivateOutput is not valid to execute on this class");
        }

        public void DeactivateOutput(Guid outputId)
        {
            Log.Debug(nameof(ImageServerClientServer), "ActivateOutput is not valid to execute on this class");
        }

        public void ActivatePTZauxEvent(Guid cameraId, int aux, OnOffState state)
        {
            Log.Debug(nameof(ImageServerClientServer), "ActivatePTZauxEvent is not valid to execute on this class");
        }

        public void ActivatePTZEvent(Guid cameraId, string preset)
        {
            Log.Debug(nameof(ImageServerClientServer), "ActivatePTZEvent is not valid to execute on this class");
        }

        /// <summary>
        /// Always reports false, so callers treat the recording as not started.
        /// </summary>
        public bool StartRecording(Guid cameraGuid, TimeSpan duration)
        {
            Log.Debug(nameof(ImageServerClientServer), "StartRecording is not valid to execute on this class");
            return false;
        }

        public void StartRecordingAsync(Guid cameraGuid, TimeSpan duration)
        {
            Log.Debug(nameof(ImageServerClientServer), "StartRecordingAsync is not valid to execute on this class");
        }
        #endregion
    }
}
