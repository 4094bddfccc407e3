/*
 * Relays mouse messages from this application's Windows Forms message loop to three static events:
 * MouseMove, MouseWheel and MouseButton. Every subscription to any of them raises one shared
 * registration count. The first subscription installs a single lazily created instance as an
 * application message filter, and the last successful removal uninstalls it. PreFilterMessage
 * sorts each message by its id, reads the current button state and screen cursor position from
 * Control, and passes them to the fire methods. These look up delegates in a shared
 * EventHandlerList and invoke them with the instance as sender. Repeated identical move
 * notifications are dropped, and no message is ever consumed.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace VideoOS.RemoteClient.Application.Common
{
    /// <summary>
    /// This class will provide a mouse hook within a single application.
    /// </summary>
    public sealed class GlobalMouseHook : System.Windows.Forms.IMessageFilter
    {

        /// <summary>
        /// Identity-only keys into _appHandlers, one per public event, so each event's subscribers
        /// are kept separately in the same list.
        /// </summary>
        private static readonly object _mouseMoveKey = new object();
        private static readonly object _mouseWheelKey = new object();
        private static readonly object _mouseButtonKey = new object();


        /// <summary>
        /// Total live subscriptions across all three events; the message filter stays registered
        /// while this is above zero.
        /// </summary>
        private static int _appRegistrationCount = 0;

        // so our events are not recalled from the same event 
        // id that it was called from.. (only need when local hooks enabled)
        private System.Windows.Forms.MouseButtons _lastFiredButton = System.Windows.Forms.MouseButtons.None;
        /// <summary>
        /// Together with _lastFiredButton, these hold the last values passed to the MouseMove
        /// handlers; FireMouseMove compares against them to drop repeats.
        /// </summary>
        private int _lastFiredClicks = 0;
        private int _lastFiredX = 0;
        private int _lastFiredY = 0;
        private int _lastFiredDelta = 0;

        /// <summary>
        /// Created on first use, which happens inside a synchronized add accessor when the filter
        /// is first registered.
        /// </summary>
        private static GlobalMouseHook Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new GlobalMouseHook();
                return _instance;
            }
        }

        private static GlobalMouseHook _instance = null;
        /// <summary>
        /// Static, so the handlers belong to the class rather than to the instance; the instance
        /// only receives messages and reads this list.
        /// </summary>
        private static System.ComponentModel.EventHandlerList _appHandlers = new System.ComponentModel.EventHandlerList();

        private enum MouseMessages
        {
            WM_LBUTTONDOWN = 0x0201,
            WM_LBUTTONUP = 0x0202,
            WM_MOUSEMOVE = 0x0200,
            WM_MOUSEWHEEL = 0x020A,
            WM_RBUTTONDOWN = 0x0204,
            WM_RBUTTONUP = 0x0205,
            WM_MOUSELEAVE = 0x02A3,
        }

        private GlobalMouseHook()
        {
        }

        public static event System.Windows.Forms.MouseEventHandler MouseMove
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                _appHandlers.AddHandler(_mouseMoveKey, value);
                IncreaseAppRefCount();
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                // Snapshot the combined delegate so the count drops only when RemoveHandler really
                // removed something; removing a handler that was never added leaves the delegate
                // and the filter registration unchanged.
                System.Delegate before = _appHandlers[_mouseMoveKey];
                _appHandlers.RemoveHandler(_mouseMoveKey, value);
                if (!ReferenceEquals(before, _appHandlers[_mouseMoveKey]))
                    DecreaseAppRefCount();
            }
        }
        public static event System.Windows.Forms.MouseEventHandler MouseWheel
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                _appHandlers.AddHandler(_mouseWheelKey, value);
                IncreaseAppRefCount();
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                System.Delegate before = _appHandlers[_mouseWheelKey];
                _appHandlers.RemoveHandler(_mouseWheelKey, value);
                if (!ReferenceEquals(before, _appHandlers[_mouseWheelKey]))
                    DecreaseAppRefCount();
            }
        }

        public static event System.Windows.Forms.MouseEventHandler MouseButton
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                _appHandlers.AddHandler(_mouseButtonKey, value);
                IncreaseAppRefCount();
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                System.Delegate before = _appHandlers[_mouseButtonKey];
                _appHandlers.RemoveHandler(_mouseButtonKey, value);
                if (!ReferenceEquals(before, _appHandlers[_mouseButtonKey]))
                    DecreaseAppRefCount();
            }
        }


        private void FireMouseMove(System.Windows.Forms.MouseButtons button,
            int clicks, int x, int y, int delta)
        {
            // Skips the call when all five values match the last fired move; e.g. a WM_MOUSELEAVE
            // at the same spot as the preceding WM_MOUSEMOVE fires nothing. The remembered values
            // update whenever this block runs, even with no handlers subscribed.
            if (_lastFiredButton != button ||
                _lastFiredClicks != clicks ||
                _lastFiredX != x ||
                _lastFiredY != y ||
                _lastFiredDelta != delta)
            {
                FireMouseEvent(_mouseMoveKey, button, clicks, x, y, delta);

                this._lastFiredButton = button;
                this._lastFiredClicks = clicks;
                this._lastFiredX = x;
                this._lastFiredY = y;
                this._lastFiredDelta = delta;
            }
        }

        private void FireMouseWheel(System.Windows.Forms.MouseButtons button,
            int clicks, int x, int y, int delta)
        {
            FireMouseEvent(_mouseWheelKey, button, clicks, x, y, delta);
        }

        private void FireMouseButton(System.Windows.Forms.MouseButtons button,
             int clicks, int x, int y, int delta)
        {
            FireMouseEvent(_mouseButtonKey, button, clicks, x, y, delta);
        }

        /// <summary>
        /// Invokes every handler combined under eventKey, with this instance as sender and new
        /// MouseEventArgs; DynamicInvoke wraps any handler exception in a
        /// TargetInvocationException.
        /// </summary>
        private void FireMouseEvent(object eventKey,
            System.Windows.Forms.MouseButtons button,
            int clicks, int x, int y, int delta)
        {
            System.Delegate handler = _appHandlers[eventKey];
            if (handler != null)
            {
                object[] arg = new object[2];
                arg[0] = this;
                arg[1] = new System.Windows.Forms.MouseEventArgs(button, clicks, x, y, delta);

                (handler as System.Delegate).DynamicInvoke(arg);
            }
        }

        /// <summary>
        /// Called only after a removal changed the delegate; reaching zero unregisters the filter.
        /// </summary>
        private static void DecreaseAppRefCount()
        {
            _appRegistrationCount--;
            if (_appRegistrationCount == 0)
            {
                System.Windows.Forms.Application.RemoveMessageFilter(Instance);
            }
        }
        private static void IncreaseAppRefCount()
        {
            // Only the step from 0 to 1 registers the filter, so it is added once however many
            // handlers or events subscribe.
            if (_appRegistrationCount == 0)
            {
                System.Windows.Forms.Application.AddMessageFilter(Instance);
            }
            _appRegistrationCount++;
        }
        #region IMessageFilter Members
        /// <summary>
        /// Returns false for every message, so Windows Forms still delivers it to its target
        /// control.
        /// </summary>
        public bool PreFilterMessage(ref System.Windows.Forms.Message m)
        {
            switch (m.Msg)
            {
                case (int)MouseMessages.WM_MOUSEMOVE:
                    // Button state and position come from Control's current-state properties in
                    // screen coordinates, not from the message's lParam; clicks is always 0.
                    this.FireMouseMove(System.Windows.Forms.Control.MouseButtons,
                        0,
                        System.Windows.Forms.Control.MousePosition.X,
                        System.Windows.Forms.Control.MousePosition.Y,
                        0);
                    break;
                case (int)MouseMessages.WM_MOUSELEAVE:
                    this.FireMouseMove(System.Windows.Forms.Control.MouseButtons,
                        0,
                        System.Windows.Forms.Control.MousePosition.X,
                        System.Windows.Forms.Control.MousePosition.Y,
                        0);
                    break;
                case (int)MouseMessages.WM_MOUSEWHEEL:
                    Int64 wParam = (Int64)m.WParam;
                    // The wheel delta is the signed high word of wParam; e.g. wParam 0xFF880000
                    // gives high word 0xFF88, which as a short is -120.
                    int delta = unchecked((short)(wParam >> 16));
                    this.FireMouseWheel(System.Windows.Forms.Control.MouseButtons,
                        0,
                        System.Windows.Forms.Control.MousePosition.X,
                        System.Windows.Forms.Control.MousePosition.Y,
                        delta);
                    break;
                // Left and right button down and up all raise MouseButton; the args carry only
                // Control.MouseButtons at that moment, not which message arrived. Other button
                // messages are not handled here.
                case (int)MouseMessages.WM_LBUTTONDOWN:
                case (int)MouseMessages.WM_LBUTTONUP:
                case (int)MouseMessages.WM_RBUTTONDOWN:
                case (int)MouseMessages.WM_RBUTTONUP:
                    this.FireMouseButton(System.Windows.Forms.Control.MouseButtons,
                        0,
                        System.Windows.Forms.Control.MousePosition.X,
                        System.Windows.Forms.Control.MousePosition.Y,
                        0);
                    break;
            }
            return false;
        }
        #endregion
    }
}
