/*
 * Supports loading and unloading of a mixed native and managed module. Load progress and guard
 * flags sit in fixed-address statics. The error message for a failed load is kept in a GCHandle
 * whose IntPtr is written into a native slot, and a failure is thrown as ModuleLoadException.
 * LoadNativeModule raises the shared counter bz before calling ey. HandleLoadFailure, on failure,
 * or OnProcessUnload, on unload, lowers it again and runs the app exit callback. The rest are
 * native runtime and kernel imports plus thin forwarders to DirectInputDevice.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using CrtImplementationDetails;
using DirectInputNative;
using b;
using std;

internal partial class Module1
{
	/// <summary>
	/// FixedAddressValueType keeps each of these statics at one address for its whole lifetime, so
	/// a pointer to one stays valid; each Reset method below sets one back to its start value.
	/// </summary>
	[FixedAddressValueType]
	internal static Progress.State MainProgressState;

	[FixedAddressValueType]
	internal static bool IsStartupComplete;

	[FixedAddressValueType]
	internal static Progress.State ExitProgressState;

	[FixedAddressValueType]
	internal static Progress.State UnloadProgressState;

	/// <summary>
	/// Set to 1 by Interlocked.Exchange in OnProcessUnload, so its body runs only once until
	/// ResetHandlerEntered clears this.
	/// </summary>
	[FixedAddressValueType]
	internal static int HandlerEntered;

	/// <summary>
	/// While this is 0, OnProcessUnload returns without doing anything.
	/// </summary>
	[FixedAddressValueType]
	internal static int UnloadRegistered;

	[FixedAddressValueType]
	internal static Progress.State InitProgressState;

	/// <summary>
	/// Set to 32 by _initatexit_app_domain: 256 bytes / 8-byte function pointers = 32 entries.
	/// </summary>
	[FixedAddressValueType]
	internal static ulong __exit_list_size_app_domain;

	/// <summary>
	/// Begin and end both start at the same encoded pointer, which marks the list as empty.
	/// </summary>
	[FixedAddressValueType]
	internal unsafe static delegate*<void>* __onexitbegin_app_domain;

	[FixedAddressValueType]
	internal unsafe static delegate*<void>* __onexitend_app_domain;

	/// <summary>
	/// Counts IncrementStateRef calls since the stored handle was created; DecrementStateRef calls
	/// fq when it drops to zero.
	/// </summary>
	[FixedAddressValueType]
	internal static int StateRefCount;

	[FixedAddressValueType]
	internal unsafe static void* StoredHandle;

	/// <summary>
	/// Only _Ptr is freed, through delete and so DirectInputDevice.Free; _Cont and count are not
	/// read.
	/// </summary>
	internal unsafe static void DeleteBuffer(NativeValueB* _Cont, char* _Ptr, ulong count)
	{
		delete(_Ptr);
	}

	internal unsafe static int CopyNativeString(NativeBuffer* _Dest, sbyte* _Source)
	{
		// strcpy_s treats the destination as 260 bytes, so the source plus its terminator must
		// fit: at most 259 characters.
		return strcpy_s((sbyte*)_Dest, 260uL, _Source);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsNativeShutdownPending()
	{
		// Example: dllmain reason 1 with vcclrit reason uint.MaxValue gives false; a dllmain
		// reason of 2 gives true.
		return __native_dllmain_reason == uint.MaxValue || __native_vcclrit_reason != uint.MaxValue || (__native_dllmain_reason != 1 && __native_dllmain_reason != 0);
	}

	internal static void ThrowNestedModuleLoadException(Exception innerException, Exception nestedException)
	{
		// nestedException is null when the later failure was not an Exception.
		throw new ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
	}

	internal static void ThrowModuleLoadError(string errorMessage)
	{
		throw new ModuleLoadException(errorMessage);
	}

	internal static void ThrowModuleLoadError(string errorMessage, Exception innerException)
	{
		throw new ModuleLoadException(errorMessage, innerException);
	}

	internal static void RegisterUninitializeHandler(EventHandler handler)
	{
		ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
	}

	/// <summary>
	/// cookie is ignored and the result is always 0.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static int ExitCallbackStub(void* cookie)
	{
		System.GC.KeepAlive(int.MaxValue);
		return 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	[SecuritySafeCritical]
	internal static bool ShouldRunExitCleanup()
	{
		// Returns true when eg() is true and bu is false. Otherwise it needs eh() true, bx false
		// and __native_startup_state equal to 0.
		if (!eg() || bu)
		{
			if (eh())
			{
				if (!bx)
				{
					return (int)__native_startup_state == 0;
				}
				return false;
			}
			return false;
		}
		return true;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsModuleLoaded()
	{
		return bw;
	}

	internal static void ResetUnloadRegistered()
	{
		UnloadRegistered = 0;
	}

	internal static void ResetHandlerEntered()
	{
		HandlerEntered = 0;
	}

	internal static void ResetStartupComplete()
	{
		IsStartupComplete = false;
	}

	internal static void ResetMainProgressState()
	{
		MainProgressState = Progress.State.NotStarted;
	}

	internal static void ResetUnloadProgressState()
	{
		UnloadProgressState = Progress.State.NotStarted;
	}

	internal static void ResetInitProgressState()
	{
		InitProgressState = Progress.State.NotStarted;
	}

	internal static void ResetExitProgressState()
	{
		ExitProgressState = Progress.State.NotStarted;
	}

	[SecurityCritical]
	internal unsafe static void InitializeDefaultAppDomain(LanguageSupport* support)
	{
		// The message is set before ek runs, so if ek throws, GetHandleMessage reports this stage;
		// the slot must already hold a handle from CreateHandleSlot.
		SetHandleMessage((NativeHandleSlot*)support, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
		ek();
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static void RegisterUnloadEvents(LanguageSupport* support)
	{
		SetHandleMessage((NativeHandleSlot*)support, "The C++ module failed to load during registration for the unload events.\n");
		// Adds OnProcessUnload to the ModuleUninitializer singleton.
		RegisterUninitializeHandler(OnProcessUnload);
	}

	[SecurityCritical]
	internal static void RunAppExitCallback()
	{
		_app_exit_callback();
	}

	[SecurityCritical]
	internal unsafe static int ExitCallback(void* cookie)
	{
		// _cexit runs only while cc is set, and cc is then cleared, so a second call skips the C
		// runtime exit and the state reset.
		_exit_callback();
		bu = false;
		if (cc)
		{
			_cexit();
			__native_startup_state = __enative_startup_state.__uninitialized;
			cc = false;
		}
		bx = false;
		return 0;
	}

	[SecurityCritical]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[PrePrepareMethod]
	internal static void OnProcessUnload(object source, EventArgs arguments)
	{
		// Both checks must pass: UnloadRegistered nonzero, and this is the first caller to swap
		// HandlerEntered from 0 to 1.
		if (UnloadRegistered != 0 && Interlocked.Exchange(ref HandlerEntered, 1) == 0)
		{
			// The decrement happens before the exit callback, but fb runs after it and only for
			// the call that brings bz to zero; for example, bz 2 becomes 1 and fb is skipped.
			bool isLast = Interlocked.Decrement(ref bz) == 0;
			RunAppExitCallback();
			if (isLast)
			{
				fb();
			}
		}
	}

	[SecurityCritical]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[DebuggerStepThrough]
	internal unsafe static void HandleLoadFailure(LanguageSupport* support, Exception innerException)
	{
		// Undoes the bz increment from LoadNativeModule the same way OnProcessUnload does, but
		// with no guard flags.
		try
		{
			bool isLast = Interlocked.Decrement(ref bz) == 0;
			RunAppExitCallback();
			if (isLast)
			{
				fb();
			}
		}
		catch (Exception nestedException)
		{
			ThrowNestedModuleLoadException(innerException, nestedException);
		}
		catch
		{
			// The bare catch takes thrown objects that do not derive from Exception, so no nested
			// exception can be passed.
			ThrowNestedModuleLoadException(innerException, null);
		}
	}

	[SecurityCritical]
	internal unsafe static LanguageSupport* CreateHandleSlot(LanguageSupport* support)
	{
		// Must run before SetHandleMessage or GetHandleMessage on this slot; FreeHandleSlot
		// releases it.
		AllocateGcHandle((NativeHandleSlot*)support);
		return support;
	}

	[SecurityCritical]
	internal unsafe static void FreeHandleSlot(LanguageSupport* support)
	{
		FreeGcHandle((NativeHandleSlot*)support);
	}

	[SecurityCritical]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[DebuggerStepThrough]
	internal unsafe static void LoadNativeModule(LanguageSupport* support)
	{
		// Set only once bz has been incremented, so the catch blocks undo the increment only when
		// it happened.
		bool flag = false;
		RuntimeHelpers.PrepareConstrainedRegions();
		try
		{
			SetHandleMessage((NativeHandleSlot*)support, "The C++ module failed to load.\n");
			RuntimeHelpers.PrepareConstrainedRegions();
			// The increment and flag sit in the finally of an empty try in a constrained region,
			// so an asynchronous abort cannot land between them.
			try
			{
			}
			finally
			{
				Interlocked.Increment(ref bz);
				flag = true;
			}
			ey(support);
		}
		catch (Exception ex)
		{
			if (flag)
			{
				// If HandleLoadFailure itself throws, its nested exception escapes instead of the
				// ModuleLoadException below.
				HandleLoadFailure(support, ex);
			}
			// The message is the last one stored by SetHandleMessage, which is "failed to load"
			// unless a later stage replaced it.
			ThrowModuleLoadError(GetHandleMessage((NativeHandleSlot*)support), ex);
		}
		catch
		{
			if (flag)
			{
				HandleLoadFailure(support, null);
			}
			ThrowModuleLoadError(GetHandleMessage((NativeHandleSlot*)support), null);
		}
	}

	[SecuritySafeCritical]
	[DebuggerStepThrough]
	internal unsafe static NativeHandleSlot* AllocateGcHandle(NativeHandleSlot* slot)
	{
		// The handle starts with a null target; its IntPtr is written as 64 bits into the first 8
		// bytes of the slot.
		IntPtr intPtr = (IntPtr)GCHandle.Alloc(null);
		*(long*)slot = (long)intPtr;
		return slot;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void FreeGcHandle(NativeHandleSlot* slot)
	{
		IntPtr intPtr = new IntPtr(*(long*)slot);
		GCHandle handle = (GCHandle)intPtr;
		// Afterwards the slot is zeroed, and casting a zero IntPtr to GCHandle throws, so the slot
		// must be freed only once.
		handle.Free();
		*(long*)slot = 0L;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static NativeHandleSlot* SetHandleMessage(NativeHandleSlot* slot, string message)
	{
		IntPtr intPtr = new IntPtr(*(long*)slot);
		GCHandle handle = (GCHandle)intPtr;
		// Replaces any earlier message, so only the most recent stage message is kept.
		handle.Target = message;
		return slot;
	}

	[SecuritySafeCritical]
	internal unsafe static string GetHandleMessage(NativeHandleSlot* slot)
	{
		IntPtr intPtr = new IntPtr(*(long*)slot);
		GCHandle handle = (GCHandle)intPtr;
		// Returns null if no message has been set since the handle was allocated.
		return (string)handle.Target;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static ValueType GetStoredHandleValue()
	{
		// Returns the boxed GCHandle built from StoredHandle, or null when StoredHandle is null.
		if (StoredHandle != null)
		{
			IntPtr intPtr = new IntPtr(StoredHandle);
			return (ValueType)GCHandle.FromIntPtr(intPtr);
		}
		return null;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void StoreHandleValue(object value)
	{
		// StoredHandle is cleared before fo receives the value.
		StoredHandle = null;
		fo(value);
	}

	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	[SecuritySafeCritical]
	internal static bool HasStoredHandle()
	{
		return fp() != null;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static void IncrementStateRef()
	{
		// First use: with no stored handle, a new object is stored and the count restarts at 0, so
		// this call leaves it at 1.
		if (!HasStoredHandle())
		{
			StoreHandleValue(new object());
			StateRefCount = 0;
		}
		StateRefCount++;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static void DecrementStateRef()
	{
		// Going from 1 to 0 calls fq; starting from 0, it becomes -1 and fq is not called.
		StateRefCount--;
		if (StateRefCount == 0)
		{
			fq();
		}
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IncrementAndCheck()
	{
		IncrementStateRef();
		return HasStoredHandle();
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void ReleaseStateRef()
	{
		DecrementStateRef();
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static int _initatexit_m()
	{
		bool flag = true;
		int result = 0;
		// Increments the reference count on every call, whether or not allocation follows.
		if (IncrementAndCheck() == flag)
		{
			// 256 bytes hold 32 eight-byte function pointers; the pointer is kept encoded with
			// EncodePointer and must be passed through DecodePointer before use.
			IntPtr intPtr = Marshal.AllocHGlobal(256);
			ck = (delegate*<void>*)EncodePointer(intPtr.ToPointer());
			cl = ck;
			cj = 32uL;
			result = 1;
		}
		// 1 only when a stored handle exists after the increment; otherwise 0 and nothing is
		// allocated.
		return result;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static int _initatexit_app_domain()
	{
		bool flag = true;
		if (IncrementAndCheck() == flag)
		{
			IntPtr intPtr = Marshal.AllocHGlobal(256);
			__onexitbegin_app_domain = (delegate*<void>*)EncodePointer(intPtr.ToPointer());
			__onexitend_app_domain = __onexitbegin_app_domain;
			__exit_list_size_app_domain = 32uL;
		}
		// Returns 1 even when no list was allocated, unlike _initatexit_m.
		return 1;
	}

	[DebuggerStepThrough]
	internal static ModuleHandle GetThisModuleHandle()
	{
		// The handle of the module that defines ThisModule; ResolveMethodPointer resolves tokens
		// against it.
		return typeof(ThisModule).Module.ModuleHandle;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static delegate*<void*> ResolveMethodPointer(delegate*<void*> methodToken)
	{
		ModuleHandle moduleHandle = GetThisModuleHandle();
		// The pointer's value is read as a metadata token and cut to int before resolution.
		RuntimeMethodHandle runtimeMethodHandle = moduleHandle.ResolveMethodHandle((int)(nint)methodToken);
		IntPtr functionPointer = runtimeMethodHandle.GetFunctionPointer();
		return (delegate*<void*>)functionPointer.ToPointer();
	}

	/// <summary>
	/// DecodePointer and EncodePointer are the kernel pair that reverse each other; the atexit
	/// lists above are stored encoded.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	[SecurityCritical]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[DllImport("KERNEL32.dll", EntryPoint = "DecodePointer")]
	public unsafe static extern void* DecodePointer(void* Ptr);

	[SecurityCritical]
	[SuppressUnmanagedCodeSecurity]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[DllImport("MSVCR100.dll", EntryPoint = "_encoded_null", CallingConvention = CallingConvention.Cdecl)]
	public unsafe static extern void* _encoded_null();

	[SuppressUnmanagedCodeSecurity]
	[SecurityCritical]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[DllImport("KERNEL32.dll", EntryPoint = "EncodePointer")]
	public unsafe static extern void* EncodePointer(void* Ptr);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("MSVCP100.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	internal unsafe static extern void ReleaseContainerBase(_Container_base0* _Cont);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("MSVCR100.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	internal unsafe static extern void FreeNativeString(sbyte* _Source);

	[SuppressUnmanagedCodeSecurity]
	[DllImport("KERNEL32.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern int MultiByteToWideChar(uint CodePage, uint dwFlags, sbyte* lpMultiByteStr, int cbMultiByte, char* lpWideCharStr, int cchWideChar);

	[DllImport("MSVCR100.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern void FreeNativeBytes(sbyte* p0);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("MSVCR100.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	internal unsafe static extern void __CxxUnregisterExceptionObject(void* p0, int p1);

	[SuppressUnmanagedCodeSecurity]
	[DllImport("MSVCR100.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern int __CxxQueryExceptionSize();

	[SuppressUnmanagedCodeSecurity]
	[DllImport("MSVCR100.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern int __CxxDetectRethrow(void* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("MSVCR100.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	internal unsafe static extern int __CxxRegisterExceptionObject(void* p0, void* p1);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("MSVCR100.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);

	[SuppressUnmanagedCodeSecurity]
	internal unsafe static void* @new(ulong count) => DirectInputDevice.Allocate(count);

	[SuppressUnmanagedCodeSecurity]
	[DllImport("MSVCR100.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern exception* ConcatenateExceptions(exception* p0, exception* p1);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("MSVCR100.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	internal unsafe static extern void _CxxThrowException(void* p0, _s__ThrowInfo* p1);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("MSVCR100.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	internal unsafe static extern void* memmove(void* _Dst, void* _Src, ulong _Size);

	[SuppressUnmanagedCodeSecurity]
	internal unsafe static void delete(void* p0) => DirectInputDevice.Free(p0);

	[DllImport("MSVCR100.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void DisposeException(exception* p0);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("MSVCR100.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern exception* ConcatenateExceptionMessage(exception* p0, sbyte** p1);

	[DllImport("KERNEL32.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void OutputDebugStringW(char* p0);

	/// <summary>
	/// These forwarders pass the native pointer straight to DirectInputDevice and return its result
	/// unchanged.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static int GetJoystickState(NativeJoystick* _this, DIJOYSTATE2* outputState) => DirectInputDevice.GetJoystickState(_this, outputState);

	[SuppressUnmanagedCodeSecurity]
	internal unsafe static int AcquireJoystick(NativeJoystick* _this) => DirectInputDevice.AcquireJoystick(_this);

	[SuppressUnmanagedCodeSecurity]
	internal unsafe static void ReleaseJoystick(NativeJoystick* _this) => DirectInputDevice.ReleaseJoystick(_this);

	[SuppressUnmanagedCodeSecurity]
	internal unsafe static int InitializeJoystick(NativeJoystick* _this) => DirectInputDevice.InitializeJoystick(_this);

	/// <summary>
	/// The window handle is converted to IntPtr for DirectInputDevice.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static int SetCooperativeLevel(NativeManager* _this, HWND__* hWindow) => DirectInputDevice.SetCooperativeLevel(_this, (IntPtr)hWindow);

	[SuppressUnmanagedCodeSecurity]
	internal unsafe static void ReleaseManager(NativeManager* _this) => DirectInputDevice.ReleaseManager(_this);

	[SuppressUnmanagedCodeSecurity]
	internal unsafe static NativeManager* CreateManager(NativeManager* _this) => (NativeManager*)DirectInputDevice.CreateManager(_this);

	[SuppressUnmanagedCodeSecurity]
	[DllImport("MSVCR100.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern int strcpy_s(sbyte* _Dest, ulong _SizeInBytes, sbyte* _Source);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void* _getFiberPtrId();

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("MSVCR100.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	internal static extern void _amsg_exit(int p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void __security_init_cookie();

	[DllImport("KERNEL32.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern void Sleep(uint p0);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("MSVCR100.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	internal static extern void _cexit();

	[DllImport("MSVCR100.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

	[DllImport("MSVCR100.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void terminate();
}
