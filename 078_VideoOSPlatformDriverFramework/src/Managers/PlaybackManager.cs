/*
 * Base playback support for a driver: each virtual member gives a fallback that subclasses
 * override. Without an override, Create throws and every other call finds nothing or does nothing.
 */
using System;
using System.Collections.Generic;
using VideoOS.Platform.DriverFramework.Data;
using VideoOS.Platform.DriverFramework.Exceptions;
using VideoOS.Platform.DriverFramework.Utilities;

namespace VideoOS.Platform.DriverFramework.Managers
{
    public class PlaybackManager
    {
        public PlaybackManager(Container container)
        {
            Container = container;
        }

        public Container Container { get; private set; }

        /// <summary>
        /// Defaults to 1; it is virtual so a subclass can report a larger limit.
        /// </summary>
        public virtual int MaxParallelDevices { get; set; } = 1;
        
        public virtual Guid Create(string deviceId)
        {
            // Without an override no playback id can be created; the exception text includes the
            // device id.
            throw new DRARIVELDriverException("Unable to create playback for device " + deviceId);
        }

        public virtual bool MoveTo(Guid playbackId, DateTime dateTime, MoveCriteria moveCriteria)
        {
            return false;
        }

        public virtual bool Navigate(Guid playbackId, NavigateCriteria navigateCriteria)
        {
            return false;
        }

        public virtual PlaybackReadResponse ReadData(Guid playbackId)
        {
            return null;
        }

        public virtual ICollection<SequenceEntry> GetSequences(Guid playbackId, SequenceType sequenceType, DateTime dateTime, TimeSpan maxTimeBefore, int maxCountBefore,
            TimeSpan maxTimeAfter, int maxCountAfter)
        {
            // Returns an empty array whatever the time window and counts.
            return new SequenceEntry[0];
        }

        public virtual void Destroy(Guid playbackId)
        {
        }
    }
}
