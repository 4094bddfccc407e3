/*
 * Declares the delegate and enum types used for cabinet extraction. It holds two plain status and
 * progress callbacks for managed callers, plus Cdecl callbacks for file open, read, write, close,
 * seek, memory and notification that native code calls back into. It also holds enums for the
 * iterate/extract action and the extraction error codes.
 */
using System;
using System.Runtime.InteropServices;
using VideoOS.Installer.Core.Cab;

namespace VideoOS.Installer.Common.Cab {
    public delegate void UpdateStatus(string message);

    public delegate void UpdateProgress(int fileCount, int maximum);

    /// <summary>
    /// Cdecl on each callback matches the native caller's convention; a mismatch would unbalance
    /// the stack on x86.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate IntPtr FdiFileOpenDelegate(
        string fileName,
        int oflag,
        int pmode);

    /// <summary>
    /// SizeParamIndex = 2 sizes buffer from cb, so a 512-byte read marshals a 512-element array.
    /// In, Out copies the filled bytes back to native memory.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate int FdiFileReadDelegate(
        IntPtr hf,
        [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeParamIndex = 2)]
        [In, Out] byte[] buffer,
        int cb);

    /// <summary>
    /// In only: native bytes are copied into the array for writing, and nothing is copied back.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate int FdiFileWriteDelegate(
        IntPtr hf,
        [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeParamIndex = 2), In] byte[] buffer,
        int cb);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate int FdiFileCloseDelegate(IntPtr hf);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate int FdiFileSeekDelegate(
        IntPtr hf,
        int dist,
        int seektype);

    /// <summary>
    /// LPStruct passes the notification as a pointer to an FDINotification structure.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate int FdiNotifyDelegate(
        CabInvoke.FDINotificationType fdint,
        [MarshalAs(UnmanagedType.LPStruct)] FDINotification fdin);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate IntPtr FdiMemAllocDelegate(int numBytes);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void FdiMemFreeDelegate(IntPtr mem);

    public enum SetupIterateCabinetAction : uint {
        Iterate = 0,
        Extract = 1,
    }

    /// <summary>
    /// Explicit values let native integer error codes cast directly to these members.
    /// </summary>
    public enum FDIError {
        None = 0,
        CabinetNotFound = 1,
        NotACabinet = 2,
        UnknownCabinetVersion = 3,
        CorruptCabinet = 4,
        AllocFail = 5,
        BadCompressionType = 6,
        MdiFail = 7,
        TargetFile = 8,
        ReserveMismatch = 9,
        WrongCabinet = 10,
        UserAbort = 11,
    }
}
