using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using CrtImplementationDetails;
using DirectInputNative;

/// <summary>
/// The C++ runtime's start-up state and functions that the rest of Module1 uses but that its file
/// does not declare. Like the other runtime externs of Module1 they are native code, which has no
/// implementation without that runtime (see stubs/DirectInputNative); only the module's start-up
/// and shut-down reach them. Then the DirectInput layer's two enumeration calls, which go to the
/// stand-in as the layer's other calls do, and three small helpers that keep the module's stored
/// handle.
/// </summary>
internal partial class Module1
{
	[FixedAddressValueType]
	internal static bool bu;

	[FixedAddressValueType]
	internal static bool bw;

	[FixedAddressValueType]
	internal static bool bx;

	[FixedAddressValueType]
	internal static bool cc;

	[FixedAddressValueType]
	internal static int bz;

	[FixedAddressValueType]
	internal unsafe static delegate*<void>* ck;

	[FixedAddressValueType]
	internal unsafe static delegate*<void>* cl;

	[FixedAddressValueType]
	internal static ulong cj;

	[FixedAddressValueType]
	internal static uint __native_dllmain_reason;

	[FixedAddressValueType]
	internal static uint __native_vcclrit_reason;

	[FixedAddressValueType]
	internal static __enative_startup_state __native_startup_state;

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static extern bool eg();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static extern bool eh();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void ek();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void ey(LanguageSupport* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void fb();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void _app_exit_callback();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void _exit_callback();

	/// <summary>
	/// Calls back once for each attached joystick (see AddJoystickCallbackDelegate).
	/// </summary>
	internal unsafe static int EnumerateJoysticks(NativeManager* _this, System.IntPtr addJoystickCallback)
	{
		return DirectInputDevice.EnumerateJoysticks(_this, addJoystickCallback);
	}

	/// <summary>
	/// Calls back once for each axis, slider and button of a joystick (see JoystickObjectsCallbackDelegate).
	/// </summary>
	internal unsafe static int EnumerateJoystickObjects(NativeJoystick* _this, System.IntPtr joystickObjectsCallback)
	{
		return DirectInputDevice.EnumerateJoystickObjects(_this, joystickObjectsCallback);
	}

	/// <summary>
	/// Stores value in the module's handle slot.
	/// </summary>
	[SecurityCritical]
	internal unsafe static void fo(object value)
	{
		StoredHandle = GCHandle.ToIntPtr(GCHandle.Alloc(value)).ToPointer();
	}

	/// <summary>
	/// The object in the module's handle slot, or null.
	/// </summary>
	[SecurityCritical]
	internal unsafe static object fp()
	{
		return StoredHandle != null ? GCHandle.FromIntPtr(new System.IntPtr(StoredHandle)).Target : null;
	}

	/// <summary>
	/// Frees the module's handle slot and empties it.
	/// </summary>
	[SecurityCritical]
	internal unsafe static void fq()
	{
		if (StoredHandle != null)
		{
			GCHandle.FromIntPtr(new System.IntPtr(StoredHandle)).Free();
			StoredHandle = null;
		}
	}
}

/// <summary>
/// Marks this module for Module1.GetThisModuleHandle.
/// </summary>
internal class ThisModule
{
}
