/*
 * Wraps one native joystick pointer. The constructor stores it and calls InitializeJoystick.
 * Acquire reports success only when AcquireJoystick returns 1. Dispose(true) frees the callback
 * GCHandle if it is allocated, releases the joystick, nulls the pointer and sets m_disposed, so
 * repeat calls do nothing. Dispose(false) releases and nulls the pointer without checking or
 * setting m_disposed.
 */
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace VideoOS.DirectXMW.DirectInputMW;

public partial class JoystickMW : System.IDisposable
{
	/// <summary>
	/// Freed during managed disposal, and only when IsAllocated is true.
	/// </summary>
	private GCHandle m_JoystickObjectsCallbackHandle;

	private System.Guid m_id;

	private string m_productName;

	/// <summary>
	/// Nulled after every release, so later calls pass null to the native forwarders.
	/// </summary>
	private unsafe NativeJoystick* m_nativeJoystick;

	private List<DeviceInput> m_deviceInputs;

	private bool m_disposed;

	public System.Guid Id
	{
		get
		{
			return m_id;
		}
		set
		{
			m_id = value;
		}
	}

	public string ProductName
	{
		get
		{
			return m_productName;
		}
		set
		{
			m_productName = value;
		}
	}

	private unsafe void CleanupNativeMemory()
	{
		// m_disposed makes the whole release run only once.
		if (!m_disposed)
		{
			if (m_JoystickObjectsCallbackHandle.IsAllocated)
			{
				m_JoystickObjectsCallbackHandle.Free();
			}
			Module1.ReleaseJoystick(m_nativeJoystick);
			m_nativeJoystick = null;
			m_disposed = true;
		}
	}

	private unsafe void CleanupUnmanaged()
	{
		Module1.ReleaseJoystick(m_nativeJoystick);
		m_nativeJoystick = null;
	}

	public unsafe JoystickMW(NativeJoystick* nativeJoystick)
	{
		m_nativeJoystick = nativeJoystick;
		Module1.InitializeJoystick(nativeJoystick);
		m_disposed = false;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe bool Acquire()
	{
		int num = Module1.AcquireJoystick(m_nativeJoystick);
		// Any return value other than 1 counts as failure.
		return num == 1;
	}

	[HandleProcessCorruptedStateExceptions]
	protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposingManagedResources)
	{
		// Only the managed path sets m_disposed; the unmanaged path always calls ReleaseJoystick.
		if (disposingManagedResources)
		{
			CleanupNativeMemory();
			return;
		}
		CleanupUnmanaged();
	}

	public void Dispose()
	{
		Dispose(true);
		System.GC.SuppressFinalize(this);
	}
}
