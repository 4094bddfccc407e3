/*
 * Sets Cursor.Current to a chosen cursor in Start, after the base class has joined the calling
 * thread's input to the constructing thread's. Finish puts back the cursor that Start found. The
 * parameterless constructor uses Cursors.WaitCursor, and constructors without a delay use 200
 * milliseconds.
 */
using System;
using System.Windows.Forms;

namespace VideoOS.UI.Common.Forms
{
    public class WaitCursor:ThreadAttachedDelayedCallback, IDelayedCallbackHandler
    {
        #region Public members
        public static readonly TimeSpan DEFAULT_DELAY = new TimeSpan(0,0,0,0,200);

		public WaitCursor(Cursor newCursor, TimeSpan delay, bool enabled) : base(delay,enabled)
        {
            _newCursor = newCursor;
        }

		public WaitCursor(Cursor newCursor, TimeSpan delay)
			: this(newCursor, delay, true)
		{ }

		public WaitCursor(Cursor newCursor)
			: this(newCursor, DEFAULT_DELAY)
		{ }

		public WaitCursor(Cursor newCursor, bool enabled)
			: this(newCursor, DEFAULT_DELAY, enabled)
		{ }

		public WaitCursor()
			: this(Cursors.WaitCursor, DEFAULT_DELAY)
		{ }

		public override void Start()
		{
			base.Start();
			_oldCursor = Cursor.Current;
			Cursor.Current = _newCursor;
		}

		public override void Finish()
		{
			// Restored before base.Finish detaches the threads, the reverse of the order in Start.
			Cursor.Current = _oldCursor;
			base.Finish();
		}

		public Cursor Cursor
		{
			get { return _newCursor; }
			set { _newCursor = value; }
		}
		#endregion //Public members

		#region Private members
		private Cursor _oldCursor;
		private Cursor _newCursor;
		#endregion //Private members

	}
}
