namespace IWshRuntimeLibrary
{
    using System;
    using System.ComponentModel;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Security;

    /// <summary>
    /// COM view of a Windows Script Host shortcut; the GUID and dispatch IDs must match the
    /// registered type library or calls bind to the wrong members.
    /// </summary>
    [ComImport, Guid("F935DC23-1CF0-11D0-ADB9-00C04FD58A0B"), DefaultMember("FullName"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IWshShortcut
    {
        [DispId(0)]
        string FullName { [return: MarshalAs(UnmanagedType.BStr)] [DispId(0)] get; }

        [DispId(0x3e9)]
        string Description { [return: MarshalAs(UnmanagedType.BStr)] [DispId(0x3e9)] get; [param: MarshalAs(UnmanagedType.BStr), In] [DispId(0x3e9)]
            set; }

        [DispId(0x3ed)]
        string TargetPath { [return: MarshalAs(UnmanagedType.BStr)] [DispId(0x3ed)] get; [param: In, MarshalAs(UnmanagedType.BStr)] [DispId(0x3ed)]
            set; }

        /// <summary>
        /// Writes the shortcut file to the path given by FullName.
        /// </summary>
        [DispId(0x7d1)]
        void Save();
    }

    /// <summary>
    /// COM view of the Windows Script Host shell; only CreateShortcut is called. Its calls go
    /// through dispatch ids.
    /// </summary>
    [ComImport, Guid("41904400-BE18-11D3-A28B-00104BD35090"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IWshShell
    {
        [DispId(0x3ea)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object CreateShortcut([In, MarshalAs(UnmanagedType.BStr)] string PathLink);
    }

    /// <summary>
    /// The shell object; <c>new WshShell()</c> creates the COM class WshShellClass, which only
    /// Windows registers.
    /// </summary>
    [ComImport, Guid("41904400-BE18-11D3-A28B-00104BD35090"), CoClass(typeof(WshShellClass))]
    public interface WshShell : IWshShell
    {
    }

    [ComImport, Guid("72C24DD5-D70A-438B-8A42-98424B88AFB8"), ClassInterface(ClassInterfaceType.None)]
    public class WshShellClass
    {
    }
}
