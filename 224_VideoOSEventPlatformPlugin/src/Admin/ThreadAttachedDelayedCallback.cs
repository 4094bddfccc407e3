using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using VideoOS.Platform;

namespace VideoOS.Event.PlatformPlugin.Admin
{
    /// <summary>
    /// Attaches the input of the thread that calls Start to the thread that built the object, so
    /// cursor changes made there apply to that thread. Construct it on the thread whose input
    /// should be shared.
    /// </summary>
    public class ThreadAttachedDelayedCallback : DelayedCallback, IDelayedCallbackHandler
    {
        [DllImport("USER32.DLL")]
        private static extern uint AttachThreadInput(
            uint attachTo,
            uint attachFrom,
            bool attach);

        [DllImport("KERNEL32.DLL")]
        private static extern uint GetCurrentThreadId();
        
        private uint _mainThreadId;
        private uint _callbackThreadId;
        
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="delay">How long to wait before the callback starts.</param>
		/// <param name="enabled">Whether this is enabled or not.</param>
		public ThreadAttachedDelayedCallback(TimeSpan delay, bool enabled) : base()
		{
            // Captured in the constructor, so this is the constructing thread.
            _mainThreadId = GetCurrentThreadId();
            Init(this, delay, enabled);
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="delay">How long to wait before the callback starts.</param>
        public ThreadAttachedDelayedCallback(TimeSpan delay)
            : this(delay, true)
		{
		}

        #region IDelayedCallbackHandler Members

        public virtual void Start()
        {
            // The id is kept so Finish detaches exactly the pair that Start attached.
            _callbackThreadId = GetCurrentThreadId();
            AttachThreadInput(_callbackThreadId, _mainThreadId, true);
        }

        public virtual void Finish()
        {
            AttachThreadInput(_callbackThreadId, _mainThreadId, false);
        }

        #endregion

    }
}
