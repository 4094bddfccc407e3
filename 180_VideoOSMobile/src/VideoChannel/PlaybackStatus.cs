/*
 * Tracks a set of playback flags and raises OnStatusChange when they change. BeginChange copies
 * the current flags into a pending value, SetFlag and ResetFlag edit that pending value, and
 * EndChange commits it and fires the event. Called outside a BeginChange/EndChange pair, SetFlag
 * and ResetFlag open and close a batch themselves.
 */
using PlaybackFlags = VideoOS.Mobile.Portable.VideoChannel.Params.PlaybackFlags;
using System;

namespace VideoOS.Mobile.VideoChannel
{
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

		public void BeginChange()
		{
			// A nested BeginChange keeps the pending edits instead of overwriting them with the
			// committed flags.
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
                // XOR marks only flipped bits: Status 01 and pending 11 give diff 10.
                PlaybackFlags diff = _futureStatus ^ Status;
                // With force the event fires even when diff is empty.
                if (diff != PlaybackFlags.Nothing || force)
                {
                    Status = _futureStatus;
                    PlaybackStatusEventArgs e = new PlaybackStatusEventArgs() { ChangedStatusFlags = diff, CurrentStatusFlags = _futureStatus };

                    if (OnStatusChange != null)
                    {
                        OnStatusChange(this, e);
                    }
                }
            }
			// One EndChange closes the batch, however many BeginChange calls came before.
			_inParamsChange = false;
		}

		public void SetFlag(PlaybackFlags setFlag, bool force = false)
		{
		    SetFlag(setFlag, setFlag, force);
		}

		public void SetFlag(PlaybackFlags setFlag, PlaybackFlags setMask, bool force = false)
		{
            bool standalone = !_inParamsChange;
            if (standalone)
            {
                BeginChange();
            }

            // Mask bits are cleared before setFlag bits are set: mask 11 with setFlag 01 leaves
            // bit 0 on and bit 1 off.
            _futureStatus &= ~setMask;
            _futureStatus |= setFlag;

            if (standalone)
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
            bool standalone = !_inParamsChange;
            if (standalone)
            {
                BeginChange();
            }

            _futureStatus &= ~resetFlag;

            if (standalone)
            {
                EndChange();
            }
        }
	}
}
