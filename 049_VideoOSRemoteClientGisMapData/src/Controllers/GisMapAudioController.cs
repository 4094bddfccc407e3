/*
 * Tracks the microphones the smart map has started listening to in a private list and pushes
 * changes to the shared audio controller reached through the controller manager. Listening adds a
 * microphone both to the local list and to the audio controller's active incoming list, then
 * clears the incoming mute. Muting removes it locally and hands the local list to the audio
 * controller. Toggling only raises muted or unmuted notification events, each invoked on a
 * thread-pool task. IsSoundOn is true exactly while the local list holds at least one microphone.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.GisMapData.Common.DeviceStates.Microphones;
using VideoOS.RemoteClient.GisMapData.Common.EventsArgs;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;
using VideoOS.Shared.ServerAPI;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.GisMapData.Controllers
{
    /// <summary>
    /// Class responsible for handling the audio controller
    /// </summary>
    internal class GisMapAudioController : IGisMapAudioController
    {
        /// <inheritdoc/>
        public bool IsSoundOn => GisMapActiveMicrophones.Any();
        [NotNull]
        private IControllerManager ControllerManager { get; }
        [NotNull]
        private ILogger Logger { get; }
        /// <summary>
        /// Holds only the microphones added through ListenToMicrophone. It is the source for
        /// IsSoundOn, UnmuteAllMicrophones and the toggle decisions.
        /// </summary>
        [NotNull]
        private List<Microphone> GisMapActiveMicrophones { get; }

        /// <inheritdoc />
        public event EventHandler<UpdateMicrophonesEventArgs> OnUpdateMutedMicrophonesRaised = (_, __) => { };

        /// <inheritdoc />
        public event EventHandler<UpdateMicrophonesEventArgs> OnUpdateUnmutedMicrophonesRaised = (_, __) => { };

        /// <summary>
        /// Initializes a new instance of the <see cref="GisMapAudioController"/> class.
        /// </summary>
        /// <param name="controllerManager">Instance of the controller manager</param>
        /// <param name="logger">Instance of the logger</param>
        public GisMapAudioController([NotNull] IControllerManager controllerManager, [NotNull] ILogger logger)
        {
            controllerManager.NullCheck(nameof(controllerManager));
            logger.NullCheck(nameof(logger));

            ControllerManager = controllerManager;
            Logger = logger;
            GisMapActiveMicrophones = new List<Microphone>();
        }

        /// <inheritdoc/>
        public void UnmuteAllMicrophones()
        {
            // When the audio controller reports DevicesLock, nothing happens. Otherwise the audio
            // controller receives a snapshot of the map's own microphones through ToList.
            if (!ControllerManager.AudioController.DevicesLock)
            {
                ControllerManager.AudioController.ActiveIncomingMicrophones = GisMapActiveMicrophones.ToList();
            }
        }

        /// <inheritdoc/>
        public void ListenToMicrophone(
            [NotNull] Microphone microphone)
        {
            try
            {
                microphone.NullCheck(nameof(microphone));

                // Add does not check for duplicates, so listening to the same microphone twice
                // stores it twice, and a later MuteMicrophone removes only one copy.
                GisMapActiveMicrophones.Add(microphone);
                ControllerManager.AudioController.TelemetrySource = "From smart map";
                // The collection initializer builds a fresh list from the current active
                // microphones plus this one, so the audio controller is given a new list instance
                // rather than having its existing one changed in place.
                ControllerManager.AudioController.ActiveIncomingMicrophones = new List<Microphone>(ControllerManager.AudioController.ActiveIncomingMicrophones.ToList())
                {
                    microphone
                };
                ControllerManager.AudioController.IncomingMicrophonesMute = false;
            }
            catch (Exception ex)
            {
                // The device id is logged in "D" format (hyphenated digits), and the exception is
                // rethrown with its original stack trace.
                Logger.LogError("Cannot unmute microphone: ({DeviceId}). Exception: {Message}", microphone.DeviceId.ToString("D", CultureInfo.InvariantCulture), ex.Message);
                throw;
            }
        }

        /// <inheritdoc/>
        public void MuteMicrophone(
            [NotNull] Microphone microphone)
        {
            try
            {
                microphone.NullCheck(nameof(microphone));

                // Remove returns false when the microphone is absent; the audio controller's list
                // is still reassigned afterwards.
                GisMapActiveMicrophones.Remove(microphone);
                ControllerManager.AudioController.ActiveIncomingMicrophones = GisMapActiveMicrophones;
            }
            catch (Exception ex)
            {
                Logger.LogError("Cannot mute microphone: ({DeviceId}). Exception: {Message}", microphone.DeviceId.ToString("D", CultureInfo.InvariantCulture), ex.Message);
                throw;
            }
        }

        /// <inheritdoc/>
        public async Task ToggleMicrophoneStateAsync(
            [NotNull] Microphone microphone,
            MicrophoneState microphoneState)
        {
            microphone.NullCheck(nameof(microphone));

            // Example: the local list holds A and B. Toggling C raises muted for A and B, then
            // unmuted for C. With an empty list, only unmuted for C is raised. Toggling A with
            // state Unmuted raises muted for A alone; toggling A in any other state raises
            // nothing.
            if (!GisMapActiveMicrophones.Contains(microphone))
            {
                // Presence is tested with Contains on Microphone, but the exclusion filter
                // compares DeviceId values.
                var microphonesToMute = GisMapActiveMicrophones.Where(x => x.DeviceId != microphone.DeviceId).Select(x => x.DeviceId).ToList().AsReadOnly();
                await MuteAllMicrophonesButOne(microphonesToMute, microphone.DeviceId);
            }
            else if (GisMapActiveMicrophones.Contains(microphone) && microphoneState == MicrophoneState.Unmuted)
            {
                await RaiseUpdateMutedMicrophonesAsync(new List<Guid> { microphone.DeviceId });
            }
        }

        /// <inheritdoc/>
        public async Task RaiseUpdateMutedMicrophonesAsync(
            [NotNull] IReadOnlyCollection<Guid> microphoneIds)
        {
            microphoneIds.NullCheck(nameof(microphoneIds));

            // An empty id collection returns without raising, so subscribers never receive an
            // empty update.
            if (!microphoneIds.Any())
            {
                return;
            }

            // Handlers run on a thread-pool thread, not the caller's. An exception thrown by a
            // handler surfaces when this task is awaited.
            await Task.Run(() => OnUpdateMutedMicrophonesRaised.Invoke(this, new UpdateMicrophonesEventArgs(microphoneIds)));
        }

        /// <inheritdoc/>
        public async Task RaiseUpdateUnmutedMicrophonesAsync(
            [NotNull] IReadOnlyCollection<Guid> microphoneIds)
        {
            microphoneIds.NullCheck(nameof(microphoneIds));

            if (!microphoneIds.Any())
            {
                return;
            }

            await Task.Run(() => OnUpdateUnmutedMicrophonesRaised.Invoke(this, new UpdateMicrophonesEventArgs(microphoneIds)));
        }

        /// <inheritdoc/>
        public IReadOnlyCollection<Microphone> GetGisMapActiveMicrophones()
        {
            // AsReadOnly wraps the live list, so callers see later additions and removals but
            // cannot modify it.
            return GisMapActiveMicrophones.AsReadOnly();
        }

        /// <summary>
        /// Order matters to subscribers: the muted event for the others is always awaited before
        /// the unmuted event for the chosen microphone.
        /// </summary>
        private async Task MuteAllMicrophonesButOne(
            [NotNull] IReadOnlyCollection<Guid> microphonesToMute,
            Guid microphoneToUnmute)
        {
            microphonesToMute.NullCheck(nameof(microphonesToMute));

            var unmuteMicrophoneIds = new List<Guid> { microphoneToUnmute };
            if (microphonesToMute.Any())
            {
                await RaiseUpdateMutedMicrophonesAsync(microphonesToMute);
                await RaiseUpdateUnmutedMicrophonesAsync(unmuteMicrophoneIds);
            }
            else
            {
                await RaiseUpdateUnmutedMicrophonesAsync(unmuteMicrophoneIds);
            }
        }
    }
}
