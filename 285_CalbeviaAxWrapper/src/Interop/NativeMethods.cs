/*
 * Wraps Win32 calls for key state, thread ids, registered window messages, get-message hooks,
 * thread messages, window ancestors and SendMessage. When the OS is not Win32NT, the thread,
 * message and hook calls are emulated in managed code. The emulation records each thread's
 * synchronization context the first time GetCurrentThreadId runs on it, numbers registered
 * messages from 0xC000, and keeps hooks in a table. PostThreadMessage posts to the target thread's
 * context, which then calls every hook set for that thread. A thread must therefore call
 * GetCurrentThreadId while it has a context before other threads can post to it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;

namespace Calbevia.AxWrapper.Interop
{
	internal static class NativeMethods
	{
		/// <summary>
		/// This is the high bit of GetKeyState's result, and a key is down when (GetKeyState(vk)
		/// &amp; KEY_PRESSED) != 0. unchecked is needed because 0x8000 does not fit in a positive
		/// short.
		/// </summary>
		internal const short KEY_PRESSED = unchecked((short)0x8000);

		[DllImport("user32.dll", EntryPoint = "GetKeyState")]
		internal static extern short GetKeyState(int nVirtKey);

		/// <summary>
		/// The hooks that SynchronizedComponent sets on its owning thread to run pending calls when
		/// its registered message arrives. Where there is no Win32 (Mono on Linux), a thread's
		/// message goes to its hook through the synchronization context that the thread had when
		/// its id was first asked for, as a get-message hook gets it (HC_ACTION, PM_REMOVE, a MSG).
		/// </summary>
		internal enum HookType
		{
			WH_GETMESSAGE = 3,
		}

		/// <summary>
		/// Native code keeps only a function pointer to this delegate, so the caller must keep the
		/// delegate referenced for as long as the hook is set.
		/// </summary>
		internal delegate IntPtr HookProc(int code, IntPtr wParam, IntPtr lParam);

		/// <summary>
		/// Checked once, when the class is first used, and it selects native or emulated behaviour
		/// in each wrapper below.
		/// </summary>
		private static readonly bool IsWin32 = Environment.OSVersion.Platform == PlatformID.Win32NT;

		/// <summary>
		/// Used only by the emulation. It maps a thread id to the first context seen on that
		/// thread, and entries are added but never replaced or removed.
		/// </summary>
		private static readonly Dictionary<uint, SynchronizationContext> ThreadContexts = new Dictionary<uint, SynchronizationContext>();

		/// <summary>
		/// Used only by the emulation. It maps a hook handle to the thread id and callback the hook
		/// was set with.
		/// </summary>
		private static readonly Dictionary<IntPtr, KeyValuePair<uint, HookProc>> Hooks = new Dictionary<IntPtr, KeyValuePair<uint, HookProc>>();

		/// <summary>
		/// Used only by the emulation. A name's position in this list gives its message number.
		/// </summary>
		private static readonly List<string> WindowMessages = new List<string>();

		internal static uint GetCurrentThreadId()
		{
			if (IsWin32) return Win32GetCurrentThreadId();
			// The managed thread id is used in place of an OS thread id, so ids from the two paths
			// are not interchangeable.
			var threadId = (uint) Thread.CurrentThread.ManagedThreadId;
			// A thread is recorded only if it has a context at the time of the call; a later call
			// can still record it, and the first context recorded is kept.
			lock (ThreadContexts)
				if (!ThreadContexts.ContainsKey(threadId) && SynchronizationContext.Current != null)
					ThreadContexts[threadId] = SynchronizationContext.Current;
			return threadId;
		}

		internal static int RegisterWindowMessage(string lpString)
		{
			if (IsWin32) return Win32RegisterWindowMessage(lpString);
			lock (WindowMessages)
			{
				// A repeated name gets the same number: registering "A", then "B", then "A"
				// returns 0xC000, 0xC001 and 0xC000.
				if (!WindowMessages.Contains(lpString)) WindowMessages.Add(lpString);
				return 0xC000 + WindowMessages.IndexOf(lpString);
			}
		}

		internal static IntPtr SetWindowsHookEx(HookType idHook, HookProc lpfn, IntPtr hMod, uint dwThreadId)
		{
			if (IsWin32) return Win32SetWindowsHookEx(idHook, lpfn, hMod, dwThreadId);
			lock (Hooks)
			{
				// The first hook gets handle 1, so a handle is never IntPtr.Zero. hMod is not used
				// in the emulation.
				var hook = new IntPtr(Hooks.Count + 1);
				Hooks[hook] = new KeyValuePair<uint, HookProc>(dwThreadId, lpfn);
				return hook;
			}
		}

		internal static bool UnhookWindowsHookEx(IntPtr hhk)
		{
			if (IsWin32) return Win32UnhookWindowsHookEx(hhk);
			lock (Hooks)
				return Hooks.Remove(hhk);
		}

		internal static IntPtr CallNextHookEx(IntPtr hhk, int nCode, IntPtr wParam, IntPtr lParam)
		{
			// The emulation has no hook chain, so it returns zero.
			return IsWin32 ? Win32CallNextHookEx(hhk, nCode, wParam, lParam) : IntPtr.Zero;
		}

		internal static bool PostThreadMessage(uint idThread, int msg, IntPtr wParam, IntPtr lParam)
		{
			if (IsWin32) return Win32PostThreadMessage(idThread, msg, wParam, lParam);
			SynchronizationContext context;
			// Returns false without delivering anything when the target thread was never recorded
			// by GetCurrentThreadId.
			lock (ThreadContexts)
				if (!ThreadContexts.TryGetValue(idThread, out context)) return false;
			// Delivery is asynchronous: the hooks run later on the target context, and true means
			// only that the call was posted.
			context.Post(state =>
			{
				HookProc[] procs;
				lock (Hooks)
					procs = Hooks.Values.Where(hook => hook.Key == idThread).Select(hook => hook.Value).ToArray();
				// The buffer copies the start of a MSG, with hwnd at offset 0 and message at
				// offset IntPtr.Size. Only the message field is written.
				var message = Marshal.AllocHGlobal(IntPtr.Size * 2);
				Marshal.WriteInt32(message, IntPtr.Size, msg);
				// Code 0 and wParam 1 are HC_ACTION and PM_REMOVE, as a get-message hook receives
				// them. The buffer is freed once every hook has returned, so no hook may keep the
				// pointer.
				try { foreach (var proc in procs) proc(0, new IntPtr(1), message); }
				finally { Marshal.FreeHGlobal(message); }
			}, null);
			return true;
		}

		[DllImport("kernel32.dll", EntryPoint = "GetCurrentThreadId")]
		private static extern uint Win32GetCurrentThreadId();

		[DllImport("user32.dll", EntryPoint = "RegisterWindowMessage", CharSet = CharSet.Unicode, SetLastError = true)]
		private static extern int Win32RegisterWindowMessage(string lpString);

		[DllImport("user32.dll", EntryPoint = "SetWindowsHookEx", SetLastError = true)]
		private static extern IntPtr Win32SetWindowsHookEx(HookType idHook, HookProc lpfn, IntPtr hMod, uint dwThreadId);

		[DllImport("user32.dll", EntryPoint = "UnhookWindowsHookEx", SetLastError = true)]
		private static extern bool Win32UnhookWindowsHookEx(IntPtr hhk);

		[DllImport("user32.dll", EntryPoint = "CallNextHookEx")]
		private static extern IntPtr Win32CallNextHookEx(IntPtr hhk, int nCode, IntPtr wParam, IntPtr lParam);

		[DllImport("user32.dll", EntryPoint = "PostThreadMessage", SetLastError = true)]
		private static extern bool Win32PostThreadMessage(uint idThread, int msg, IntPtr wParam, IntPtr lParam);

		/// <summary>
		/// The values match GA_PARENT, GA_ROOT and GA_ROOTOWNER.
		/// </summary>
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
			// The first command-line element is the program's own file name.
			get { return Environment.GetCommandLineArgs()[0]; }
		}

	}
}
