/*
 * Adds to the partial class Module1 a set of static fields kept at fixed addresses, and a set of
 * functions with no managed body. The rest of the class calls those functions directly with
 * pointers to native structures. The last three methods manage one object reference through a
 * GCHandle that is stored as a raw pointer in threadHandleSlot. xz stores the reference, ya reads
 * it back and yb frees it. Until xz runs, ya returns null and yb does nothing.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using NmMediaProcessing;
using std;

/// <summary>
/// Native functions and variables that the rest of Module1 calls but that its file does not
/// declare. Like the other externs of Module1 they are the engine's and the C++ runtime's native
/// code, which has no implementation without that engine (see stubs/NmMediaProcessing). The three
/// small helpers at the end are the runtime's managed thread-local slot.
/// </summary>
internal partial class Module1
{
	/// <summary>
	/// With FixedAddressValueType the field keeps one address while the program runs, so native
	/// code can hold a pointer to it without pinning.
	/// </summary>
	[FixedAddressValueType]
	internal static bool mw;

	[FixedAddressValueType]
	internal static bool nc;

	[FixedAddressValueType]
	internal static bool mz;

	[FixedAddressValueType]
	internal static bool mu;

	[FixedAddressValueType]
	internal static int mx;

	[FixedAddressValueType]
	internal unsafe static delegate*<void>* no;

	[FixedAddressValueType]
	internal unsafe static delegate*<void>* ns;

	[FixedAddressValueType]
	internal static ulong np;

	[FixedAddressValueType]
	internal static uint __scrt_native_dllmain_reason;

	[FixedAddressValueType]
	internal static __scrt_native_startup_state __scrt_current_native_startup_state;

	/// <summary>
	/// MethodImplOptions.Unmanaged marks a method with no managed body. PreserveSig passes the
	/// native return value straight through instead of turning a failure code into an exception.
	/// SuppressUnmanagedCodeSecurity skips the runtime's security stack walk on every call.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void* DeleteSequentialDecoder(CmSequentialVideoDecoder* p0, uint p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void ReleaseKeyFrameAnalyzer(NativeAnalyzerBase* p0);

	/// <summary>
	/// The four region functions share one shape: each takes a CmSimpleImageRegion pointer and
	/// returns a CmPosition pointer, which the caller reads through rather than receiving a value.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern CmSimpleImageRegion.CmPosition* GetRegionTop(CmSimpleImageRegion* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern CmSimpleImageRegion.CmPosition* GetRegionBottom(CmSimpleImageRegion* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern CmSimpleImageRegion.CmPosition* GetRegionLeft(CmSimpleImageRegion* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern CmSimpleImageRegion.CmPosition* GetRegionRight(CmSimpleImageRegion* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void DeleteBuffer(sbyte* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void pe(ao* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void* pu(ulong p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void pj(void* p0, ulong p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void rv(cn* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void sc(cs* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void ox(ae* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void pa(ae* p0, ae* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void ss(db* p0, dc* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void st(dd* p0, de* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void tz(dw* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void tr(dq* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void ts(du* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void tx(dp* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void ug(dx* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void vr(dv* p0, dv* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void xk(LanguageSupport* p0);

	/// <summary>
	/// The return is marshaled as a single byte, zero for false and anything else for true, instead
	/// of the four-byte default for bool.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static extern bool ws();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static extern bool wt();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void ww();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void xn();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void _app_exit_callback();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void _exit_callback();

	/// <summary>
	/// The object held in the thread-local slot, or null.
	/// </summary>
	[SecurityCritical]
	internal unsafe static object ya()
	{
		// A null slot means that nothing is stored or that yb has already freed the handle.
		// Otherwise the raw pointer is rebuilt into the IntPtr that xz produced, and the handle's
		// Target returns the stored object itself.
		return threadHandleSlot != null ? GCHandle.FromIntPtr(new IntPtr(threadHandleSlot)).Target : null;
	}

	/// <summary>
	/// Frees the thread-local slot's handle and empties the slot.
	/// </summary>
	[SecurityCritical]
	internal unsafe static void yb()
	{
		// Because of the null check, a second call does nothing instead of freeing an already
		// freed handle, which would throw.
		if (threadHandleSlot != null)
		{
			GCHandle.FromIntPtr(new IntPtr(threadHandleSlot)).Free();
			// Clearing the slot right after Free keeps ya from resolving a handle that no longer
			// exists.
			threadHandleSlot = null;
		}
	}

	[SecurityCritical]
	internal unsafe static void xz(object value)
	{
		// The normal handle keeps value reachable until yb frees it. Call yb before storing again,
		// because this assignment replaces the only pointer to an earlier handle. A null value
		// still allocates a handle: ya then returns null, yet yb still frees it.
		threadHandleSlot = GCHandle.ToIntPtr(GCHandle.Alloc(value)).ToPointer();
	}
}

/// <summary>
/// Marks this module for Module1.GetThisModuleHandle.
/// </summary>
internal class ThisModule
{
}
