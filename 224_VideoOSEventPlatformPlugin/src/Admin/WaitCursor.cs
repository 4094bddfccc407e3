/*
 * Swaps the cursor for a given one while a ThreadAttachedDelayedCallback runs. Start lets the base
 * attach the callback thread's input to the creating thread first, then saves the current cursor
 * and sets the new one. Finish restores the saved cursor before the base detaches.
 */
using System;
using System.Windows.Forms;

namespace VideoOS.Event.PlatformPlugin.Admin
{
    public class WaitCursor : ThreadAttachedDelayedCallback, IDelayedCallbackHandler
    {
        /// <summary>
        /// Zero delay, used by each constructor that takes no delay argument.
        /// </summary>
        public static readonly TimeSpan DEFAULT_DELAY = new TimeSpan(0, 0, 0, 0, 0);

        private Cursor _oldCursor;
        private Cursor _newCursor;

        public WaitCursor(Cursor newCursor, TimeSpan delay, bool enabled)
            : base(delay, enabled)
        {
            _newCursor = newCursor;
        }

        public WaitCursor(Cursor newCursor, TimeSpan delay)
            : this(newCursor, delay, true)
        {
        }

        public WaitCursor(Cursor newCursor)
            : this(newCursor, DEFAULT_DELAY)
        {
        }

        public WaitCursor(Cursor newCursor, bool enabled)
            : this(newCursor, DEFAULT_DELAY, enabled)
        {
        }

        public WaitCursor()
            : this(Cursors.WaitCursor, DEFAULT_DELAY)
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

        public Cursor Cursor
        {
            get { return _newCursor; }
            // A change made after Start takes effect only at the next Start, since the cursor is
            // applied only there.
            set { _newCursor = value; }
        }
    }
}
