using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using b;
using msclr.interop.details;
using NativeProxies;
using NmBuffers;
using NmCommon;
using NmCountedPtr;
using NmError;
using NmGenericByteData;
using NmHardwareInformation;
using NmMediaProcessing;
using NmTimeStamp;
using std;
using VideoOS.Platform.MediaProcessing;

internal partial class Module1
{
	/// <summary>
	/// Set to 1 by Interlocked.Exchange in OnDomainUnload, so the unload work runs at most once
	/// until ResetUnloadStarted puts it back to 0. FixedAddressValueType keeps this static, and
	/// each one below, at a single address for the life of the domain, so native code can hold a
	/// pointer to it.
	/// </summary>
	[FixedAddressValueType]
	internal static int unloadStarted;

	/// <summary>
	/// In this code it is written only by ResetPrimaryProgress, which sets Progress.NotStarted. The
	/// other three Progress fields are handled the same way by their own Reset methods.
	/// </summary>
	[FixedAddressValueType]
	internal static Progress primaryProgress;

	[FixedAddressValueType]
	internal static Progress secondaryProgress;

	/// <summary>
	/// Gate for OnDomainUnload: while this is 0, the handler does nothing. In this code it is only
	/// ever cleared, by ResetUnloadRegistered.
	/// </summary>
	[FixedAddressValueType]
	internal static int unloadRegistered;

	/// <summary>
	/// Cleared only by ResetStartupCompleted in this code.
	/// </summary>
	[FixedAddressValueType]
	internal static bool startupCompleted;

	[FixedAddressValueType]
	internal static Progress tertiaryProgress;

	[FixedAddressValueType]
	internal static Progress quaternaryProgress;

	/// <summary>
	/// End of the per-domain exit list. _initatexit_app_domain sets it equal to the begin pointer,
	/// which is how the list starts out empty.
	/// </summary>
	[FixedAddressValueType]
	internal unsafe static delegate*<void>* __onexitend_app_domain;

	/// <summary>
	/// Holds a raw GCHandle value or null. GetThreadLocalObject rebuilds a boxed GCHandle from a
	/// non-null value, and SetThreadLocalObject resets it to null.
	/// </summary>
	[FixedAddressValueType]
	internal unsafe static void* threadHandleSlot;

	/// <summary>
	/// Nesting count shared by EnterInitLock and ExitInitLock. It returns to 0 only when a new lock
	/// object is created, and when it reaches 0 on exit, yb is called.
	/// </summary>
	[FixedAddressValueType]
	internal static int initLockDepth;

	/// <summary>
	/// Slot capacity of the per-domain exit list. It is set to 32 together with a 256-byte block,
	/// which gives 8 bytes per slot, the size of a function pointer in a 64-bit process.
	/// </summary>
	[FixedAddressValueType]
	internal static ulong __exit_list_size_app_domain;

	/// <summary>
	/// Stored in encoded form by EncodePointer, so the value has to go through DecodePointer before
	/// it can be used as an address.
	/// </summary>
	[FixedAddressValueType]
	internal unsafe static delegate*<void>* __onexitbegin_app_domain;

