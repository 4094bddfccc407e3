/*
 * Tracks a set of PlaybackFlags and raises OnStatusChange when they change. Edits go into a
 * pending copy between BeginChange and EndChange, so several flag edits publish one event. SetFlag
 * and ResetFlag open and close a batch of their own when none is open.
 */
using System;

namespace VideoOS.Mobile.Portable.VideoChannel.Params
{
    public class PlaybackStatusEventArgs : EventArgs
    {
        /// <summary>
        /// ChangedStatusFlags holds bits that turned on and bits that turned off;
        /// CurrentStatusFlags is the new full set.
        /// </summary>
        public PlaybackFlags ChangedStatusFlags;
        public PlaybackFlags CurrentStatusFlags;
        public PlaybackStatusEventArgs()
        {
            ChangedStatusFlags = PlaybackFlags.Nothing;
            CurrentStatusFlags = PlaybackFlags.Nothing;
        }
    }

    public class PlaybackStatus
    {
        public EventHandler OnStatusChange;
        public PlaybackFlags Status { get; private set; }
        private PlaybackFlags _futureStatus;
        private bool _inParamsChange;

        public PlaybackStatus()
        {
            Status = PlaybackFlags.Nothing;
            _futureStatus = PlaybackFlags.Nothing;
            _inParamsChange = false;
        }

        /// <summary>
        /// Snapshots Status only when no batch is open. A second BeginChange keeps the pending
        /// edits, but one EndChange closes the whole batch, since only a bool is tracked.
        /// </summary>
        public void BeginChange()
        {
            if (!_inParamsChange)
            {
                _futureStatus = Status;
            }
            _inParamsChange = true;
        }

        public void EndChange(bool force = false)
        {
            if (_inParamsChange)
            {
                // XOR picks out the bits that differ. For example, 0b0101 ^ 0b0110 gives 0b0011.
                PlaybackFlags changedFlags = _futureStatus ^ Status;

                // With no bit changed, Status and subscribers are left alone unless force is set.
                if (changedFlags != 0 || force)
                {
                    Status = _futureStatus;

                    var changedEventArgs = new PlaybackStatusEventArgs() { ChangedStatusFlags = changedFlags, CurrentStatusFlags = _futureStatus };
                    if (OnStatusChange != null)
                    {
                        OnStatusChange(this, changedEventArgs);
                    }
                }
            }
            _inParamsChange = false;
        }

        public void SetFlag(PlaybackFlags setFlag, bool force = false)
        {
            SetFlag(setFlag, setFlag, force);
        }

        /// <summary>
        /// First clears setMask, then sets setFlag. For example, with a pending 0b0110,
        /// SetFlag(0b0001, 0b0011) gives 0b0100 and then 0b0101.
        /// </summary>
        public void SetFlag(PlaybackFlags setFlag, PlaybackFlags setMask, bool force = false)
        {
            bool bOuterBlock = !_inParamsChange;

            if (bOuterBlock)
            {
                BeginChange();
            }

            // Reset mask
            _futureStatus = _futureStatus & ~setMask;
            // Set actual bits
            _futureStatus |= setFlag;

            if (bOuterBlock)
            {
                EndChange(force);
            }
        }

        public void ResetFlag(PlaybackFlags resetFlag)
        {
            ResetFlag(resetFlag, resetFlag);
        }

        public void ResetFlag(PlaybackFlags resetFlag, PlaybackFlags resetMask)
        {
            bool bOuterBlock = !_inParamsChange;

            if (bOuterBlock)
            {
                BeginChange();
            }

            // Clears the resetFlag bits. EndChange runs without force, so resetting already clear
            // bits raises no event.
            _futureStatus = _futureStatus & ~resetFlag;

            if (bOuterBlock)
            {
                EndChange();
            }
        }

        public bool IsSetFlag(PlaybackFlags setFlag)
        {
            // Reads the published Status, so inside an open batch pending edits are not seen.
            // Every bit of setFlag must be set.
            return (Status & setFlag) == setFlag;
        }

        public bool IsPartiallySetFlag(PlaybackFlags setFlag)
        {
            // True if any bit of setFlag is set.
            return (Status & setFlag) != 0;
        }

    }
}
