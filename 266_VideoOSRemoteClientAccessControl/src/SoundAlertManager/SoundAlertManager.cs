/*
 * Maps access control system ids to sound players. Every read and write locks the dictionary
 * itself, so players can be created, fetched and cleared from different threads.
 */
using System;
using System.Collections.Generic;
using VideoOS.Platform;

namespace VideoOS.RemoteClient.AccessControl.SoundAlertManager
{
    /// <summary>
    /// One sound player per access control system, playing the sounds of its event server.
    /// </summary>
    public class SoundAlertManager : ISoundAlertManager
    {
        private readonly Dictionary<Guid, ISoundAlertPlayer> _players = new Dictionary<Guid, ISoundAlertPlayer>();

        public void CreatePlayer(Guid accessControlSystemId, ServerId eventServerId, string diskSoundCachePath)
        {
            lock (_players)
            {
                // Calling this again for the same system replaces its player. A player already
                // handed out keeps working, because it holds no reference back to this manager.
                _players[accessControlSystemId] = new SoundAlertPlayer(eventServerId, diskSoundCachePath);
            }
        }

        public bool TryGetPlayer(Guid accessControlSystemId, out ISoundAlertPlayer player)
        {
            lock (_players)
            {
                return _players.TryGetValue(accessControlSystemId, out player);
            }
        }

        public void Reset()
        {
            lock (_players)
            {
                // After this, TryGetPlayer returns false for every system until CreatePlayer runs
                // again.
                _players.Clear();
            }
        }
    }
}
