/*
 * Keeps a registry of created audio players with their priorities and ducks the lower-priority
 * ones. Players call InvalidateManagedVolumes whenever their connection, playing, mute or volume
 * state changes. A pass then finds the highest priority among the active players and sets each
 * active player's VolumeFactor to 1 if it holds that priority, or 0.2 if it does not.
 */
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.SmartMap;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.Controllers;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.ExtensionPlugins.Audio
{
    public class AudioPlayerController : IAudioPlayerController
    {
        [NotNull]
        private readonly IControllerManager _controllerManager;

        /// <summary>
        /// Holds 0 when idle and 1 while a pass runs. Calls that arrive during a pass return
        /// without recomputing, including the nested ones caused by setting VolumeFactor.
        /// </summary>
        private int _updatingVolumes;

        private readonly ConcurrentDictionary<AudioPlayer, AudioPlayerPriority> _registrations = new ConcurrentDictionary<AudioPlayer, AudioPlayerPriority>();

        public AudioPlayerController([NotNull]IControllerManager controllerManager)
        {
            controllerManager.NullCheck(nameof(controllerManager));
            _controllerManager = controllerManager;
        }

        public IAudioPlayer Create(AudioPlayerPriority priority)
        {
            var audioPlayer = new AudioPlayer(_controllerManager, this);
            // A newly constructed player is never already present, so this call simply adds the
            // entry.
            _registrations.AddOrUpdate(audioPlayer, priority, (x, y) => priority);
            return audioPlayer;
        }

        internal void Remove(AudioPlayer audioPlayer)
        {
            _registrations.TryRemove(audioPlayer, out _);
            InvalidateManagedVolumes();
        }

        internal void InvalidateManagedVolumes()
        {
            if (Interlocked.Exchange(ref _updatingVolumes, 1) == 0)
            {
                try
                {
                    UpdateVolumes();
                }
                finally
                {
                    Interlocked.Exchange(ref _updatingVolumes, 0);
                }
            }
        }

        private void UpdateVolumes()
        {
            // Find highest priority.
            var maxPriority = AudioPlayerPriority.Low;

            // Works on a snapshot, so players added or removed concurrently do not change this
            // pass.
            var registrations = _registrations.ToList();

            foreach (var kv in registrations)
            {
                var player = kv.Key;
                var priority = kv.Value;

                // A player is active when it is connected, playing and not muted. Inactive players
                // neither raise the maximum nor get a factor, so they keep their last one. With no
                // active players the maximum stays Low.
                if (player.IsConnected && player.IsPlaying && !player.IsMuted)
                {
                    if (priority > maxPriority)
                    {
                        maxPriority = priority;
                    }
                }
            }

            // Update volume to low if any other player has higher priority.
            foreach (var kv in registrations)
            {
                var player = kv.Key;
                var priority = kv.Value;

                if (player.IsConnected && player.IsPlaying && !player.IsMuted)
                {
                    // Priorities compare by their underlying enum values. Example: with two active
                    // players, the one of lower priority plays at 0.2 of its desired volume and
                    // the other at full.
                    if (priority < maxPriority)
                    {
                        player.VolumeFactor = 0.2;
                    }
                    else
                    {
                        player.VolumeFactor = 1d;
                    }
                }
            }
        }
    }
}
