/*
 * Declares fieldless structs whose StructLayout Size alone fixes their byte length, so managed
 * code can allocate them, point to them and pass them to native routines while their contents stay
 * reachable only from native code. Two unsafe delegate types describe callbacks that take a _GUID
 * by value and a raw char pointer, and one of them also takes a NativeJoystick pointer. The sizes
 * here have to agree with the code that uses them, such as the 16 bytes ManagerMW allocates for a
 * NativeManager.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;

namespace std
{
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	[NativeCppClass]
	[MiscellaneousBits(64)]
	[DebugInfoInPDB]
	internal struct OpaqueRecordG
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 24)]
	[MiscellaneousBits(64)]
	[NativeCppClass]
	[DebugInfoInPDB]
	internal struct bad_alloc
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 40)]
	[NativeCppClass]
	[MiscellaneousBits(64)]
	[DebugInfoInPDB]
	[UnsafeValueType]
	internal struct OpaqueRecordH
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 40)]
	[DebugInfoInPDB]
	[NativeCppClass]
	[MiscellaneousBits(64)]
	[UnsafeValueType]
	internal struct OpaqueRecordI
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 40)]
	[UnsafeValueType]
	[NativeCppClass]
	[MiscellaneousBits(64)]
	[DebugInfoInPDB]
	internal struct OpaqueRecordJ
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 24)]
	[NativeCppClass]
	[MiscellaneousBits(64)]
	[DebugInfoInPDB]
	internal struct exception
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 32)]
	[DebugInfoInPDB]
	[NativeCppClass]
	[MiscellaneousBits(64)]
	internal struct OpaqueRecordK
	{
	}
}

namespace VideoOS.DirectXMW.DirectInputMW
{
	/// <summary>
	/// Each call passes an id, a type GUID copied by value and a char pointer for the name; reading
	/// the name as a string needs unsafe code such as new string(name).
	/// </summary>
	public unsafe delegate void JoystickObjectsCallbackDelegate(int id, _GUID objectTypeId, char* name);
	/// <summary>
	/// Besides the GUID and the name pointer, the callback receives a NativeJoystick pointer whose
	/// target has no managed fields and can be used only through native calls.
	/// </summary>
	public unsafe delegate void AddJoystickCallbackDelegate(_GUID id, char* name, NativeJoystick* nativeJoystick);
}

/// <summary>
/// This is public, unlike __s_GUID of the same 16 bytes, because a public delegate may not take a
/// parameter type that is less accessible than itself.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
[MiscellaneousBits(65)]
[DebugInfoInPDB]
[UnsafeValueType]
public struct _GUID
{
}

/// <summary>
/// This is public for the same reason, as a pointer parameter type in AddJoystickCallbackDelegate.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
public struct NativeJoystick
{
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
[MiscellaneousBits(65)]
[DebugInfoInPDB]
[UnsafeValueType]
internal struct __s_GUID
{
}

[StructLayout(LayoutKind.Sequential, Size = 36)]
[NativeCppClass]
[MiscellaneousBits(65)]
[DebugInfoInPDB]
[UnsafeValueType]
internal struct _s__CatchableType
{
}

[StructLayout(LayoutKind.Sequential, Size = 36)]
[MiscellaneousBits(65)]
[NativeCppClass]
[DebugInfoInPDB]
[UnsafeValueType]
internal struct _s__RTTIBaseClassDescriptor2
{
}

[StructLayout(LayoutKind.Sequential, Size = 20)]
[MiscellaneousBits(65)]
[NativeCppClass]
[DebugInfoInPDB]
internal struct _s__RTTIClassHierarchyDescriptor
{
}

[StructLayout(LayoutKind.Sequential, Size = 36)]
[DebugInfoInPDB]
[MiscellaneousBits(65)]
[NativeCppClass]
internal struct _s__RTTICompleteObjectLocator2
{
}

[StructLayout(LayoutKind.Sequential, Size = 28)]
[NativeCppClass]
[DebugInfoInPDB]
[MiscellaneousBits(65)]
internal struct _s__ThrowInfo
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[DebugInfoInPDB]
[MiscellaneousBits(65)]
[NativeCppClass]
internal struct NativeHandleSlot
{
}

/// <summary>
/// Its 272 bytes match the DirectInput joystick state structure of the same name.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 272)]
[MiscellaneousBits( 65 )]
[NativeCppClass]
[DebugInfoInPDB]
[UnsafeValueType]
internal struct DIJOYSTATE2
{
}

/// <summary>
/// ManagerMW's constructor allocates exactly this many bytes, and its Dispose paths hand the
/// pointer to ReleaseManager.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 16)]
[MiscellaneousBits( 64 )]
[DebugInfoInPDB]
[NativeCppClass]
internal struct NativeManager
{
}

[StructLayout(LayoutKind.Sequential, Size = 20)]
[DebugInfoInPDB]
[NativeCppClass]
[MiscellaneousBits( 65 )]
internal struct NativeRecord20B
{
}

[StructLayout(LayoutKind.Sequential, Size = 20)]
[MiscellaneousBits(65)]
[NativeCppClass]
[DebugInfoInPDB]
internal struct NativeRecord20A
{
}

/// <summary>
/// ManagerMW.Initialize casts its IntPtr window handle to a pointer of this type before the native
/// call.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
[MiscellaneousBits( 65 )]
[DebugInfoInPDB]
internal struct HWND__
{
}

[StructLayout(LayoutKind.Sequential, Size = 36)]
[MiscellaneousBits(65)]
[NativeCppClass]
[DebugInfoInPDB]
[UnsafeValueType]
internal struct NativeRecord36
{
}

[StructLayout(LayoutKind.Sequential, Size = 12)]
[NativeCppClass]
[MiscellaneousBits(65)]
[DebugInfoInPDB]
internal struct NativeRecord12
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[MiscellaneousBits(65)]
[NativeCppClass]
[DebugInfoInPDB]
internal struct IUnknown
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
[MiscellaneousBits(65)]
[DebugInfoInPDB]
internal struct ICorRuntimeHost
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
[MiscellaneousBits(65)]
[DebugInfoInPDB]
internal struct ICLRRuntimeHost
{
}

[StructLayout(LayoutKind.Sequential, Size = 32)]
[MiscellaneousBits(65)]
[DebugInfoInPDB]
[NativeCppClass]
internal struct _DIDATAFORMAT
{
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
[DebugInfoInPDB]
[MiscellaneousBits(65)]
[NativeCppClass]
internal struct _EXCEPTION_POINTERS
{
}
