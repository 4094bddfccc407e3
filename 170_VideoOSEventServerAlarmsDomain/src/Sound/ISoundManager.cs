/*
 * Declares alarm sound management: paged listing, single lookup, upload as a base64 string with
 * acting users, download and removal. It also keeps mappings between priority Guids and sound
 * Guids.
 */
using System;
using System.Collections.Generic;
using VideoOS.Common.UserAuthentication;

namespace VideoOS.EventServer.Alarms.Domain.Sound
{
    public interface ISoundManager
    {
        KeyValuePair<Guid, string>[] SoundConfiguration();
        IEnumerable<AlarmSound> GetSounds(int page, int size);
        AlarmSound GetSound(Guid id);
        void UploadSound(Guid id, string name, string base64Sound, IUser[] userIds);
        AlarmSound DownloadSound(Guid id);
        bool RemoveSound(Guid id, IUser[] userIds);
        void RemovePriority(Guid id);
        /// <summary>
        /// Replaces or supplies the whole mapping list at once, whereas AddPrioritySoundMappings
        /// adds a single priority and sound pair.
        /// </summary>
        void SetPrioritySoundMappings(List<Tuple<Guid, Guid>> mapping);
        List<Tuple<Guid, Guid>> GetPrioritySoundMappings();
        /// <summary>
        /// The nullable return lets a caller distinguish a priority without a mapped sound from one
        /// that has a sound.
        /// </summary>
        Guid? GetMappedSound(Guid priorityId);
        void AddPrioritySoundMappings(Guid priorityId, Guid soundId);
    }
}
