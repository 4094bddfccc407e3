using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace VideoOS.DirectXMW.DirectInputMW
{
	public partial class ManagerMW
	{
		/// <summary>
		/// The joysticks attached now, each a new JoystickMW over its native joystick; empty when
		/// none is attached.
		/// </summary>
		public unsafe List<JoystickMW> GetAttachedJoysticks()
		{
			// The callback delegate is held by the handle for the manager's lifetime, so the native
			// side can call it; Dispose frees the handle.
			if (!m_AddJoystickCallbackHandle.IsAllocated)
			{
				m_AddJoystickCallbackHandle = GCHandle.Alloc(new AddJoystickCallbackDelegate(AddJoystick));
			}
			m_joysticks = new List<JoystickMW>();
			IntPtr callback = Marshal.GetFunctionPointerForDelegate((AddJoystickCallbackDelegate)m_AddJoystickCallbackHandle.Target);
			int hr = Module1.EnumerateJoysticks(m_nativeManager, callback);
			GC.KeepAlive(this);
			if (hr < 0)
			{
				throw new COMException("Joystick enumeration failed", hr);
			}
			return m_joysticks;
		}

		private unsafe void AddJoystick(_GUID id, char* name, NativeJoystick* nativeJoystick)
		{
			JoystickMW joystick = new JoystickMW(nativeJoystick);
			joystick.Id = *(Guid*)&id;
			joystick.ProductName = new string(name);
			m_joysticks.Add(joystick);
		}
	}
}
