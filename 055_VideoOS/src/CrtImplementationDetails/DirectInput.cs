/*
 * Keeps a process-wide stack of shutdown handlers and wraps a native input manager in a disposable
 * managed class. ModuleUninitializer is built once by its static constructor, which subscribes one
 * method to both the domain-unload and process-exit events. AddHandler pushes handlers under a
 * shared lock, and that method invokes them under the same lock. ManagerMW owns a pointer to a
 * 16-byte native object built in its constructor and released by whichever Dispose path runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using Microsoft.VisualC;
[assembly: AssemblyVersion("1.0.0.1")]
namespace CrtImplementationDetails
{
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	[NativeCppClass]
	[MiscellaneousBits(64)]
	[DebugInfoInPDB]
	internal struct LanguageSupport
	{
	}
}
namespace CrtImplementationDetails
{
	internal class ModuleUninitializer : Stack
	{
		private static object @lock;

		internal static ModuleUninitializer _ModuleUninitializer;

		[SecurityCritical]
		static ModuleUninitializer()
		{
			// The lock must exist before the instance, since AddHandler and the unload method both
			// lock on it.
			@lock = new object();
			_ModuleUninitializer = new ModuleUninitializer();
		}

		[SecuritySafeCritical]
		internal void AddHandler(EventHandler handler)
		{
			bool lockTaken = false;
			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
				RuntimeHelpers.PrepareConstrainedRegions();
				Monitor.Enter(@lock, ref lockTaken);
				RuntimeHelpers.PrepareDelegate(handler);
				Push(handler);
			}
			finally
			{
				// lockTaken becomes true only once Monitor.Enter actually acquires the lock, so
				// this releases only a lock that is held.
				if (lockTaken)
				{
					Monitor.Exit(@lock);
				}
			}
		}

		[SecuritySafeCritical]
		private ModuleUninitializer()
		{
			EventHandler value = SingletonDomainUnload;
			AppDomain.CurrentDomain.DomainUnload += value;
			AppDomain.CurrentDomain.ProcessExit += value;
		}

		[PrePrepareMethod]
		[SecurityCritical]
		private void SingletonDomainUnload(object source, EventArgs arguments)
		{
			bool lockTaken = false;
			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
				RuntimeHelpers.PrepareConstrainedRegions();
				Monitor.Enter(@lock, ref lockTaken);
				IEnumerator enumerator = GetEnumerator();
				try
				{
					// Stack enumeration starts at the top, so handlers run in reverse order of
					// registration: if A then B were added, B runs first.
					while (enumerator.MoveNext())
					{
						((EventHandler)enumerator.Current)(source, arguments);
					}
				}
				finally
				{
					IDisposable disposable = enumerator as IDisposable;
					if (disposable != null)
					{
						disposable.Dispose();
					}
				}
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(@lock);
				}
			}
		}
	}
}
namespace VideoOS.DirectXMW.DirectInputMW
{
	public struct DeviceInput
	{
		public int Id;

		public Guid TypeId;

		public string Name;
	}

	public partial class ManagerMW : IDisposable
	{
		private unsafe NativeManager* m_nativeManager;

		private bool m_disposed;

		private GCHandle m_AddJoystickCallbackHandle;

		private List<JoystickMW> m_joysticks;

		public unsafe ManagerMW()
		{
			// The 16 bytes requested match NativeManager's declared size; if the allocation yields
			// null, m_nativeManager ends up null.
			NativeManager* nativeManager = (NativeManager*)Module1.@new(16uL);
			NativeManager* result;
			try
			{
				if (nativeManager != null)
				{
					result = Module1.CreateManager(nativeManager);
				}
				else
				{
					result = null;
				}
			}
			catch
			{
				// Frees the raw memory when CreateManager throws, then rethrows the same
				// exception.
				Module1.delete(nativeManager);
				throw;
			}

			m_nativeManager = result;
			m_disposed = false;
		}

		private unsafe void Dispose_Managed()
		{
			if (!m_disposed)
			{
				// GCHandle.Free throws on a handle that was never allocated, hence the check.
				if (m_AddJoystickCallbackHandle.IsAllocated)
				{
					m_AddJoystickCallbackHandle.Free();
				}
				Module1.ReleaseManager(m_nativeManager);

				m_nativeManager = null;
				m_disposed = true;
			}
		}

		private unsafe void Dispose_Unmanaged()
		{
			Module1.ReleaseManager(m_nativeManager);
			m_nativeManager = null;
		}

		public unsafe bool Initialize(IntPtr windowHandle)
		{
			// Returns true only when SetCooperativeLevel returns 0.
			return Module1.SetCooperativeLevel(this.m_nativeManager, (HWND__*)(void*)windowHandle) == 0;
		}

		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				Dispose_Managed();
				return;
			}
			Dispose_Unmanaged();
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