	/// <summary>
	/// Windows API that reverses EncodePointer within the same process. The ReliabilityContract
	/// allows it to be called inside constrained execution regions without corrupting state.
	/// </summary>
	[DllImport("KERNEL32.dll", EntryPoint = "DecodePointer")]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SuppressUnmanagedCodeSecurity]
	[SecurityCritical]
	public unsafe static extern void* DecodePointer(void* _Ptr);

	/// <summary>
	/// _initatexit_m and _initatexit_app_domain use this to store the start of each freshly
	/// allocated exit list in encoded form.
	/// </summary>
	[DllImport("KERNEL32.dll", EntryPoint = "EncodePointer")]
	[SuppressUnmanagedCodeSecurity]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SecurityCritical]
	public unsafe static extern void* EncodePointer(void* _Ptr);

	[DllImport("ucrtbase.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void _invalid_parameter_noinfo_noreturn();

	/// <summary>
	/// Declarations marked MethodImplOptions.Unmanaged and lacking a DllImport are implemented as
	/// native code inside this same module. PreserveSig keeps each signature exactly as declared,
	/// so native return values reach the caller unchanged.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern CmTimeStamp* CreateTimeStamp(CmTimeStamp* p0, long p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void ReleaseTimeStamp(CmTimeStamp* p0);

	/// <summary>
	/// Win32 conversion from UTF-16 to a multibyte code page. The parameters are: code page, flags,
	/// source, source length, destination, destination size in bytes, default character, and an
	/// output flag telling whether the default was used. SetLastError = true lets
	/// Marshal.GetLastWin32Error report the cause of a zero result.
	/// </summary>
	[DllImport("KERNEL32.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int WideCharToMultiByte(uint p0, uint p1, char* p2, int p3, sbyte* p4, int p5, sbyte* p6, int* p7);

	/// <summary>
	/// This import and the other VCRUNTIME140 exception imports form the Visual C++ runtime's
	/// exception support. They let native C++ exceptions be thrown, filtered, registered,
	/// unregistered and detected as rethrows around managed frames.
	/// </summary>
	[DllImport("VCRUNTIME140.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int __CxxQueryExceptionSize();

	[DllImport("VCRUNTIME140.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern void _CxxThrowException(void* p0, _s__ThrowInfo* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void* AllocateAligned(ulong p0);

	[DllImport("VCRUNTIME140.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int __CxxDetectRethrow(void* p0);

	[DllImport("VCRUNTIME140.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern void __CxxUnregisterExceptionObject(void* p0, int p1);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("VCRUNTIME140.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	internal unsafe static extern int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void SetMotionCheckThreshold(CmBaseMotionCheck* p0, double p1);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern void SetMotionCheckSensitivity(CmBaseMotionCheck* p0, double p1);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern CmMaskingDetection* CreateMaskingDetection(CmMaskingDetection* p0, double p1, double p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern CmMotionChecker* CreateMotionChecker(CmMotionChecker* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void SetRegionMotionCheck(CmRegionMotionDetection* p0, ImMotionCheck* p1);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern CmOutOfFocusDetection* CreateOutOfFocusDetection(CmOutOfFocusDetection* p0, double p1, double p2, double p3, ulong p4, ulong p5);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern CmLowContrastDetection* CreateLowContrastDetection(CmLowContrastDetection* p0, double p1, ulong p2, ulong p3);

	/// <summary>
	/// Sized release. The helpers below pass the object's byte size as the second argument: 72 for
	/// a CmRawVideoByteDataAccess, 16 for a NativeByteDataStreamAnalyzer, and 2 or 1 for the small
	/// owned blocks.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void @delete(void* p0, ulong p1);

	[SuppressUnmanagedCodeSecurity]
	[DllImport("VCRUNTIME140.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern void __std_exception_copy(__std_exception_data* p0, __std_exception_data* p1);

	/// <summary>
	/// This overload copies from an existing CmError. The other ConstructCmError overload builds
	/// one from two ae values.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern CmError* ConstructCmError(CmError* p0, CmError* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void ReleaseCmError(CmError* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern ae* GetErrorMessage(CmError* p0, ae* p1);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern ae* GetErrorDescription(CmError* p0, ae* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern CmError* CreateCmError(CmError* p0);

	/// <summary>
	/// Bound by name to VideoOS.Platform.MediaProcessing.dll, unlike the in-module Unmanaged
	/// declarations. SetLastError is captured after the call.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	[DllImport("VideoOS.Platform.MediaProcessing.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern void FreeNativeString(sbyte* p0);

	[DllImport("VideoOS.Platform.MediaProcessing.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern int GetNativeLastStatus();

	/// <summary>
	/// AllocateBytes sends every request from 1 to 4095 bytes here. Larger requests go to pu
	/// instead.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void* AllocateMemory(ulong p0);

	[DllImport("VCRUNTIME140.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern int __CxxRegisterExceptionObject(void* p0, void* p1);

	/// <summary>
	/// Copies correctly even when the source and destination ranges overlap. CopyCharacters depends
	/// on this.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	[DllImport("VCRUNTIME140.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern void* memmove(void* p0, void* p1, ulong p2);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern void DeleteArray(void* p0, ulong p1);

	/// <summary>
	/// Unsized overload. DisposeTimeStampHandle calls this one with the pointer read from its
	/// holder.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void DeleteArray(void* p0);

	[SuppressUnmanagedCodeSecurity]
	[DllImport("VCRUNTIME140.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern void __std_exception_destroy(__std_exception_data* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern CmGenericByteData* CreateRawVideoByteData(CmTimeStamp* p0, ushort p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern CmUniqueBuffer* CreateUniqueBuffer(CmGenericByteData* p0, CmUniqueBuffer* p1);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("VideoOS.Platform.MediaProcessing.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	internal static extern void InitializeFlowControl();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern CmMediaProcessingError* CreateMediaProcessingError(CmMediaProcessingError* p0, ae* p1, ae* p2);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern void ReleaseMediaProcessingError(CmMediaProcessingError* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern CmRawVideoByteDataAccess* InitializeRawVideoAccess(CmRawVideoByteDataAccess* p0, CmGenericByteData* p1, [MarshalAs(UnmanagedType.U1)] bool p2, CmTimeStamp* p3);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern void ReleaseRawVideoAccess(CmRawVideoByteDataAccess* p0);

	/// <summary>
	/// MarshalAs(U1) marshals the bool as one byte, matching a native C++ bool rather than the
	/// 4-byte Win32 BOOL that would be the default.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern bool IsRawVideoAccessValid(CmRawVideoByteDataAccess* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern _GenericVideoData_CodedPictureOrientation_e GetCodedPictureOrientation(CmRawVideoByteDataAccess* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern _GenericVideoStreamPacket_CodecTypes_e GetVideoStreamCodecType(CmRawVideoByteDataAccess* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool HasRawVideoData(CmRawVideoByteDataAccess* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool IsRawVideoKeyFrame(CmRawVideoByteDataAccess* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern _GenericVideoData_CodedFieldFormat_e GetCodedFieldFormat(CmRawVideoByteDataAccess* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool IsRawVideoInterlaced(CmRawVideoByteDataAccess* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern CmGenericByteDataMultiPacket* ResizeMultiPacketBuffer(CmGenericByteDataMultiPacket* p0, byte* p1, ulong* p2);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern CmGenericMetaDataStreamPacket* ResizeMetaDataPacketBuffer(CmGenericMetaDataStreamPacket* p0, byte* p1, ulong* p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern CmGenericByteDataSinglePacket* ResizeSinglePacketBuffer(CmGenericByteDataSinglePacket* p0, byte* p1, ulong* p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void ReleaseSinglePacketBuffer(CmGenericByteDataSinglePacket* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[return: MarshalAs(UnmanagedType.U1)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern bool IsSinglePacketValid(CmGenericByteDataSinglePacket* p0);

	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern bool HasSinglePacketData(CmGenericByteDataSinglePacket* p0);

	[return: MarshalAs(UnmanagedType.U1)]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern bool IsSinglePacketComplete(CmGenericByteDataSinglePacket* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern CmGenericByteData* ConstructByteData(CmGenericByteData* p0, byte* p1, ulong* p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void ReleaseByteData(CmGenericByteData* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern byte* GetByteDataPointer(CmGenericByteData* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern ulong GetByteDataLength(CmGenericByteData* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool IsByteDataEmpty(CmGenericByteData* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool IsByteDataReadOnly(CmGenericByteData* p0);

	[return: MarshalAs(UnmanagedType.U1)]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern bool HasByteDataOwnership(CmGenericByteData* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool IsByteDataAllocated(CmGenericByteData* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern CmGenericVideoByteDataBlock* ConstructVideoByteDataBlock(CmGenericVideoByteDataBlock* p0, byte* p1, ulong* p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern CmGenericByteDataBlock* ResizeByteDataBlock(CmGenericByteDataBlock* p0, byte* p1, ulong* p2);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern void ReleaseByteDataBlock(CmGenericByteDataBlock* p0);

	[return: MarshalAs(UnmanagedType.U1)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern bool IsByteDataBlockEmpty(CmGenericByteDataBlock* p0);

	/// <summary>
	/// The three bool* outputs need no marshaling because a C# bool and a native C++ bool are both
	/// one byte.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern bool GetOrientationFlags(_GenericVideoData_CodedPictureOrientation_e p0, bool* p1, bool* p2, bool* p3);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern CmGenericVideoStreamDataPacket* ResizeVideoStreamPacket(CmGenericVideoStreamDataPacket* p0, byte* p1, ulong* p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern CmGenericAudioStreamDataPacket* ResizeAudioStreamPacket(CmGenericAudioStreamDataPacket* p0, byte* p1, ulong* p2);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern CmError* ConstructCmError(CmError* p0, ae* p1, ae* p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern CmGenericMetaDataStreamPacket* CreateMetaDataPacket(CmTimeStamp* p0, ushort p1, _GenericMetaDataStreamStreamPacket_Types_e p2, byte* p3, ulong p4);

	/// <summary>
	/// Win32 check that returns nonzero when the calling process cannot read all p1 bytes starting
	/// at p0.
	/// </summary>
	[DllImport("KERNEL32.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern int IsBadReadPtr(void* p0, ulong p1);

	/// <summary>
	/// ConvertTimeStampToDateTime treats this value as milliseconds counted from the Unix epoch.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long GetTimeStampTicks(CmTimeStamp* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern CmInterlockedReferenceCount* GetReferenceCounter(CmInterlockedReferenceCount* p0);

	[return: MarshalAs(UnmanagedType.U1)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern bool IsReferenceCountZero(CmInterlockedReferenceCount* p0);

	/// <summary>
	/// Visual C++ runtime support for dynamic_cast on native polymorphic objects. It returns null
	/// when the cast does not apply.
	/// </summary>
	[DllImport("VCRUNTIME140.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern void* __RTDynamicCast(void* p0, int p1, void* p2, void* p3, int p4);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern CmImage* ConstructImage(CmImage* p0, CmImage* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern CmImage* ConstructImage(CmImage* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern void ReleaseImage(CmImage* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern CmVideoDecoderParameters* CreateVideoDecoderParameters(CmVideoDecoderParameters* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern CmSequentialVideoDecoder* CreateSequentialVideoDecoder(CmSequentialVideoDecoder* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void SetDecoderConsumer(CmSequentialVideoDecoder* p0, ImDecoderConsumer* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void StartSequentialDecoder(CmSequentialVideoDecoder* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern void ConfigureSequentialDecoder(CmSequentialVideoDecoder* p0, CmVideoDecoderParameters* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void DecodeByteData(CmSequentialVideoDecoder* p0, CmGenericByteData* p1);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern void FlushSequentialDecoder(CmSequentialVideoDecoder* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern void ReleaseSequentialDecoder(CmSequentialVideoDecoder* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern CmRandomAccessVideoDecoder* CreateRandomAccessDecoder(CmRandomAccessVideoDecoder* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern CmSimpleJPEGEncoderWrapper* CreateSimpleJpegEncoder(CmSimpleJPEGEncoderWrapper* p0);

	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern bool EncodeImageToJpeg(CmSimpleJPEGEncoderWrapper* p0, CmImage* p1, cj* p2, ulong p3, [MarshalAs(UnmanagedType.U1)] bool p4, [MarshalAs(UnmanagedType.U1)] bool p5);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern CmVideoSizeAnalysisResult* GetVideoSizeAnalysis(CmVideoSizeAnalysisResult* p0);

	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern bool GetVideoStreamCodecTypeOf(CmGenericByteData* p0, _GenericVideoStreamPacket_CodecTypes_e* p1);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern NativeAnalyzerBase* SetVideoStreamCodecType(NativeAnalyzerBase* p0, _GenericVideoStreamPacket_CodecTypes_e p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void ReleaseVideoDataAccess(ImVideoDataAccess* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern NativeBlock8First* WriteVideoStreamPacket(NativeBlock8First* p0, _GenericVideoStreamPacket_CodecTypes_e p1, byte* p2, ulong p3, CmTimeStamp* p4, [MarshalAs(UnmanagedType.U1)] bool p5, CmTimeStamp* p6, ushort p7);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void ReleaseMultiPacket(CmGenericByteDataMultiPacket* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool ReadMultiPacketData(CmGenericByteDataMultiPacket* p0, byte** p1, ulong* p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[return: MarshalAs(UnmanagedType.U1)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern bool ReadNextMultiPacket(CmGenericByteDataMultiPacket* p0, byte** p1, ulong* p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[return: MarshalAs(UnmanagedType.U1)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern bool ReadPreviousMultiPacket(CmGenericByteDataMultiPacket* p0, byte** p1, ulong* p2);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern void ReleaseMetaDataPacket(CmGenericMetaDataStreamPacket* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern CmGenericByteData* ConstructByteData(CmGenericByteData* p0, CmGenericByteData* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern CmGenericByteData* ConcatenateByteData(CmGenericByteData* p0, CmGenericByteData* p1);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool IsByteDataValid(CmGenericByteData* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern byte* GetByteDataBuffer(CmGenericByteData* p0);

	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern bool IsByteDataFinal(CmGenericByteData* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern ulong GetByteDataCapacity(CmGenericByteData* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void ReleaseVideoByteDataBlock(CmGenericVideoByteDataBlock* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern void ReleaseVideoStreamPacket(CmGenericVideoStreamDataPacket* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void ReleaseAudioStreamPacket(CmGenericAudioStreamDataPacket* p0);

	/// <summary>
	/// Write counterpart of IsBadReadPtr: it returns nonzero when the p1 bytes at p0 cannot all be
	/// written.
	/// </summary>
	[DllImport("KERNEL32.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern int IsBadWritePtr(void* p0, ulong p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern CmNvidiaInformation* CreateNvidiaInformation(CmNvidiaInformation* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern void ReleaseNvidiaInformation(CmNvidiaInformation* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern uint GetNvidiaDeviceCount(CmNvidiaInformation* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern cs* GetNvidiaDriverVersion(CmNvidiaInformation* p0, cs* p1);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern ae* GetNvidiaDeviceName(CmNvidiaInformation* p0, ae* p1, ae* p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern uint GetNvidiaMemorySize(CmNvidiaInformation* p0, ae* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern uint GetNvidiaClockSpeed(CmNvidiaInformation* p0, ae* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern uint GetNvidiaTemperature(CmNvidiaInformation* p0, ae* p1);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern uint GetNvidiaUtilization(CmNvidiaInformation* p0, ae* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern uint GetNvidiaPowerUsage(CmNvidiaInformation* p0, ae* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void SetNvidiaDevice(CmNvidiaInformation* p0, uint p1);

	[return: MarshalAs(UnmanagedType.U1)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern bool IsNvidiaAvailable(CmNvidiaInformation* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern CmIntelInformation* CreateIntelInformation(CmIntelInformation* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void ReleaseIntelInformation(CmIntelInformation* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern ae* GetIntelDriverVersion(CmIntelInformation* p0, ae* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool IsIntelAvailable(CmIntelInformation* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void InitializeBaseImage(CmBaseImage* p0, ulong p1, ulong p2, CmBaseImage.colorFormat_t p3, ulong p4);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern ulong GetImageWidth(CmBaseImage* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern ulong GetImageHeight(CmBaseImage* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern CmBaseImage.colorFormat_t GetImageColorFormat(CmBaseImage* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern CmImageResize* CreateImageResize(CmImageResize* p0, ulong p1, ulong p2, [MarshalAs(UnmanagedType.U1)] bool p3, [MarshalAs(UnmanagedType.U1)] bool p4);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern void ReleaseImageResize(CmImageResize* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern CmPrivacyMaskGridDefinition* CreatePrivacyMaskGrid(CmPrivacyMaskGridDefinition* p0, ulong p1, ulong p2);

	/// <summary>
	/// SetPrivacyMaskFromSelectors passes the row, the column and the selector's mask index, after
	/// checking both coordinates against the grid size.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void SetPrivacyMaskCell(CmPrivacyMaskGridDefinition* p0, ulong p1, ulong p2, byte p3);

	/// <summary>
	/// Called with the mask index, false, and then red, green and blue in that order. The colour's
	/// alpha channel is never passed.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void SetPrivacyMaskColor(CmPrivacyMaskGridDefinition* p0, byte p1, [MarshalAs(UnmanagedType.U1)] bool p2, byte p3, byte p4, byte p5);

	/// <summary>
	/// Called with the mask index, false, and the blur selector's Level converted to uint.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern void SetPrivacyMaskLevel(CmPrivacyMaskGridDefinition* p0, byte p1, [MarshalAs(UnmanagedType.U1)] bool p2, uint p3);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern CmImage* CopyImageRegion(CmImage* p0, CmImage* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void ApplyImageTransformation(CmImage* p0, ImImageTransformation* p1, CmImage* p2);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern void ApplyImageTransformation(CmImage* p0, ImImageTransformation* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern CmStandardImageAttributes* GetStandardImageAttributes(CmImage* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern CmPositionParameters* SetPositionParameters(CmPositionParameters* p0, cv p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool IsImageMemoryAllocated(ImImageMemoryAllocation* p0, ulong p1);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern void SetWriteablePlaneData(byte p0, ImImageMemoryAllocation.CmWriteablePlane* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern CmColorKeyOverlay* CreateColorKeyOverlay(CmColorKeyOverlay* p0, CmImage* p1, CmPositionParameters p2, byte p3, byte p4, byte p5, byte p6);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern CmPrivacyMaskTransform* CreatePrivacyMaskTransform(CmPrivacyMaskTransform* p0, CmPrivacyMaskGridDefinition* p1);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern void ReleasePrivacyMaskTransform(CmPrivacyMaskTransform* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern CmImageColorFormatConvert* CreateColorFormatConvert(CmImageColorFormatConvert* p0, CmBaseImage.colorFormat_t p1, ulong p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void SetImageBuffer(ae* p0, CmImage* p1);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern void SetImageBufferReadOnly(ae* p0, CmImage* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern CmOrientation* CreateOrientation(CmOrientation* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void ReleaseOverlayTransformation(dk* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern ulong GetPlaneSize(ImImageMemoryAllocation.CmPlane* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern byte* GetPlaneData(ImImageMemoryAllocation.CmPlane* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern byte* GetWriteablePlaneData(ImImageMemoryAllocation.CmWriteablePlane* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern CmNormalizeImage* CreateNormalizedImage(CmNormalizeImage* p0, [MarshalAs(UnmanagedType.U1)] bool p1, CmOrientation* p2);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern CmAlphaBlendOverlay* CreateAlphaBlendOverlay(CmAlphaBlendOverlay* p0, CmImage* p1, CmPositionParameters p2);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern void ReleaseColorFormatConvert(dl* p0);

	/// <summary>
	/// Win32 call that sends a null-terminated ANSI string to an attached debugger. If no debugger
	/// is attached, the string goes nowhere.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("KERNEL32.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	internal unsafe static extern void OutputDebugStringA(sbyte* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern CmTimeSpan* CreateTimeSpan(CmTimeSpan* p0, int p1, int p2, int p3, int p4, long p5, long p6);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern void ReleaseTimeSpan(CmTimeSpan* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern long GetTimeSpanTicks(CmTimeSpan* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern double ConvertSecondsToDouble(int p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern CmStreamMotionDetection* CreateStreamMotionDetection(CmStreamMotionDetection* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void SetStreamMotionParameters(CmStreamMotionDetection* p0, CmStreamMotionDetectionParameters* p1);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern void SetStreamRegionDetection(CmStreamMotionDetection* p0, CmRegionMotionDetection* p1);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern void SetStreamMotionThreshold(CmStreamMotionDetection* p0, double p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void SetStreamBackground(CmStreamMotionDetection* p0, CmGenericByteData* p1);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern CmImage* ProcessStreamMotion(CmStreamMotionDetection* p0, CmImage* p1, CmGenericByteData* p2, aa p3);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern CmImage* GetStreamMotionImage(CmStreamMotionDetection* p0, CmImage* p1);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern CmVideoDecoderParameters.decoderImplementation_t GetStreamDecoderImplementation(CmStreamMotionDetection* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern void SetStreamErrorHandler(CmStreamMotionDetection* p0, ds* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void SetStreamCallback(CmStreamMotionDetection* p0, dr* p1);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern void ResetStreamMotion(CmStreamMotionDetection* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern void StartStreamMotion(CmStreamMotionDetection* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern void ReleaseStreamMotion(CmStreamMotionDetection* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void ReleaseMotionLevelGrid(CmMotionLevelGrid* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern void ComputeMotionLevel(CmMotionLevelGrid* p0, CmImage* p1, CmImage* p2, ulong p3, ulong p4, double p5);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern ulong GetMotionLevelWidth(CmMotionLevelGrid* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern ulong GetMotionLevelHeight(CmMotionLevelGrid* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern CmTimeStamp* GetMotionLevelTimeStamp(CmMotionLevelGrid* p0, CmTimeStamp* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern CmTimeStamp* SetMotionLevelTimeStamp(CmMotionLevelGrid* p0, CmTimeStamp* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[return: MarshalAs(UnmanagedType.U1)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern bool IsMotionLevelValid(CmMotionLevelGrid* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern CmUniqueBuffer* GetMotionLevelBuffer(CmMotionLevelGrid* p0, CmUniqueBuffer* p1, [MarshalAs(UnmanagedType.U1)] bool p2);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal static extern double ConvertPercentToDouble(uint p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool IsBaseImageValid(CmBaseImage* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern CmMhgMotionLevelQuery* QueryMotionLevel(CmMhgMotionLevelQuery* p0, bool* p1, ulong p2, ulong p3, double p4);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern double GetMotionLevelValue(CmMhgMotionLevelQuery* p0, byte* p1, ulong p2);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern CmMhgHasMotionQuery* CreateHasMotionQuery(CmMhgHasMotionQuery* p0, bool* p1, ulong p2, ulong p3, double p4, double p5);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool HasMotionInRegion(CmMhgHasMotionQuery* p0, byte* p1, ulong p2);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern CmMlgMotionLevelQuery* CreateMlgMotionLevelQuery(CmMlgMotionLevelQuery* p0, bool* p1, ulong p2, ulong p3);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern double GetMlgMotionLevelValue(CmMlgMotionLevelQuery* p0, byte* p1, ulong p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void SetBaseMotionStartTime(CmBaseMotionCheck* p0, CmTimeSpan* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void SetBaseMotionEndTime(CmBaseMotionCheck* p0, CmTimeSpan* p1);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal static extern double ComputeMotionDuration(uint p0, ulong p1, ulong p2);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern CmBasicMotionSourceInformation* CreateBasicMotionSourceInfo(CmBasicMotionSourceInformation* p0, CmImage* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern dt* GetMotionDetectionResultData(CmMotionDetectionResult* p0, dt* p1);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern dt* GetMotionDetectionResultSize(CmMotionDetectionResult* p0, dt* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern ulong GetMotionDetectionResultCount(CmMotionDetectionResult* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern CmMotionDetectionResult.decoderImplementation_t GetMotionDecoderImplementation(CmMotionDetectionResult* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern void SetMotionDecoderImplementation(CmMotionDetectionResult* p0, CmMotionDetectionResult.decoderImplementation_t p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern CmSimpleImageRegion* CreateSimpleImageRegion(CmSimpleImageRegion* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern CmSimpleImageRegion.CmPosition* GetSimpleRegionPosition(CmSimpleImageRegion* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern ulong GetSimpleRegionPosition(CmSimpleImageRegion* p0, CmImage* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void SetSimpleRegionPosition(CmSimpleImageRegion* p0, CmSimpleImageRegion.CmPosition* p1);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern CmSimpleImageRegion.CmPosition* GetSimpleRegionSize(CmSimpleImageRegion* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern ulong GetSimpleRegionSize(CmSimpleImageRegion* p0, CmImage* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void SetSimpleRegionSize(CmSimpleImageRegion* p0, CmSimpleImageRegion.CmPosition* p1);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern CmSimpleImageRegion.CmPosition* GetSimpleRegionOffset(CmSimpleImageRegion* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern ulong GetSimpleRegionOffset(CmSimpleImageRegion* p0, CmImage* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void SetSimpleRegionOffset(CmSimpleImageRegion* p0, CmSimpleImageRegion.CmPosition* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern CmSimpleImageRegion.CmPosition* GetSimpleRegionBounds(CmSimpleImageRegion* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern ulong GetSimpleRegionBounds(CmSimpleImageRegion* p0, CmImage* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void SetSimpleRegionBounds(CmSimpleImageRegion* p0, CmSimpleImageRegion.CmPosition* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern CmSimpleImageRegion.CmPosition* OffsetPosition(CmSimpleImageRegion.CmPosition* p0, ulong p1, ulong p2);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern CmSimpleImageRegion.CmPosition* ComparePositions(CmSimpleImageRegion.CmPosition* p0, CmSimpleImageRegion.CmPosition* p1);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern ulong GetPositionDistance(CmSimpleImageRegion.CmPosition* p0, ulong p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern double GetPositionScale(CmSimpleImageRegion.CmPosition* p0);

	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern bool ArePositionsEqual(CmSimpleImageRegion.CmPosition* p0, CmSimpleImageRegion.CmPosition* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern CmMotionHistogramGrid* CreateMotionHistogramGrid(CmMotionHistogramGrid* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern void ReleaseMotionHistogramGrid(CmMotionHistogramGrid* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern void ComputeHistogramGrid(CmMotionHistogramGrid* p0, CmImage* p1, CmImage* p2, ulong p3, ulong p4);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void SetHistogramGridData(CmMotionHistogramGrid* p0, byte* p1, ulong p2, CmTimeStamp* p3, CmTimeStamp* p4);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern ulong GetHistogramGridWidth(CmMotionHistogramGrid* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern ulong GetHistogramGridHeight(CmMotionHistogramGrid* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern CmTimeStamp* GetHistogramGridTimeStamp(CmMotionHistogramGrid* p0, CmTimeStamp* p1);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern CmTimeStamp* SetHistogramGridTimeStamp(CmMotionHistogramGrid* p0, CmTimeStamp* p1);

	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern bool IsHistogramGridValid(CmMotionHistogramGrid* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void GetHistogramCell(CmMotionHistogramGrid* p0, ulong p1, ulong p2, CmMotionHistogramGrid.MotionHistogram* p3);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern uint GetHistogramCellCount(CmMotionHistogramGrid* p0, ulong p1, ulong p2, ulong p3);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern void ReadHistogramGridData(CmMotionHistogramGrid* p0, byte** p1, ulong* p2, [MarshalAs(UnmanagedType.U1)] bool p3);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void SetBasicMotionSourceInfo(ImBasicMotionSourceInformation* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern CmMlgMotionBoundingBoxes* CreateMlgBoundingBoxes(CmMlgMotionBoundingBoxes* p0, bool* p1, ulong p2, ulong p3, double p4);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern dq* GetMlgBoundingBoxes(CmMlgMotionBoundingBoxes* p0, dq* p1, byte* p2, ulong p3);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern CmMlgHasMotionQuery* CreateMlgHasMotionQuery(CmMlgHasMotionQuery* p0, bool* p1, ulong p2, ulong p3, double p4);

	[return: MarshalAs(UnmanagedType.U1)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern bool HasMlgMotionInRegion(CmMlgHasMotionQuery* p0, byte* p1, ulong p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void RunMotionChecker(CmMotionChecker* p0, CmMotionDetectionResult* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern du* CopyMotionDetectionResult(du* p0, dp* p1);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal static extern double ConvertIndexToDouble(int p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern CmSimpleRegionDetector* CreateSimpleRegionDetector(CmSimpleRegionDetector* p0, CmSimpleImageRegion* p1, double p2);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern CmSimpleRegionDetector* CreateSimpleRegionDetector(CmSimpleRegionDetector* p0, double p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern CmRegionMotionDetection* CreateRegionMotionDetection(CmRegionMotionDetection* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern void SetRegionDetector(CmRegionMotionDetection* p0, CmSimpleRegionDetector* p1);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern void DetectRegionMotion(CmRegionMotionDetection* p0, CmImage* p1, CmImage* p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void DetectRegionMotion(CmRegionMotionDetection* p0, double p1, ImBasicMotionSourceInformation* p2);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern CmImageMotionDetection* CreateImageMotionDetection(CmImageMotionDetection* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void ReleaseImageMotionDetection(CmImageMotionDetection* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern void SetImageRegionDetection(CmImageMotionDetection* p0, CmRegionMotionDetection* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void SetImageMotionImages(CmImageMotionDetection* p0, CmImage* p1, CmImage* p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void SetImageMotionImagesWithMask(CmImageMotionDetection* p0, CmImage* p1, CmImage* p2, CmImage* p3, aa p4);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal static extern double ConvertIndexToDoubleAlt(int p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern CmStreamMotionDetectionParameters* CreateStreamMotionParameters(CmStreamMotionDetectionParameters* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern double ConvertThresholdIndex(int p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern CmByteDataHeaderAnalysisResult* CreateByteDataHeaderResult(CmByteDataHeaderAnalysisResult* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern CmByteDataHeaderSpecificAnalyzer* CreateByteDataHeaderAnalyzer(CmByteDataHeaderSpecificAnalyzer* p0);

	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern bool AnalyzeByteDataHeader(CmByteDataHeaderSpecificAnalyzer* p0, CmGenericMetaDataStreamPacket* p1, CmByteDataHeaderAnalysisResult* p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool AnalyzeByteDataHeader(CmByteDataHeaderSpecificAnalyzer* p0, CmGenericVideoByteDataBlock* p1, CmByteDataHeaderAnalysisResult* p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool AnalyzeByteDataHeader(CmByteDataHeaderSpecificAnalyzer* p0, CmGenericAudioStreamDataPacket* p1, CmByteDataHeaderAnalysisResult* p2);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool AnalyzeByteDataHeader(CmByteDataHeaderSpecificAnalyzer* p0, CmGenericVideoStreamDataPacket* p1, CmByteDataHeaderAnalysisResult* p2);

	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern bool HasByteDataOfSize(CmGenericByteData* p0, ulong p1);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool HasByteDataType(CmGenericByteData* p0, _GenericByteData_DataTypes_e p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool ReadByteDataBytes(CmGenericByteData* p0, byte* p1, ulong p2);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal unsafe static extern CmGenericVideoByteDataBlock* ConstructVideoByteDataBlock(CmGenericVideoByteDataBlock* p0, [MarshalAs(UnmanagedType.U1)] bool p1);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool HasVideoByteDataBlockSize(CmGenericVideoByteDataBlock* p0, ulong* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void* _getFiberPtrId();

	/// <summary>
	/// UCRT routine that runs the C runtime's termination work without ending the process.
	/// RunModuleExitCallback calls it only while mz is set.
	/// </summary>
	[DllImport("ucrtbase.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void _cexit();

	/// <summary>
	/// Win32 call that suspends the current thread for p0 milliseconds.
	/// </summary>
	[DllImport("KERNEL32.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void Sleep(uint p0);

	/// <summary>
	/// UCRT routine that ends the process abnormally. It does not return.
	/// </summary>
	[DllImport("ucrtbase.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern void abort();

	/// <summary>
	/// MSVC routine that initializes the stack-protection cookie used by native code built with
	/// buffer-security checks.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void __security_init_cookie();

	[SuppressUnmanagedCodeSecurity]
	[DllImport("VCRUNTIME140.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

	/// <summary>
	/// These four imports are the MSVC runtime support for thread-safe initialization of
	/// function-local statics. They provide the shared lock and the wait and notify calls.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal static extern void _Init_thread_wait_v2();

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal static extern void _Init_thread_notify();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void _Init_thread_unlock();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void _Init_thread_lock();

	/// <summary>
	/// Reads the first 8 bytes of self as a pointer and passes it to the unsized DeleteArray. The
	/// holder self is not freed and its slot is not changed.
	/// </summary>
	internal unsafe static void DisposeTimeStampHandle(af* self)
	{
		DeleteArray((void*)(*(long*)self));
	}

	internal unsafe static void ReleaseEmptyHandle(al* self)
	{
	}

	/// <summary>
	/// Reinterprets self as ao and forwards to pe. ReleaseHandleStorage and ReleaseAllocatorBase
	/// make the same call, so all three release paths share one routine.
	/// </summary>
	internal unsafe static void ReleaseHandleBase(an* self)
	{
		pe((ao*)self);
	}

	internal unsafe static void ReleaseHandleStorage(ao* self)
	{
		pe(self);
	}

	internal unsafe static void ReleaseBlockType(ak._Bxty* self)
	{
	}

	/// <summary>
	/// Copies _Count bytes from _First2 into _First1 and returns _First1, so the call can be
	/// chained. memmove handles overlapping ranges, and a count of 0 copies nothing.
	/// </summary>
	internal unsafe static sbyte* CopyCharacters(sbyte* _First1, sbyte* _First2, ulong _Count)
	{
		memmove(_First1, _First2, _Count);
		return _First1;
	}

	internal unsafe static ulong GetMaxAllocationSize(ae* self)
	{
		// 9223372036854775807 equals long.MaxValue (2^63 − 1). It is returned regardless of self.
		return 9223372036854775807uL;
	}

	/// <summary>
	/// Allocates one byte more than *_Capacity and then restores the stored count, so the caller's
	/// capacity is unchanged but the block has an extra byte. For example, capacity 15 allocates 16
	/// bytes and leaves 15 in place, and capacity 0 yields a 1-byte block.
	/// </summary>
	internal unsafe static sbyte* AllocateNativeBlock(ap* _Al, ulong* _Capacity)
	{
		*(long*)_Capacity = *(long*)_Capacity + 1;
		// The increment is made in place, so AllocateBytes sees the larger value. If *_Capacity
		// holds ulong.MaxValue, the add wraps to 0, AllocateBytes returns null, and the count is
		// restored afterwards.
		void* ptr = AllocateBytes((ulong)(*(long*)_Capacity));
		*(long*)_Capacity = *(long*)_Capacity - 1;
		return (sbyte*)ptr;
	}

	/// <summary>
	/// Copies only the 8-byte pointer value stored at value into _Obj. The bytes it points to are
	/// not copied.
	/// </summary>
	internal unsafe static void AssignPointer(sbyte** _Obj, sbyte** value)
	{
		*(long*)_Obj = *(long*)value;
	}

	/// <summary>
	/// Chooses an allocator by size: 0 returns null, 4096 or more goes to pu, and anything else
	/// goes to AllocateMemory. For example, 16 bytes goes to AllocateMemory, while 4096 and 10000
	/// go to pu.
	/// </summary>
	internal unsafe static void* AllocateBytes(ulong _Bytes)
	{
		// A zero-byte request never reaches either allocator, so callers must accept null for size
		// 0.
		if (_Bytes == 0L)
		{
			return null;
		}
		// The cutoff is inclusive: exactly 4096 bytes takes the pu path.
		if (_Bytes >= 4096)
		{
			return pu(_Bytes);
		}
		return AllocateMemory(_Bytes);
	}

	internal unsafe static void ReleaseAllocatorBase(am* self)
	{
		pe((ao*)self);
	}

	/// <summary>
	/// Always runs ReleaseRawVideoAccess on the object. Bit 0 of flags decides whether the 72-byte
	/// storage of self is also released. Flags of 1 or 3 free the storage, while 0 or 2 release
	/// only the contents. self is returned either way, and after a freeing call it no longer points
	/// at live memory.
	/// </summary>
	internal unsafe static void* ReleaseRawVideoByteDataAccess(CmRawVideoByteDataAccess* self, uint flags)
	{
		ReleaseRawVideoAccess(self);
		if ((flags & 1) != 0)
		{
			@delete(self, 72uL);
		}
		return self;
	}

	/// <summary>
	/// Adding 62135596800000 moves the millisecond origin from the Unix epoch to DateTime's zero
	/// tick, and multiplying by 10000 turns milliseconds into 100-nanosecond ticks. A timestamp of
	/// 0 gives 621355968000000000 ticks, the epoch itself, and 1000 gives one second later. Results
	/// outside the DateTime range make the constructor throw ArgumentOutOfRangeException.
	/// </summary>
	internal unsafe static DateTime ConvertTimeStampToDateTime(CmTimeStamp* stamp)
	{
		// DateTimeKind.Utc marks the value as universal time, so calling ToLocalTime on it applies
		// the machine's offset.
		DateTime result = new DateTime((GetTimeStampTicks(stamp) + 62135596800000L) * 10000, DateTimeKind.Utc);
		return result;
	}

	/// <summary>
	/// Reinterprets the proxy as ImVideoDataAccess and hands it to ReleaseVideoDataAccess.
	/// ReleaseProxyNoOp is the variant that releases nothing.
	/// </summary>
	internal unsafe static void ReleaseVideoAccessProxy(CmUnmanagedVideoDataAccessProxy* self)
	{
		ReleaseVideoDataAccess((ImVideoDataAccess*)self);
	}

	internal unsafe static void ReleaseProxyNoOp(CmUnmanagedVideoDataAccessProxy* self)
	{
	}

	/// <summary>
	/// Forwards to rv with the same address viewed as cn.
	/// </summary>
	internal unsafe static void ReleaseCountedPointer(cj* self)
	{
		rv((cn*)self);
	}

	internal unsafe static void ReleaseStringHandle(cs* self)
	{
		sc(self);
	}

	/// <summary>
	/// Returns immediately when self and _Right are the same object, so neither ox nor pa runs.
	/// Otherwise ox is applied to self before pa takes from _Right, and self is returned so
	/// assignments can be chained.
	/// </summary>
	internal unsafe static ae* AssignHandle(ae* self, ae* _Right)
	{
		if (self == _Right)
		{
			return self;
		}
		ox(self);
		pa(self, _Right);
		return self;
	}

	/// <summary>
	/// Casts to the layout that the native release routine expects and forwards.
	/// ReleaseOverlayTransform follows the same pattern for overlays.
	/// </summary>
	internal unsafe static void ReleaseColorConvertTransform(CmImageColorFormatConvert* self)
	{
		ReleaseColorFormatConvert((dl*)self);
	}

	internal unsafe static void ReleaseOverlayTransform(CmBaseOverlayTransformation* self)
	{
		ReleaseOverlayTransformation((dk*)self);
	}

	/// <summary>
	/// Walks source.Selectors and gives each selector that has coordinates its own mask index,
	/// starting at 43. It sets that index's colour (solid selectors) or blur level (blurry
	/// selectors) on the grid, then marks every listed cell with the index. For example, two valid
	/// selectors get indices 43 and 44, and the method returns true. No selectors, or only null
	/// ones, leaves the index at 42, and the method returns false.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool SetPrivacyMaskFromSelectors(IPrivacyMaskSource source, CmPrivacyMaskGridDefinition* destination, byte maskSize)
	{
		// 42 is both the starting value and the sentinel tested on return, so the first applied
		// selector uses 43. Because the index is a byte, it reaches 255 after 213 applied
		// selectors and wraps to 0 on the next one.
		byte maskIndex = 42;
		IEnumerator<IPrivacyMaskSource.MaskSelectorBase> enumerator = source.Selectors.GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				IPrivacyMaskSource.MaskSelectorBase selector = enumerator.Current;
				// Null selectors, and selectors whose Coordinates are null, are skipped without
				// using up an index.
				if (null != selector && null != selector.Coordinates)
				{
					maskIndex++;
					Type type = selector.GetType();
					// Matches the exact type or any subclass. A selector deriving from neither
					// SolidMaskSelector nor BlurryMaskSelector throws ArgumentException, and
					// anything already written to the grid for earlier selectors stays there.
					if (typeof(IPrivacyMaskSource.SolidMaskSelector) == type || type.IsSubclassOf(typeof(IPrivacyMaskSource.SolidMaskSelector)))
					{
						IPrivacyMaskSource.SolidMaskSelector solidMaskSelector = (IPrivacyMaskSource.SolidMaskSelector)(object)selector;
						// The channels are read one at a time and passed to SetPrivacyMaskColor in
						// red, green, blue order, the reverse of how they are read here.
						byte blue = solidMaskSelector.Color.B;
						byte green = solidMaskSelector.Color.G;
						byte red = solidMaskSelector.Color.R;
						SetPrivacyMaskColor(destination, maskIndex, false, red, green, blue);
					}
					else
					{
						if (typeof(IPrivacyMaskSource.BlurryMaskSelector) != type && !type.IsSubclassOf(typeof(IPrivacyMaskSource.BlurryMaskSelector)))
						{
							throw new ArgumentException("Unsupported method selector type encountered");
						}
						IPrivacyMaskSource.BlurryMaskSelector blurryMaskSelector = (IPrivacyMaskSource.BlurryMaskSelector)(object)selector;
						SetPrivacyMaskLevel(destination, maskIndex, false, (uint)blurryMaskSelector.Level);
					}
					// Cells are marked only after this index's colour or level has been set, so
					// every marked cell refers to an index that is already defined.
					IEnumerator<Point> pointEnumerator = selector.Coordinates.GetEnumerator();
					try
					{
						while (pointEnumerator.MoveNext())
						{
							Point point = pointEnumerator.Current;
							// Point.Y is the row and Point.X is the column. Casting a negative int
							// to ulong yields a huge value, so negative coordinates fail the
							// bounds test below and throw.
							ulong row = (ulong)point.Y;
							ulong column = (ulong)point.X;
							ulong size = maskSize;
							// Both coordinates must be below maskSize. For example, with maskSize
							// 8, X 3 and Y 7 marks row 7 column 3, while X 8 and Y 0 throws
							// ArgumentException. Cells marked before the throw remain set.
							if (row < size && column < size)
							{
								SetPrivacyMaskCell(destination, row, column, maskIndex);
								continue;
							}
							throw new ArgumentException();
						}
					}
					finally
					{
						// Disposing in finally releases the coordinate enumerator even when the
						// bounds check throws partway through.
						if (pointEnumerator != null)
						{
							pointEnumerator.Dispose();
						}
					}
				}
			}
		}
		finally
		{
			// The outer selector enumerator is disposed the same way, whether the loop ends
			// normally or because of an ArgumentException.
			if (enumerator != null)
			{
				enumerator.Dispose();
			}
		}
		// Keeps source reachable until this point, so it cannot be collected while its selectors
		// and coordinates are still being read.
		GC.KeepAlive(source);
		// True exactly when the index has moved away from 42.
		return 42 != maskIndex;
	}

	/// <summary>
	/// Forwards to ReleaseStringData with the same address reinterpreted, so the two release paths
	/// share one body.
	/// </summary>
	internal unsafe static void ReleaseStringStorage(cw* self)
	{
		ReleaseStringData((NativeBlock16Second*)self);
	}

	/// <summary>
	/// Passes the same address to ss twice, typed as db and as dc.
	/// </summary>
	internal unsafe static void ReleaseStringData(NativeBlock16Second* self)
	{
		ss((db*)self, (dc*)self);
	}

	/// <summary>
	/// Passes the same address to st twice, typed as dd and as de.
	/// </summary>
	internal unsafe static void ReleaseStringBuffer(NativeBlock16First* self)
	{
		st((dd*)self, (de*)self);
	}

	/// <summary>
	/// Each of the following single-call helpers forwards self, sometimes recast, to one release
	/// routine and does nothing else.
	/// </summary>
	internal unsafe static void ReleaseMotionDetectionResult(CmMotionDetectionResult* self)
	{
		tz((dw*)self);
	}

	internal unsafe static void ReleaseByteSequence(dq* self)
	{
		tr(self);
	}

	internal unsafe static void ReleaseNativeSequence(du* self)
	{
		ts(self);
	}

	internal unsafe static void ReleaseByteSequenceBuffer(dv* self)
	{
		ug((dx*)self);
	}

	internal unsafe static void ReleaseSequenceHandle(dp* self)
	{
		tx(self);
	}

	/// <summary>
	/// Reads the owned pointer from the first 8 bytes and releases it with a size of 1 only when it
	/// is nonzero, so an empty holder is a no-op. The slot in self is left as it was.
	/// </summary>
	internal unsafe static void ReleaseUniqueHandle(ag* self)
	{
		ulong address = (ulong)(*(long*)self);
		if (address != 0L)
		{
			@delete((void*)address, 1uL);
		}
	}

	/// <summary>
	/// 576460752303423487 equals long.MaxValue / 16 rounded down (2^59 − 1).
	/// </summary>
	internal unsafe static ulong GetSequenceMaxSize(dp* self)
	{
		return 576460752303423487uL;
	}

	/// <summary>
	/// 4611686018427387903 equals long.MaxValue / 2 rounded down (2^62 − 1).
	/// </summary>
	internal unsafe static ulong GetWideSequenceMaxSize(dx* self)
	{
		return 4611686018427387903uL;
	}

	internal unsafe static void ReleaseWideSequence(dx* self)
	{
		ug(self);
	}

	/// <summary>
	/// Converts the element count to bytes at 32 bytes per element before calling pj. For example,
	/// 3 elements become 96 bytes.
	/// </summary>
	internal unsafe static void ReleaseSequenceElements(ea* self, dv* _Ptr, ulong _Count)
	{
		pj(_Ptr, _Count * 32);
	}

	/// <summary>
	/// Converts the count to bytes at 4 bytes per uint, so 10 elements become 40 bytes.
	/// </summary>
	internal unsafe static void ReleaseUnsignedSequence(eb* self, uint* _Ptr, ulong _Count)
	{
		pj(_Ptr, _Count * 4);
	}

	/// <summary>
	/// uint elements need no per-element teardown, so the range is left untouched and only the
	/// storage release matters.
	/// </summary>
	internal unsafe static void DestroyRange(uint* _First, uint* _Last, eb* _Al)
	{
	}

	/// <summary>
	/// A nonzero owned pointer is passed to tx. A zero slot is skipped.
	/// </summary>
	internal unsafe static void ReleaseUniqueBlock(ec* self)
	{
		ulong address = (ulong)(*(long*)self);
		if (address != 0L)
		{
			tx((dp*)address);
		}
	}

	internal unsafe static void ReleaseEmptyBlock(ee* self)
	{
	}

	/// <summary>
	/// Forwards both addresses to vr in the same order: destination first, then source.
	/// </summary>
	internal unsafe static void AssignBlockValue(dv* _Obj, dv* value)
	{
		vr(_Obj, value);
	}

	/// <summary>
	/// A nonzero owned pointer is passed to ug. A zero slot is skipped.
	/// </summary>
	internal unsafe static void ReleaseCounterBlock(eg* self)
	{
		ulong address = (ulong)(*(long*)self);
		if (address != 0L)
		{
			ug((dx*)address);
		}
	}

	/// <summary>
	/// First releases the owned pointer held in the first 8 bytes (with size 2) when it is nonzero.
	/// Then, if bit 0 of flags is set, it releases the 16-byte self. The owned pointer must be read
	/// before self is freed, because it lives inside self. self is returned in both cases.
	/// </summary>
	internal unsafe static void* ReleaseTimeSpanBlock(NativeByteDataStreamAnalyzer* self, uint flags)
	{
		ulong address = (ulong)(*(long*)self);
		if (address != 0L)
		{
			@delete((void*)address, 2uL);
		}
		if ((flags & 1) != 0)
		{
			@delete(self, 16uL);
		}
		return self;
	}

	/// <summary>
	/// Treats the start of the analysis result as a CmTimeStamp and releases only that.
	/// </summary>
	internal unsafe static void ReleaseByteDataHeaderResult(CmByteDataHeaderAnalysisResult* self)
	{
		ReleaseTimeStamp((CmTimeStamp*)self);
	}

	/// <summary>
	/// Same pattern as the unique handles: a nonzero owned pointer is released with size 2, and an
	/// empty slot is ignored.
	/// </summary>
	internal unsafe static void ReleaseSmallBlock(NativeBlock8Second* self)
	{
		ulong address = (ulong)(*(long*)self);
		if (address != 0L)
		{
			@delete((void*)address, 2uL);
		}
	}

	/// <summary>
	/// Transfers ownership: self ends up holding _Right's pointer, _Right holds 0, and self's
	/// previous object is deleted with size 2. Returns self.
	/// </summary>
	internal unsafe static NativeBlock8Second* MoveAssignAnalyzer(NativeBlock8Second* self, NativeBlock8Second* _Right)
	{
		// _Right is emptied before self's old pointer is read. With self and _Right the same:
		// moved is P, the slot is set to 0, previous reads 0, the slot is set back to P, and
		// nothing is deleted, so a self-move keeps the object.
		CmByteDataHeaderSpecificAnalyzer* moved = (CmByteDataHeaderSpecificAnalyzer*)(*(long*)_Right);
		*(long*)_Right = 0L;
		CmByteDataHeaderSpecificAnalyzer* previous = (CmByteDataHeaderSpecificAnalyzer*)(*(long*)self);
		*(long*)self = (long)moved;
		if (previous != null)
		{
			@delete(previous, 2uL);
		}
		return self;
	}

	/// <summary>
	/// Never returns. The thrown exception carries both the exception that made loading fail and
	/// the one raised while cleaning up.
	/// </summary>
	internal static void ThrowNestedLoadFailure(Exception innerException, Exception nestedException)
	{
		throw new ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
	}

	/// <summary>
	/// Always throws a ModuleLoadException with the given message. The next overload also attaches
	/// an inner exception.
	/// </summary>
	internal static void ThrowLoadFailure(string errorMessage)
	{
		throw new ModuleLoadException(errorMessage);
	}

	internal static void ThrowLoadFailure(string errorMessage, Exception innerException)
	{
		throw new ModuleLoadException(errorMessage, innerException);
	}

	/// <summary>
	/// Adds the handler to ModuleUninitializer's shared handler list.
	/// HandleUnloadRegistrationFailure registers OnDomainUnload through this method.
	/// </summary>
	internal static void RegisterUninitializeHandler(EventHandler handler)
	{
		ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
	}

	/// <summary>
	/// Reads the native DllMain reason: values 0 and 1 give false, and any other value gives true.
	/// The comparison is done as uint, so a negative reason counts as large and also gives true.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool __scrt_is_safe_for_managed_code()
	{
		int reason = (int)__scrt_native_dllmain_reason;
		if ((uint)reason <= 1u)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Returns 0 in every case.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static int ReleaseStartupCookie(void* cookie)
	{
		GC.KeepAlive(int.MaxValue);
		return 0;
	}

	/// <summary>
	/// True in either of two cases: ws() holds and mw is false, or wt() holds, nc is false and
	/// native startup is still uninitialized. The || short-circuits, so wt() is not called when the
	/// first case already holds.
	/// </summary>
	[SecuritySafeCritical]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool ShouldRunNativeStartup()
	{
		return (ws() && !mw) || (wt() && !nc && __scrt_current_native_startup_state == __scrt_native_startup_state.uninitialized);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsModuleUnloading()
	{
		return mu;
	}

	/// <summary>
	/// Each Reset method below returns one static to its starting value (0, false or
	/// Progress.NotStarted) and changes nothing else. With unloadRegistered at 0, OnDomainUnload
	/// does nothing at all.
	/// </summary>
	internal static void ResetUnloadRegistered()
	{
		unloadRegistered = 0;
	}

	/// <summary>
	/// Once unloadStarted is back at 0, the next OnDomainUnload call, if unloadRegistered is set,
	/// can claim the unload work again.
	/// </summary>
	internal static void ResetUnloadStarted()
	{
		unloadStarted = 0;
	}

	internal static void ResetStartupCompleted()
	{
		startupCompleted = false;
	}

	internal static void ResetTertiaryProgress()
	{
		tertiaryProgress = Progress.NotStarted;
	}

	internal static void ResetPrimaryProgress()
	{
		primaryProgress = Progress.NotStarted;
	}

	internal static void ResetQuaternaryProgress()
	{
		quaternaryProgress = Progress.NotStarted;
	}

	internal static void ResetSecondaryProgress()
	{
		secondaryProgress = Progress.NotStarted;
	}

	/// <summary>
	/// The message is set before ww runs, so if ww throws inside InitializeModuleWithRecovery, the
	/// resulting ModuleLoadException carries this text.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static void HandleAppDomainInitFailure(LanguageSupport* self)
	{
		SetLoadFailureMessage((em*)self, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
		ww();
	}

	/// <summary>
	/// As above, the message is set first, so a failure while registering OnDomainUnload reports
	/// the unload-registration step.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static void HandleUnloadRegistrationFailure(LanguageSupport* self)
	{
		SetLoadFailureMessage((em*)self, "The C++ module failed to load during registration for the unload events.\n");
		RegisterUninitializeHandler(OnDomainUnload);
	}

	[SecurityCritical]
	internal static void RunAppExitCallback()
	{
		_app_exit_callback();
	}

	/// <summary>
	/// Order of steps: _exit_callback runs first, then mw is cleared. Only if mz was set does it
	/// call _cexit, return native startup to uninitialized and clear mz. nc is cleared in every
	/// case. Together these clear mw and nc and, when mz was set, reset the native startup state,
	/// which feeds the conditions ShouldRunNativeStartup tests. Returns 0.
	/// </summary>
	[SecurityCritical]
	internal unsafe static int RunModuleExitCallback(void* cookie)
	{
		_exit_callback();
		mw = false;
		if (mz)
		{
			_cexit();
			__scrt_current_native_startup_state = __scrt_native_startup_state.uninitialized;
			mz = false;
		}
		nc = false;
		return 0;
	}

	/// <summary>
	/// Runs only when unloadRegistered is nonzero and this caller is first to swap unloadStarted
	/// from 0 to 1; Interlocked.Exchange returns the old value, so of concurrent callers exactly
	/// one proceeds. It then lowers mx, and the caller that brings it to 0 also calls xn. For
	/// example, mx 2 becomes 1 and xn is skipped, while mx 1 becomes 0 and xn runs.
	/// </summary>
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SecurityCritical]
	[PrePrepareMethod]
	internal static void OnDomainUnload(object sender, EventArgs e)
	{
		if (unloadRegistered != 0 && Interlocked.Exchange(ref unloadStarted, 1) == 0)
		{
			// The decrement comes before RunAppExitCallback, so the count has already dropped if
			// that callback throws.
			bool isLastDomain = Interlocked.Decrement(ref mx) == 0;
			RunAppExitCallback();
			if (isLastDomain)
			{
				xn();
			}
		}
	}

	/// <summary>
	/// Undoes the increment made in InitializeModuleWithRecovery, with the same decrement, exit
	/// callback and last-count xn as OnDomainUnload, but without the unload gates. Any failure
	/// during cleanup is rethrown as ModuleLoadExceptionHandlerException carrying both
	/// innerException and the cleanup exception. Objects that are not Exceptions are reported with
	/// null.
	/// </summary>
	[DebuggerStepThrough]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SecurityCritical]
	internal unsafe static void OnLoadFailureCleanup(LanguageSupport* self, Exception innerException)
	{
		try
		{
			bool isLastDomain = Interlocked.Decrement(ref mx) == 0;
			RunAppExitCallback();
			if (isLastDomain)
			{
				xn();
			}
		}
		catch (Exception ex)
		{
			ThrowNestedLoadFailure(innerException, ex);
		}
		catch
		{
			ThrowNestedLoadFailure(innerException, null);
		}
	}

	/// <summary>
	/// Allocates the GCHandle whose slot sits at the start of self. This must come before
	/// SetLoadFailureMessage or GetLoadFailureMessage, and it pairs with
	/// ReleaseLanguageSupportHandle.
	/// </summary>
	[SecurityCritical]
	internal unsafe static LanguageSupport* CreateLanguageSupportHandle(LanguageSupport* self)
	{
		AllocateLanguageSupportHandle((em*)self);
		return self;
	}

	[SecurityCritical]
	internal unsafe static void ReleaseLanguageSupportHandle(LanguageSupport* self)
	{
		FreeLanguageSupportHandle((em*)self);
	}

	/// <summary>
	/// Raises mx, then calls xk. On any failure it undoes the raise and throws ModuleLoadException
	/// with whatever failure message is current at that moment, wrapping the original exception.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal unsafe static void InitializeModuleWithRecovery(LanguageSupport* self)
	{
		bool countIncremented = false;
		RuntimeHelpers.PrepareConstrainedRegions();
		try
		{
			// The generic message is set first, so a failure anywhere later reports at least this
			// text unless a later step replaces it.
			SetLoadFailureMessage((em*)self, "The C++ module failed to load.\n");
			// The increment and the flag both sit in a finally block, which a thread abort cannot
			// interrupt, so countIncremented is true exactly when mx was actually raised.
			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
			}
			finally
			{
				Interlocked.Increment(ref mx);
				countIncremented = true;
			}
			// Any exception raised here, whether an Exception or another thrown object, is routed
			// through one of the two handlers below.
			xk(self);
		}
		catch (Exception ex)
		{
			// Cleanup runs only if the count was raised, so an early failure never lowers mx below
			// its value on entry.
			if (countIncremented)
			{
				OnLoadFailureCleanup(self, ex);
			}
			// The message is read at throw time, so the last text set on the handle becomes the
			// exception message. If OnLoadFailureCleanup throws first, its
			// ModuleLoadExceptionHandlerException propagates instead and this line is not reached.
			ThrowLoadFailure(GetLoadFailureMessage((em*)self), ex);
		}
		catch
		{
			// Handles thrown objects that are not System.Exception, with the same steps but null
			// as the inner exception.
			if (countIncremented)
			{
				OnLoadFailureCleanup(self, null);
			}
			ThrowLoadFailure(GetLoadFailureMessage((em*)self), null);
		}
	}

	/// <summary>
	/// The first 8 bytes hold a GCHandle's IntPtr. It is converted back and its Target cast to
	/// string, so a handle with no target yields null, and a non-string target throws
	/// InvalidCastException.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static string GetLoadFailureMessage(em* self)
	{
		nint value = new IntPtr(*(long*)self);
		GCHandle handle = (GCHandle)value;
		return (string)handle.Target;
	}

	/// <summary>
	/// Replaces only the handle's target. The handle and the slot stay the same, so repeated calls
	/// keep just the most recent message. Returns self for chaining.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static em* SetLoadFailureMessage(em* self, string message)
	{
		nint value = new IntPtr(*(long*)self);
		GCHandle handle = (GCHandle)value;
		handle.Target = message;
		return self;
	}

	/// <summary>
	/// Frees the handle and then writes 0 into the slot, so after this call Get and Set must not be
	/// used until the handle is allocated again.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void FreeLanguageSupportHandle(em* self)
	{
		nint value = new IntPtr(*(long*)self);
		GCHandle handle = (GCHandle)value;
		handle.Free();
		*(long*)self = 0L;
	}

	/// <summary>
	/// GCHandle.Alloc(null) creates a normal handle with no target yet. Its IntPtr is stored in the
	/// first 8 bytes of self, ready for SetLoadFailureMessage.
	/// </summary>
	[SecuritySafeCritical]
	[DebuggerStepThrough]
	internal unsafe static em* AllocateLanguageSupportHandle(em* self)
	{
		IntPtr handlePointer = (IntPtr)GCHandle.Alloc(null);
		*(long*)self = (long)handlePointer.ToPointer();
		return self;
	}

	/// <summary>
	/// Returns the GCHandle itself, boxed as ValueType, not the object it refers to. Returns null
	/// when the slot is empty.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static ValueType GetThreadLocalObject()
	{
		if (threadHandleSlot != null)
		{
			nint value = new IntPtr(threadHandleSlot);
			return (ValueType)GCHandle.FromIntPtr(value);
		}
		return null;
	}

	/// <summary>
	/// The slot is cleared before xz runs, so GetThreadLocalObject returns null until something
	/// stores a handle there again.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void SetThreadLocalObject(object value)
	{
		threadHandleSlot = null;
		xz(value);
	}

	/// <summary>
	/// The init-lock and monitor helpers below all decide what to do from this result.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool HasThreadLocalObject()
	{
		return ya() != null;
	}

	/// <summary>
	/// Creates a lock object and resets the depth to 0 only when none exists, then counts the
	/// entry. For example, Enter and Enter give depth 2, and later Exit and Exit bring it to 0,
	/// which calls yb.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void EnterInitLock()
	{
		if (!HasThreadLocalObject())
		{
			SetThreadLocalObject(new object());
			initLockDepth = 0;
		}
		initLockDepth++;
	}

	/// <summary>
	/// Lowers the depth and calls yb only on reaching exactly 0. An unmatched call from depth 0
	/// leaves the depth at −1 and skips yb.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void ExitInitLock()
	{
		initLockDepth--;
		if (initLockDepth == 0)
		{
			yb();
		}
	}

	/// <summary>
	/// Monitor.Enter throws ArgumentNullException if ya returns null, which is why
	/// TryEnterThreadMonitor checks for an object first.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal static void EnterThreadMonitor()
	{
		Monitor.Enter(ya());
	}

	/// <summary>
	/// Has to be paired with EnterThreadMonitor on the same thread. Monitor.Exit throws
	/// SynchronizationLockException when the calling thread does not hold the lock.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal static void ExitThreadMonitor()
	{
		Monitor.Exit(ya());
	}

	/// <summary>
	/// Returns false without taking any lock when no object exists. Otherwise it blocks until the
	/// monitor is acquired, then returns true.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool TryEnterThreadMonitor()
	{
		bool result = false;
		if (HasThreadLocalObject())
		{
			EnterThreadMonitor();
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Mirror of TryEnterThreadMonitor: it exits only when an object exists and reports whether it
	/// did.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool TryExitThreadMonitor()
	{
		bool result = false;
		if (HasThreadLocalObject())
		{
			ExitThreadMonitor();
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Always raises the depth through EnterInitLock, which creates the object when it is missing,
	/// then reports whether an object is now present. The depth is raised even when false is
	/// returned.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool TryEnterInitLock()
	{
		EnterInitLock();
		return HasThreadLocalObject();
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static void LeaveInitLock()
	{
		ExitInitLock();
	}

	/// <summary>
	/// Allocates 256 bytes with AllocHGlobal, which throws OutOfMemoryException on failure. The
	/// encoded pointer goes into both no and ns, so the list starts empty, and np is set to 32
	/// slots. Returns 1 after a successful setup, or 0 when the lock check fails, leaving the
	/// fields as they were.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static int _initatexit_m()
	{
		int result = 0;
		if (TryEnterInitLock() == true)
		{
			IntPtr intPtr = Marshal.AllocHGlobal(256);
			no = (delegate*<void>*)EncodePointer(intPtr.ToPointer());
			ns = no;
			np = 32uL;
			result = 1;
		}
		return result;
	}

	/// <summary>
	/// Same setup for the per-domain exit-list fields. Unlike _initatexit_m, it returns 1 whether
	/// or not the lock check succeeded.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static int _initatexit_app_domain()
	{
		if (TryEnterInitLock() == true)
		{
			IntPtr intPtr = Marshal.AllocHGlobal(256);
			__onexitbegin_app_domain = (delegate*<void>*)EncodePointer(intPtr.ToPointer());
			__onexitend_app_domain = __onexitbegin_app_domain;
			__exit_list_size_app_domain = 32uL;
		}
		return 1;
	}

	/// <summary>
	/// Uses the Module of the ThisModule type to obtain the module handle against which method
	/// tokens are resolved.
	/// </summary>
	[DebuggerStepThrough]
	internal static ModuleHandle GetThisModuleHandle()
	{
		return typeof(ThisModule).Module.ModuleHandle;
	}

	/// <summary>
	/// The incoming pointer value is a metadata token, not a callable address. It is truncated to
	/// int, resolved to a method in this module, and turned into that method's native entry point.
	/// Resolution throws when the token does not identify a method in this module.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static delegate*<void*> ResolveMethodPointer(delegate*<void*> methodToken)
	{
		ModuleHandle moduleHandle = GetThisModuleHandle();
		RuntimeMethodHandle runtimeMethodHandle = moduleHandle.ResolveMethodHandle((int)(nint)methodToken);
		nint functionPointer = runtimeMethodHandle.GetFunctionPointer();
		return (delegate*<void*>)((IntPtr)functionPointer).ToPointer();
	}
}
