/*
 * Declares the function-pointer signatures that native code calls back into: memory allocation and
 * release, file open, close, seek and write, and a notification that passes an event type and an
 * FDINotification structure. UnmanagedFunctionPointer with Cdecl makes each delegate marshal as a
 * C-calling-convention pointer. A delegate passed this way must stay referenced while native code
 * may still call it.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace VideoOS.SoftwareManager.Core.Cab
{
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate IntPtr FdiNotifyDelegate(CabInvoke.FDINotificationType fdint, [MarshalAs(UnmanagedType.LPStruct)] FDINotification fdin);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate IntPtr FdiMemAllocDelegate(int numBytes);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void FdiMemFreeDelegate(IntPtr mem);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate IntPtr FdiFileOpenDelegate(String fileName, int oflag, int pmode);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate int FdiFileCloseDelegate(IntPtr hf);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate int FdiFileSeekDelegate(IntPtr hf, int dist, int seektype);

    /// <summary>
    /// SizeParamIndex = 2 tells the marshaller to take the buffer's length from cb, the third
    /// parameter.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate int FdiFileWriteDelegate(IntPtr hf, [In, MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeParamIndex = 2)] byte[] buffer, int cb);
}
