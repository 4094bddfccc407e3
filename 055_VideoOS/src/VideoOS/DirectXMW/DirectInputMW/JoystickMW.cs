using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace VideoOS.DirectXMW.DirectInputMW
{
	public partial class JoystickMW
	{
		/// <summary>
		/// The axes, sliders and buttons of the joystick, in the order the device reports them.
		/// </summary>
		public unsafe List<DeviceInput> GetDeviceInputs()
		{
			// Held by the handle like the manager's callback; CleanupNativeMemory frees it.
			if (!m_JoystickObjectsCallbackHandle.IsAllocated)
			{
				m_JoystickObjectsCallbackHandle = GCHandle.Alloc(new JoystickObjectsCallbackDelegate(AddDeviceInput));
			}
			m_deviceInputs = new List<DeviceInput>();
			IntPtr callback = Marshal.GetFunctionPointerForDelegate((JoystickObjectsCallbackDelegate)m_JoystickObjectsCallbackHandle.Target);
			int hr = Module1.EnumerateJoystickObjects(m_nativeJoystick, callback);
			GC.KeepAlive(this);
			if (hr < 0)
			{
				throw new InputLostException(string.Format("Joystick inputs could not be read (0x{0:X8})", hr));
			}
			return m_deviceInputs;
		}

		/// <summary>
		/// Reads the joystick: its axes and two sliders into state, and the value of each of its
		/// buttons (128 or more means pressed) appended to buttons.
		/// </summary>
		/// <exception cref="InputLostException">The joystick does not answer, as when it is unplugged.</exception>
		public unsafe void GetCurrentState(JoystickState state, List<byte> buttons)
		{
			DIJOYSTATE2 nativeState;
			int hr = Module1.GetJoystickState(m_nativeJoystick, &nativeState);
			GC.KeepAlive(this);
			if (hr < 0)
			{
				throw new InputLostException(string.Format("Joystick input lost (0x{0:X8})", hr));
			}
			// DIJOYSTATE2 starts with the six axes and the two sliders as 32-bit values; the 128
			// button bytes follow the four point-of-view hats.
			int* axes = (int*)&nativeState;
			state.X = axes[0];
			state.Y = axes[1];
			state.Z = axes[2];
			state.Rx = axes[3];
			state.Ry = axes[4];
			state.Rz = axes[5];
			state.SliderA = axes[6];
			state.SliderB = axes[7];
			byte* buttonValues = (byte*)&nativeState + 48;
			for (int i = 0; i < 128; i++)
			{
				buttons.Add(buttonValues[i]);
			}
		}

		private unsafe void AddDeviceInput(int id, _GUID objectTypeId, char* name)
		{
			DeviceInput input;
			input.Id = id;
			input.TypeId = *(Guid*)&objectTypeId;
			input.Name = new string(name);
			m_deviceInputs.Add(input);
		}
	}
}
