/*
 * Attaches the input state of the thread running the callback to the thread that created the
 * object, using Win32 AttachThreadInput, so both share state such as the cursor. The creator's id
 * is taken in the constructor. Start records the current thread's id and attaches, and Finish
 * detaches the same pair, so Finish relies on Start having run first.
 */
namespace VideoOS.EventServer.AlarmPlugin.Admin.Admin
{
    using System;

    public class ThreadAttachedDelayedCallback : VideoOS.UI.Common.Forms.DelayedCallback, IDelayedCallbackHandler
    {
        [System.Runtime.InteropServices.DllImport("USER32.DLL")]
        private static extern uint AttachThreadInput(uint attachTo, uint attachFrom, bool attach);

        [System.Runtime.InteropServices.DllImport("KERNEL32.DLL")]
        private static extern uint GetCurrentThreadId();

        private uint _mainThreadId;
        private uint _callbackThreadId;

        public ThreadAttachedDelayedCallback(TimeSpan delay, bool enabled)
        {
            _mainThreadId = GetCurrentThreadId();
            Init(this, delay, enabled);
        }

        public ThreadAttachedDelayedCallback(TimeSpan delay) : this(delay, true)
        {
        }

        public virtual void Start()
        {
            _callbackThreadId = GetCurrentThreadId();
            AttachThreadInput(_callbackThreadId, _mainThreadId, true);
        }

        public virtual void Finish()
        {
            AttachThreadInput(_callbackThreadId, _mainThreadId, false);
        }
    }
}
