/*
 * Shows a chosen cursor, by default the wait cursor with zero delay, and is used in using blocks
 * around slow work. Start attaches thread input first, then saves Cursor.Current and applies the
 * new cursor. Finish reverses that order: it restores the saved cursor before detaching.
 */
namespace VideoOS.EventServer.AlarmPlugin.Admin.Admin
{
    using System;
    using System.Windows.Forms;

    public class WaitCursor : ThreadAttachedDelayedCallback, IDelayedCallbackHandler
    {
        public static readonly TimeSpan DEFAULT_DELAY = new TimeSpan(0, 0, 0, 0, 0);

        private Cursor _oldCursor;
        private Cursor _newCursor;

        public WaitCursor(Cursor newCursor, TimeSpan delay, bool enabled) : base(delay, enabled)
        {
            _newCursor = newCursor;
        }

        public WaitCursor(Cursor newCursor, TimeSpan delay) : this(newCursor, delay, true)
        {
        }

        public WaitCursor(Cursor newCursor) : this(newCursor, DEFAULT_DELAY)
        {
        }

        public WaitCursor(Cursor newCursor, bool enabled) : this(newCursor, DEFAULT_DELAY, enabled)
        {
        }

        public WaitCursor() : this(Cursors.WaitCursor, DEFAULT_DELAY)
        {
        }

        public override void Start()
        {
            base.Start();
            _oldCursor = Cursor.Current;
            Cursor.Current = _newCursor;
        }

        public override void Finish()
        {
            Cursor.Current = _oldCursor;
            base.Finish();
        }

        /// <summary>
        /// The setter only changes the stored cursor, so it takes effect only if set before Start.
        /// </summary>
        public Cursor Cursor
        {
            get { return _newCursor; }
            set { _newCursor = value; }
        }
    }
}
