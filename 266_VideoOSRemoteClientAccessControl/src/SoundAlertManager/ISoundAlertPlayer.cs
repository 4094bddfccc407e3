/*
 * Contract for playing a sound alert identified by its Guid.
 */
using System;

namespace VideoOS.RemoteClient.AccessControl.SoundAlertManager
{
    public interface ISoundAlertPlayer
    {
        void Play(Guid soundId);
    }
}
