using System;
using System.Diagnostics;
using System.Windows;
using VideoOS.RemoteClient.Application.resources;
using VideoOS.Common.Definition;
using VideoOS.UI.Common.WPF.Utils.MessageBox;

namespace VideoOS.RemoteClient.Application.Common.Utils
{
	/// <summary>
	/// Utility for drag & drop functionality.
	/// </summary>
	public static class DragDropHelper
	{
		/// <summary>
		/// int.MinValue means no broadcast has been seen yet, which
		/// IsDropTargetSmartClientSameProcess treats as same-process.
		/// </summary>
		private static int _lastDropTargetSmartClientProcessId = int.MinValue;

		private static uint __dropTargetSmartClientProcessIdMessageId = 0;
		/// <summary>
		/// Returns message id that is used to check if drag & drop is handled in the same process
		/// </summary>
		public static uint DropTargetSmartClientProcessIdMessageId
		{
			get
			{
				// Registration is lazy and cached. Every process registering the same string gets
				// the same id, which is what lets running instances recognise each other's
				// broadcasts.
				if (__dropTargetSmartClientProcessIdMessageId == 0)
				{
					__dropTargetSmartClientProcessIdMessageId = NativeMethods.RegisterWindowMessage("VideoOS.DropTargetSmartClientProcessIdMessageIdKey");
				}
				return __dropTargetSmartClientProcessIdMessageId;
			}
		}

		/// <summary>
		/// Calls DragDrop.DoDragDrop with exception handling. e.g. DragDropInProgressException
		/// </summary>
		public static DragDropEffects DoDragDropSafe(DependencyObject dragSource, Object data, DragDropEffects allowedEffects)
		{
			try
			{
				return System.Windows.DragDrop.DoDragDrop(dragSource, data, allowedEffects);
			}
			catch (System.Runtime.InteropServices.COMException)
			{
				WpfMessageBox.Show(System.Windows.Application.Current.MainWindow, Strings.DragOperationAlreadyInProgressMessage, Strings.DragOperationAlreadyInProgressTitle, WpfMessageBoxButton.OK, WpfMessageBoxImage.Warning);
			}
			catch (Exception)
			{
				// Ignore other exceptions
			}
			return DragDropEffects.None;
		}

		/// <summary>
		/// Returns true if only one smart client of same instance exists or if last drag & drop was performed in the same process
		/// </summary>
		public static bool IsDropTargetSmartClientSameProcess()
		{
			return _lastDropTargetSmartClientProcessId == int.MinValue || Process.GetCurrentProcess().Id == _lastDropTargetSmartClientProcessId;
		}

		/// <summary>
		/// Function to process drop target smart client process id message.
		/// Stores the process id of the smart client performing the drop operation.
		/// </summary>
		public static void ProcessDropTargetSmartClientProcessId(IntPtr wParam, IntPtr lParam)
		{
			// The sender puts its process id in lParam; wParam is unused.
			_lastDropTargetSmartClientProcessId = lParam.ToInt32();
		}

		/// <summary>
		/// Called when starting a drag operation to notify other smart clients
		/// about which smart client process performs the drag operation. 
		/// </summary>
		public static void BroadcastDropTargetSmartClientProcessId()
		{
			int processId = Process.GetCurrentProcess().Id;
			// Skips the broadcast when this process was already the last one announced, so
			// repeated drags send no extra window messages.
			if (_lastDropTargetSmartClientProcessId == processId)
			{
				return;
			}
			// The id is recorded only when PostMessage succeeds, so a failed broadcast is retried
			// on the next drag.
			if (NativeMethods.PostMessage(NativeMethods.HWND_BROADCAST, DropTargetSmartClientProcessIdMessageId, IntPtr.Zero, new IntPtr(processId)) != IntPtr.Zero)
			{
				_lastDropTargetSmartClientProcessId = processId;
			}
		}
	}

		static class NativeMethods
	{
        [System.Runtime.InteropServices.DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
		public static extern IntPtr PostMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

        [System.Runtime.InteropServices.DllImport("user32.dll", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
		public static extern uint RegisterWindowMessage(string lpString);

		// ReSharper disable once InconsistentNaming
		public static IntPtr HWND_BROADCAST = new IntPtr(0xFFFF);
	}
}
