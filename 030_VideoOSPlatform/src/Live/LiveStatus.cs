/*
 * Keeps a live source's status as a StatusFlags bit set, starting from a given value. UpdateStatus
 * maps each numeric status key to a flag, applies its "1" or "0" value, and returns which bits
 * changed.
 */
using System.Windows.Controls;

namespace VideoOS.Platform.Live
{
	internal class LiveStatus
	{
		public LiveStatus(StatusFlags startValue)
		{
			_currentStatusFlags = startValue;
		}

		public StatusFlags CurrentStatus
		{
			get { return _currentStatusFlags; }
			set { _currentStatusFlags = value; }
		}

		/// <summary>
		/// Values are compared with the flags held before this call, and values other than "0" or
		/// "1" are ignored. Example: with Motion held, {2:"0", 3:"1"} changes Motion|Recording and
		/// leaves Recording held, plus initialFlags.
		/// </summary>
		public StatusFlags UpdateStatus(LiveSourceStatus lss, StatusFlags initialFlags)
		{
			StatusFlags currentStatusFlags = _currentStatusFlags;
			StatusFlags changedStatusFlags = StatusFlags.None;
			// check which flags need updating
			foreach (int key in lss.Keys)
			{ // ImageServer uses string in these values
				string value = lss.Value(key);
				StatusFlags flag = FromImageServerValue(key);

				//Was flag set (true) and no longer (false)
				if (value == "0" && (_currentStatusFlags & flag) != 0)
				{
					changedStatusFlags |= flag;
					currentStatusFlags &= ~flag;
				}

				//Flag is now true
				if (value == "1")
				{
					currentStatusFlags |= flag;
					//Added
					if ((_currentStatusFlags & flag) == 0)
					{
						changedStatusFlags |= flag;
					}
				}
			}
			// initialFlags go into both the held and the changed flags, so a package cannot clear
			// a bit they carry.
			_currentStatusFlags = currentStatusFlags | initialFlags;
			changedStatusFlags |= initialFlags;
			return changedStatusFlags;
		}

		public void SetLiveModeStart(bool start)
		{
			if(!start)
				_currentStatusFlags |= StatusFlags.ClientLiveStopped;
			else
				_currentStatusFlags &= ~(StatusFlags.ClientLiveStopped); //clear it
		}

		#region Private properties

		private StatusFlags _currentStatusFlags;

		#endregion

		#region Private methods
		/// <summary>
		/// Unlisted keys, including 0, map to None and so change nothing.
		/// </summary>
		private StatusFlags FromImageServerValue(int key)
		{
			switch (key)
			{
				case 1:
					return StatusFlags.LiveFeed;
				case 2:
					return StatusFlags.Motion;
				case 3:
					return StatusFlags.Recording;
				case 4:
					return StatusFlags.Notification;
				case 5:
					return StatusFlags.CameraConnectionLost;
				case 6:
					return StatusFlags.DatabaseFail;
				case 7:
					return StatusFlags.DiskFull;
				case 100:
					return StatusFlags.ClientLiveStopped;
				default:
					return StatusFlags.None;
			}
		}
		#endregion Private methods
	}
}
