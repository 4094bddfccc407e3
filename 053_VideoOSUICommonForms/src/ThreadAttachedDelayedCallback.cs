/*
 * Links the input state of the thread that calls Start to the thread that built the object, using
 * Win32 AttachThreadInput, and unlinks them in Finish with the ID that Start stored, so Start must
 * run first.
 */
using System;
using System.Windows.Threading;
using System.Runtime.InteropServices;

namespace VideoOS.UI.Common.Forms
{
    public class ThreadAttachedDelayedCallback : DelayedCallback, IDelayedCallbackHandler
    {
        [DllImport("USER32.DLL")]
		private static extern uint AttachThreadInput(uint attachTo,uint attachFrom, bool attach);
		[DllImport("KERNEL32.DLL")]
		private static extern uint GetCurrentThreadId();

		public ThreadAttachedDelayedCallback(TimeSpan delay, bool enabled)
		{
			// Captured at construction, so the object must be built on the thread whose input the
			// callback thread should share.
			_mainThreadId = ThreadAttachedDelayedCallback.GetCurrentThreadId();
			Init(this, delay, enabled);
		}

		public ThreadAttachedDelayedCallback(TimeSpan delay)
			: this(delay, true)
		{ }

		public virtual void Start()
		{
			_callbackThreadId = GetCurrentThreadId();
			AttachThreadInput(_callbackThreadId, _mainThreadId, true);
		}
		public virtual void Finish()
		{
			AttachThreadInput(_callbackThreadId, _mainThreadId, false);
		}


        #region Private members

        private uint _mainThreadId;
        private uint _callbackThreadId;
        #endregion //Private members
    }
}
