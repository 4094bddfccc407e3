using System;
using System.Runtime.InteropServices;

namespace Calbevia.AxWrapper.Interop
{
	internal static class NativeMethods
	{
		/// <summary>
		/// GetKeyState sets the high bit of its short result while the key is down, so test with a
		/// bitwise AND against this mask.
		/// </summary>
		internal const short KEY_PRESSED = 0x1000;

		[DllImport("user32.dll", EntryPoint = "GetKeyState")]
		internal static extern short GetKeyState(int nVirtKey);

		/// <summary>
		/// The hooks that SynchronizedComponent sets on its owning thread to run pending calls when
		/// its registered message arrives.
		/// </summary>
		internal enum HookType
		{
			WH_CALLWNDPROC = 4,
		}

		internal delegate IntPtr HookProc(int code, IntPtr wParam, IntPtr lParam);

		[DllImport("kernel32.dll")]
		internal static extern uint GetCurrentThreadId();

		internal enum GetAncestorFlags
		{
			Parent = 1,
			Root = 2,
			RootOwner = 3,
		}

		[DllImport("user32.dll")]
		internal static extern IntPtr GetAncestor(IntPtr hwnd, GetAncestorFlags flags);

		[DllImport("user32.dll")]
		internal static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

		/// <summary>
		/// The file that the process was started from.
		/// </summary>
		internal static string CurrentProcessFileName
		{
			get { return Environment.GetCommandLineArgs()[0]; }
		}

		[DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		internal static extern int RegisterWindowMessage(string lpString);

		[DllImport("user32.dll", SetLastError = true)]
		internal static extern IntPtr SetWindowsHookEx(HookType idHook, HookProc lpfn, IntPtr hMod, uint dwThreadId);

		[DllImport("user32.dll", SetLastError = true)]
		internal static extern bool UnhookWindowsHookEx(IntPtr hhk);

		[DllImport("user32.dll")]
		internal static extern IntPtr CallNextHookEx(IntPtr hhk, int nCode, IntPtr wParam, IntPtr lParam);

		[DllImport("user32.dll", SetLastError = true)]
		internal static extern bool PostThreadMessage(uint idThread, int msg, IntPtr wParam, IntPtr lParam);
	}
}
