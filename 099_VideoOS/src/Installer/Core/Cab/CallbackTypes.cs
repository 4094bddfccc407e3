using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Installer.Core.Cab
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// FDI callback type - used when allocating memory
    /// </summary>
    /// <returns>Allocated memory</returns>
    [SuppressMessage("Design", "CA1060:Move pinvokes to native methods class", Justification = "Reviewed.")]
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate IntPtr FdiMemAllocDelegate(int numBytes);

    /// <summary>
    /// FDI callback type - used when freeing memory
    /// </summary>
    [SuppressMessage("Design", "CA1060:Move pinvokes to native methods class", Justification = "Reviewed.")]
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void FdiMemFreeDelegate(IntPtr mem);

    /// <summary>
    /// FDI callback type - used when opening a file
    /// </summary>
    /// <returns>A file handle</returns>
    [SuppressMessage("Design", "CA1060:Move pinvokes to native methods class", Justification = "Reviewed.")]
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate IntPtr FdiFileOpenDelegate([MarshalAs(UnmanagedType.LPStr)] string fileName, int oflag, int pmode);

    /// <summary>
    /// FDI callback type - used when writing to a file
    /// </summary>
    /// <returns>Number of bytes written</returns>
    [SuppressMessage("Design", "CA1060:Move pinvokes to native methods class", Justification = "Reviewed.")]
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate int FdiFileWriteDelegate(IntPtr hf, [In, MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeParamIndex = 2)] byte[] buffer, int cb);

    /// <summary>
    /// FDI callback type - used when closing a file
    /// </summary>
    /// <returns>0 on success, -1 on failure</returns>
    [SuppressMessage("Design", "CA1060:Move pinvokes to native methods class", Justification = "Reviewed.")]
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate int FdiFileCloseDelegate(IntPtr hf);
    
    /// <summary>
    /// FDI callback type - used when seeking in a file
    /// </summary>
    /// <returns>Current location in file, or -1 on failure</returns>
    [SuppressMessage("Design", "CA1060:Move pinvokes to native methods class", Justification = "Reviewed.")]
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate int FdiFileSeekDelegate(IntPtr hf, int dist, int seektype);
    
    /// <summary>
    /// FDI callback type
    /// </summary>
    [SuppressMessage("Design", "CA1060:Move pinvokes to native methods class", Justification = "Reviewed.")]
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate IntPtr FdiNotifyDelegate(CabInvoke.FDINotificationType fdint, [MarshalAs(UnmanagedType.LPStruct)] FDINotification fdin);
}
