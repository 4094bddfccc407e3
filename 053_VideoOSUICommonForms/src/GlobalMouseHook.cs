/*
 * Raises application-wide mouse move and wheel events by watching messages as they pass through
 * the Windows Forms message loop. One shared instance exists while any handler is subscribed. The
 * first subscription to either event creates it and registers it as a message filter, and removing
 * the last one disposes it, which unregisters the filter. PreFilterMessage turns move, leave and
 * wheel messages into MouseEventArgs built from the current cursor position and buttons. It drops
 * any move event that repeats the last one fired. Handlers are kept in a static list keyed per
 * event, so they outlive any one instance.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Security.Permissions;


namespace VideoOS.UI.Common.Forms
{
    public sealed class GlobalMouseHook : IMessageFilter, IDisposable
    {
        static readonly object _mouseMoveKey = new object();
        static readonly object _mouseWheelKey = new object();
        
        /// <summary>
        /// Counts subscriptions to both events together; the instance is created as this leaves
        /// zero and disposed as it returns to zero.
        /// </summary>
        static int _registrationCount;
        static EventHandlerList _handlers = new EventHandlerList();
        static GlobalMouseHook _instance;
        MouseButtons _lastFiredButton = MouseButtons.None;
        int _lastFiredClicks, _lastFiredX, _lastFiredY, _lastFiredDelta;
       
        enum MouseMessages
        {
        	WM_LBUTTONDOWN = 0x0201,
        	WM_LBUTTONUP   = 0x0202,
        	WM_MOUSEMOVE   = 0x0200,
        	WM_MOUSEWHEEL  = 0x020A,
        	WM_RBUTTONDOWN = 0x0204,
        	WM_RBUTTONUP   = 0x0205,
        	WM_MOUSELEAVE  = 0x02A3
        }
        
		public static event MouseEventHandler MouseMove {        	
        	// On a static accessor this locks on the type, so every add and remove of both events,
        	// and the count changes they make, run one at a time.
        	[MethodImpl(MethodImplOptions.Synchronized)]
			add {
				_handlers.AddHandler(_mouseMoveKey, value);
				IncreaseRefCount();
        	}

        	[MethodImpl(MethodImplOptions.Synchronized)]
        	remove {
				// Removing a handler that was never added leaves the same delegate in the list, so
				// only a changed reference lowers the count.
				Delegate before = _handlers[_mouseMoveKey];
				_handlers.RemoveHandler(_mouseMoveKey, value);
				if (!ReferenceEquals(before, _handlers[_mouseMoveKey]))
					DecreaseRefCount();
        	}
        }

		/// <summary>
		/// Called only after a handler was actually removed, so the count stays in step with the
		/// subscribed handlers.
		/// </summary>
		private static void DecreaseRefCount()
		{
			_registrationCount--;
			if (_registrationCount == 0)
			{
				_instance.Dispose();
				_instance = null;
			}
		}

		private static void IncreaseRefCount()
		{
			if (_registrationCount == 0)
			{
				_instance = new GlobalMouseHook();
			}
			_registrationCount++;
		}

        public static event MouseEventHandler MouseWheel
        {        	
        	[MethodImpl(MethodImplOptions.Synchronized)]
			add {
				_handlers.AddHandler(_mouseWheelKey, value);
				IncreaseRefCount();
        	}

        	[MethodImpl(MethodImplOptions.Synchronized)]
        	remove {
				Delegate before = _handlers[_mouseWheelKey];
				_handlers.RemoveHandler(_mouseWheelKey, value);
				if (!ReferenceEquals(before, _handlers[_mouseWheelKey]))
					DecreaseRefCount();
        	}
        }

        void FireMouseMove(MouseButtons button, int clicks, int x, int y, int delta)
		{
			// For example, a leave message at the same position and with the same buttons as the
			// last move fires nothing.
			if (_lastFiredButton != button ||
				_lastFiredClicks != clicks ||
				_lastFiredX != x ||
				_lastFiredY != y ||
				_lastFiredDelta != delta)
			{
				FireMouseEvent(_mouseMoveKey, button, clicks, x, y, delta);

				_lastFiredButton = button;
				_lastFiredClicks = clicks;
				_lastFiredX = x;
				_lastFiredY = y;
				_lastFiredDelta = delta;
			}
		}

		void FireMouseWheel(MouseButtons button, int clicks, int x, int y, int delta)
		{
			FireMouseEvent(_mouseWheelKey, button, clicks, x, y, delta);
		}

		void FireMouseEvent(object eventKey, MouseButtons button, int clicks, int x, int y, int delta)
		{
			Delegate eh = _handlers[eventKey];
			
            if (eh != null)
            {
                eh.DynamicInvoke(new object[] { this, new MouseEventArgs(button, clicks, x, y, delta) });
            }
		}

		GlobalMouseHook()
		{
			Application.AddMessageFilter(this);
		}

		public void Dispose()
		{
            Application.RemoveMessageFilter(this);
			GC.SuppressFinalize(this);
		}

		public bool PreFilterMessage(ref Message m)
		{
			switch (m.Msg)
			{
			case (int)MouseMessages.WM_MOUSEMOVE:
				// Positions come from Control.MousePosition, in screen coordinates, not from the
				// message itself.
				FireMouseMove(Control.MouseButtons, 0, Control.MousePosition.X, Control.MousePosition.Y, 0);
				break;
            case (int)MouseMessages.WM_MOUSELEAVE:
                FireMouseMove(Control.MouseButtons, 0, Control.MousePosition.X, Control.MousePosition.Y, 0);
                break;
            case (int)MouseMessages.WM_MOUSEWHEEL:
                // The delta is the signed high word of WParam's low 32 bits; for example
                // 0xFF880000 gives 0xFF88, which as a short is -120.
                Int64 wParam = (Int64)m.WParam;
                int delta = (short)(wParam >> 16); // +/- 120
                FireMouseWheel(Control.MouseButtons, 0, Control.MousePosition.X, Control.MousePosition.Y, delta);
                break;
			}

			// Returning false lets every message reach its target; the hook only observes.
			return false;
		}
    }
};
