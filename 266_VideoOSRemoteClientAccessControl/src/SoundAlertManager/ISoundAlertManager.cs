/*
 * Creates sound alert players keyed by access control system id from an event server and a disk
 * cache path; players are looked up by that id and cleared with Reset.
 */
using System;

using VideoOS.Platform;

namespace VideoOS.RemoteClient.AccessControl.SoundAlertManager
{
    public interface ISoundAlertManager
    {
        void CreatePlayer(Guid accessControlSystemId, ServerId eventServerId, string diskSoundCachePath);
        bool TryGetPlayer(Guid accessControlSystemId, out ISoundAlertPlayer player);
        void Reset();
    }
}
