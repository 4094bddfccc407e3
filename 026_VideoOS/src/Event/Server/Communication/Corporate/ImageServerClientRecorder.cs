/*
 * Carries out rule-engine actions against a recording server through the status session held by
 * the base class. PTZ, preset and recording actions go through the command service that GetSCS
 * fetches from that session. Output actions first look the id up in the shared ItemRepository and
 * act only on items of type Output. Every action does nothing when the session or command service
 * is missing; only the output methods log a debug line then, and only StartRecording reports a
 * result.
 */
extern alias Integration;
using System;
using System.Collections.Generic;

using VideoOS.Common.CommandApi;
using Integration::VideoOS.Common.Integration.Drivers;
using VideoOS.EventServer.Alarms.Domain.RuleEngine;
using VideoOS.EventServer.Common.Cache;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.EventServer.Common.Infrastructure;
using VideoOS.EventServer.Common.Infrastructure.Communication;
using VideoOS.EventServer.Common.Infrastructure.Logging;

namespace VideoOS.Event.Server.Communication.Corporate
{
    using Log = VideoOS.EventServer.Common.Infrastructure.Logging.Log;
    using PTZArgs = Integration::VideoOS.Common.Integration.Drivers.PtzArgs;
    /// <summary>
    /// Real-time communication class for recorded servers. 
    /// Implements IEventActivator (connect actions to engine).
    /// </summary>
    internal class ImageServerClientRecorder : ImageServerClientBase, IImageServerClient, IEventActivator
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="serverGuid">Guid for recorded server to communicate with</param>
        /// <param name="serverType">Type of recorded server</param>
        /// <param name="packetHandlerProvider"></param>
        internal ImageServerClientRecorder(Guid serverGuid, EventServer.Common.Domain.ConfigHost.ServerType serverType, IPacketHandlerProvider packetHandlerProvider)
            : base(serverGuid, serverType, packetHandlerProvider)
        {
        }

        #region IEventActivator
        /// <summary>
        /// Builds the aux command string with the base class helper and sends it asynchronously
        /// with no callback, so the outcome is not reported back. The PTZ arguments set focus
        /// movement and speed to zero with auto focus on.
        /// </summary>
        public void ActivatePTZauxEvent(Guid cameraGuid, int aux, OnOffState state)
        {
            CommandService cs = GetSCS();
            if (cs != null)
            {
                string command = BuildAUXcommand(aux, state);

                PTZArgs ptzArgs = new PTZArgs();
                ptzArgs.SetMovement("focus", 0.0);
                ptzArgs.SetSpeed("focus", 0.0);
                ptzArgs.SetAuto("focus", true);
                cs.AsyncPTZSendDriverCommand(cameraGuid, ptzArgs.ToCommandServiceArgs(), command, null);
            }
        }

        public void ActivatePTZEvent(Guid cameraGuid, string preset)
        {
            CommandService cs = GetSCS();
            cs?.PresetMoveTo(cameraGuid, preset);
        }

        public void ActivateEvent(Guid eventId, Guid deviceId)
        {
            // The event id is looked up as an item id in the repository; unknown ids and items of
            // any type other than Output are ignored without logging.
            BaseItem item = ItemRepository.getInstance().Item(eventId.ToString());
            if (item != null)
            {
                switch (item.Type)
                {
                    case ItemType.Output:
                        {
                            if (StatusSession != null)
                            {
                                // Triggers the output through the session of the recorder this
                                // client talks to.
                                StatusSession.OutputTrigger(eventId);
                            }
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
            }
        }
        public void ActivateEvent(Guid eventId, List<Guid> deviceIds)
        {
        }

        public void ActivateOutput(Guid outputId)
        {
            // Uses the same lookup as ActivateEvent; a missing item or a non-output item is
            // ignored silently, and only a missing session is logged.
            BaseItem item = ItemRepository.getInstance().Item(outputId.ToString());
            if (item != null)
            {
                if (item.Type == ItemType.Output)
                {
                    if (StatusSession != null)
                    {
                        StatusSession.OutputActivate(outputId);
                    }
                    else
                    {
                        Log.Debug(nameof(ImageServerClientRecorder), "ActivateOutput failed as status session for specfified server could not be found");
                    }
                }
            }
        }

        public void DeactivateOutput(Guid outputId)
        {
            // Mirrors ActivateOutput but calls OutputDeactivate.
            BaseItem item = ItemRepository.getInstance().Item(outputId.ToString());
            if (item != null)
            {
                if (item.Type == ItemType.Output)
                {
                    if (StatusSession != null)
                    {
                        StatusSession.OutputDeactivate(outputId);
                    }
                    else
                    {
                        Log.Debug(nameof(ImageServerClientRecorder), "DeactivateOutput failed as status session for specfified server could not be found");
                    }
                }
            }
        }

        /// <summary>
        /// Start recording on specific camera
        /// </summary>
        /// <param name="cameraGuid">Id of camera to start recording on</param>
        /// <param name="duration">Duration of recording session</param>
        /// <returns></returns>
        public bool StartRecording(Guid cameraGuid, TimeSpan duration)
        {
            // Returns false both when no command service can be obtained and when the start call
            // itself reports failure.
            CommandService cs = GetSCS();
            return cs != null && cs.StartRecording(cameraGuid, duration);
        }

        /// <summary>
        /// Start recording on specific camera
        /// </summary>
        /// <param name="cameraGuid">Id of camera to start recording on</param>
        /// <param name="duration">Duration of recording session</param>
        public void StartRecordingAsync(Guid cameraGuid, TimeSpan duration)
        {
            CommandService cs = GetSCS();
            // A TimeSpan tick is 100 ns, so dividing by 10 passes microseconds: 5 seconds is
            // 50,000,000 ticks and is sent as 5,000,000. No callback is given, so the result is
            // not observed.
            cs?.AsyncStartRecording(cameraGuid, duration.Ticks / 10, null);
        }
        #endregion

        /// <summary>
        /// Any exception while asking the session for its command service is swallowed and turned
        /// into null, so callers need only a null check.
        /// </summary>
        private CommandService GetSCS()
        {
            try
            {
                return StatusSession?.GetCommandService();
            }
            catch
            {
                //connection with server (probably) lost
                return null;
            }
        }
    }
}
