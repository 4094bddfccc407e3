/*
 * Hosts a Windows Forms tray icon inside a WPF element, so that a right-click on the icon opens
 * the element's WPF ContextMenu. The icon is created and shown from an embedded resource during
 * BeginInit. While the menu is open, a global low-level mouse hook watches left and right button
 * presses and closes the menu when a press lands outside the menu's screen rectangle. The hook is
 * installed when the menu opens and removed when it closes, and the event handlers are detached at
 * the same point, so each right-click attaches them once.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Threading;
using VideoOS.EventServer.Util.Resources;

namespace VideoOS.Event.Server.TrayController
{
	/// <summary>
	/// Creates notification icon with context menu that behaves the same way as shell's one.
	/// </summary>
	internal class NotifyIconWrapper : FrameworkElement, IDisposable
	{
		/// <summary>
		/// These are compared with the message value the hook callback receives as its second
		/// argument.
		/// </summary>
		private readonly IntPtr _leftButtonDown = new IntPtr(0x0201);
		private readonly IntPtr _rightButtonDown = new IntPtr(0x0204);
		private const int SM_REMOTESESSION = 0x1000;
		/// <summary>
		/// Hook type passed to SetWindowsHookEx for the low-level mouse hook, matching the
		/// MouseLLHook layout read in GetHitPoint.
		/// </summary>
		private const int MouseGlobal = 14;
		private IntPtr _mouseHookHandle;
		/// <summary>
		/// The delegate is kept in a field so it stays reachable for as long as native code holds
		/// the hook.
		/// </summary>
		private NativeMethods.HookProc _hookProcRef;
		private System.Windows.Forms.NotifyIcon _notifyIcon;
		private bool _disposed;

		/// <summary>
		/// A menu that is not attached to a presentation source yields a zero-size rectangle at
		/// (0,0), which contains only that point, so almost every press counts as outside the menu.
		/// </summary>
		private static Rect GetContextMenuRect(System.Windows.Controls.ContextMenu contextMenu)
		{
			if (PresentationSource.FromVisual(contextMenu) != null)
			{
				Point leftTop = contextMenu.PointToScreen(new System.Windows.Point(0, 0));
				Point rightBottom = contextMenu.PointToScreen(new System.Windows.Point(contextMenu.ActualWidth, contextMenu.ActualHeight));

				return new Rect(leftTop, rightBottom);
			}

			return new Rect(new Point(0, 0), new Point(0, 0));
		}

		private static Point GetHitPoint(IntPtr structPointer)
		{
			var mouseHookStruct = (MouseLLHook)Marshal.PtrToStructure(structPointer, typeof(MouseLLHook));

			return new Point(mouseHookStruct.X, mouseHookStruct.Y);
		}

		private void OnContextMenuClosed(object sender, RoutedEventArgs e)
		{
			// Detaching here keeps AttachContextMenu from adding a second subscription on the next
			// right-click.
			NativeMethods.UnhookWindowsHookEx(_mouseHookHandle);
			ContextMenu.Opened -= OnContextMenuOpened;
			ContextMenu.Closed -= OnContextMenuClosed;
		}

		private void OnContextMenuOpened(object sender, RoutedEventArgs e)
		{
			using (Process process = Process.GetCurrentProcess())
			{
				using (ProcessModule mainModule = process.MainModule)
				{
					// Thread id 0 makes the hook global, so presses in other windows are seen too.
					_mouseHookHandle = NativeMethods.SetWindowsHookEx(MouseGlobal, _hookProcRef, NativeMethods.GetModuleHandle(mainModule.ModuleName), 0);
				}
			}
		}

		private IntPtr OnMouseEventProc(int code, IntPtr button, IntPtr dataPointer)
		{
			// Only button presses are checked; every event, including these, is passed on through
			// CallNextHookEx.
			if (button == _leftButtonDown || button == _rightButtonDown)
			{
				Rect hitRect = GetContextMenuRect(ContextMenu);
				Point mousePoint = GetHitPoint(dataPointer);

				if (!hitRect.Contains(mousePoint))
				{
					ContextMenuClose();
				}
			}

			return NativeMethods.CallNextHookEx(_mouseHookHandle, code, button, dataPointer);
		}

		private void ContextMenuClose()
		{
			if (NativeMethods.GetSystemMetrics(SM_REMOTESESSION))
			// This is a fix that following the microsoft standart throw to fix the bug for the SRDP sessions where the clicks are like a touch devises
			// The Context menu was closing instead of doing the command
			// https://support.microsoft.com/en-us/help/278725/a-ctxmenu-is-closed-when-you-click-a-menu-item-on-a-computer-running-t
			{
				// The sleep runs on the dispatcher thread, so the UI pauses for 400 ms before the
				// menu closes.
				ContextMenu?.Dispatcher.InvokeAsync(() =>
				{
					System.Threading.Thread.Sleep(400);
					ContextMenu.IsOpen = false;
				}, DispatcherPriority.Background);
			}
			else
			{
				ContextMenu.IsOpen = false;
			}
		}

		~NotifyIconWrapper()
		{
			Dispose(false);
		}

		/// <summary>
		/// Prepares FrameworkElement to load it defintion from style.
		/// In our case style contains NotifyIcon with its own behaviour.
		/// </summary>
		public override void BeginInit()
		{
			base.BeginInit();
			// The icon is created after the base initialisation, as soon as the element starts
			// loading from its style.
			InitializeNotifyIcon();
		}

		private void InitializeNotifyIcon()
		{
			_notifyIcon = new System.Windows.Forms.NotifyIcon();

			// This name must match the embedded resource exactly, because the icon is read from
			// that manifest stream.
			var resourceUri = Assembly.GetExecutingAssembly().GetName().Name + ".Resources.Icons.Event_server_tray_indeterminate.ico";
			_notifyIcon.Icon = new System.Drawing.Icon(Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceUri));
			_notifyIcon.MouseDown += OnMouseDown;
			_notifyIcon.Visible = true;
			// Only the callback is prepared here; the hook itself is installed when the menu
			// opens.
			InitializeNativeHooks();
		}

		public System.Windows.Forms.NotifyIcon NotifyIcon
		{
			get => _notifyIcon;
		}

		/// <summary>
		/// Shows context menu when user makes right click.
		/// </summary>
		private void OnMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == System.Windows.Forms.MouseButtons.Right)
			{
				ShowContextMenu();
			}
		}

		private void ShowContextMenu()
		{
			// Without a ContextMenu, a right-click has no effect.
			if (ContextMenu != null)
			{
				AttachContextMenu();
				ContextMenu.IsOpen = true;
			}
		}

		private void AttachContextMenu()
		{
			ContextMenu.Opened += OnContextMenuOpened;
			ContextMenu.Closed += OnContextMenuClosed;
		}

		private void InitializeNativeHooks()
		{
			_hookProcRef = OnMouseEventProc;
		}

		protected virtual void Dispose(bool disposing)
		{
			if (_disposed)
			{
				return;
			}

			// The finalizer path releases nothing, and _disposed is set only after a real dispose,
			// so Dispose can run again later.
			if (disposing)
			{
				_notifyIcon.MouseDown -= OnMouseDown;
				_notifyIcon.Visible = false;
				_notifyIcon.Icon = null;
				_notifyIcon.Dispose();
				_notifyIcon = null;
				_disposed = true;
			}
		}

		// https://docs.microsoft.com/en-us/windows/win32/winmsg/lowlevelmouseproc
		private struct MouseLLHook
		{
			/// <summary>
			/// The field order mirrors the native structure, so X and Y are the screen coordinates
			/// of the point.
			/// </summary>
			internal int X;
			internal int Y;
			internal int MouseData;
			internal int Flags;
			internal int Time;
			internal int ExtraInfo;
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
