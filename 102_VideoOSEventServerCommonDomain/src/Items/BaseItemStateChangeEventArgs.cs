/*
 * Event payload that BaseItem raises when a named state is added, changed or removed. State is the
 * name as the caller gave it. A null Before means the state did not exist, and a null After means
 * it was removed.
 */
namespace VideoOS.EventServer.Common.Domain.Items
{
	using System;

	public class BaseItemStateChangeEventArgs : EventArgs
	{
		private string _state;
		private bool? _before;
		private bool? _after;

		public BaseItemStateChangeEventArgs(string state, bool? before, bool? after)
		{
			State = state;
			Before = before;
			After = after;
		}

		public string State
		{
			get
			{
				return _state;
			}

			private set
			{
				_state = value;
			}
		}

		public bool? Before
		{
			get
			{
				return _before;
			}

			set
			{
				_before = value;
			}
		}

		public bool? After
		{
			get
			{
				return _after;
			}

			set
			{
				_after = value;
			}
		}
	}
}
