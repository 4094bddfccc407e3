#region Directives

using System;
using System.Windows.Forms;

using ICSharpCode.SharpZipLib.Zip;

#endregion Directives

namespace VideoOS.RemoteClient.Application.Common
{
    // These are the Microsoft Win32 Enumerated Type AppBarMessage as documented on http://msdn.microsoft.com/library/default.asp?url=/library/en-us/shellcc/platform/shell/reference/enums/APPBARMESSAGE.asp

    #region Enumerated Type ABM

    /// <summary>
    /// Enumerated Type Used By Function 'SHAppBarMessage'
    /// </summary>
    /// 
    /// <remarks>
    /// <b>Enumeration</b>:
    /// <para>
    /// Defines flags that can be used with the 'SHAppBarMessage' function 
    /// to register and manage appbars.
    /// </para>
    /// </remarks>
    public enum ABM : uint
    {
        /// <summary>
        /// The values follow the Win32 ABM_ message numbers. Each member after New takes the
        /// previous value plus one, from Remove = 1 to SetState = 10, so members must not be
        /// reordered or inserted.
        /// </summary>
        New = 0,
        Remove,
        QueryPos,
        SetPos,
        GetState,
        GetTaskbarPos,
        Activate,
        GetAutoHideBar,
        SetAutoHideBar,
        WindowPosChanged,
        SetState
    }

    #endregion Enumerated Type ABM

    // These are the Microsoft Win32 Enumerated Type AppBarState as documented on http://msdn.microsoft.com/library/default.asp?url=/library/en-us/shellcc/platform/shell/reference/structures/APPBARDATA.asp

    #region Class ABS

    public static class ABS
    {
        /// <summary>
        /// These are bit flags that can be set together, so a state value must be tested with a
        /// bitwise AND rather than by equality.
        /// </summary>
        public const int Autohide = 0x0000001;
        public const int AlwaysOnTop = 0x0000002;
    }

    #endregion Class ABS

    // These are the Microsoft Win32 Enumerated Type AppBarEdge as documented on http://msdn.microsoft.com/library/default.asp?url=/library/en-us/shellcc/platform/shell/reference/structures/APPBARDATA.asp

    #region Enumerated Type ABE

    /// <summary>
    /// Enumerated Type Used By Function 'SHAppBarMessage'
    /// </summary>
    /// 
    /// <remarks>
    /// <b>Enumeration</b>:
    /// <para>
    /// Contains values that are used with the SHAppBarMessage function to 
    /// register and manage appbars. 
    /// </para> 
    /// </remarks>
    public enum ABE : uint
    {
        /// <summary>
        /// These values match the Win32 ABE_ edge numbers 0 to 3 and must stay as they are.
        /// </summary>
        Left = 0,
        Top = 1,
        Right = 2,
        Bottom = 3
    }

    #endregion Enumerated Type ABE

    #region Class Taskbar

    /// <summary>
    /// The Windows taskbar as the shell reports it when created (SHAppBarMessage): its edge, bounds and whether it hides itself.
    /// </summary>
    public class Taskbar
    {
        private const string ClassName = "Shell_TrayWnd";

        public enum TaskbarPosition
        {
            Unknown = -1,
            Left = (int)ABE.Left,
            Top = (int)ABE.Top,
            Right = (int)ABE.Right,
            Bottom = (int)ABE.Bottom,
        }

        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
        private struct RECT
        {
            public int left;
            public int top;
            public int right;
            public int bottom;
        }

        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
        private struct APPBARDATA
        {
            public uint cbSize;
            public IntPtr hWnd;
            public uint uCallbackMessage;
            public ABE uEdge;
            public RECT rc;
            public int lParam;
        }

        [System.Runtime.InteropServices.DllImport("shell32.dll")]
        private static extern IntPtr SHAppBarMessage(ABM dwMessage, ref APPBARDATA pData);

        [System.Runtime.InteropServices.DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        /// <summary>
        /// Reads the taskbar's position and state.
        /// </summary>
        /// <exception cref="InvalidOperationException">There is no taskbar window, or the shell does not give its position.</exception>
        public Taskbar()
        {
            IntPtr taskbarHandle = FindWindow(ClassName, null);
            if (taskbarHandle == IntPtr.Zero)
                throw new InvalidOperationException("The taskbar window was not found.");

            var data = new APPBARDATA { cbSize = (uint)System.Runtime.InteropServices.Marshal.SizeOf(typeof(APPBARDATA)), hWnd = taskbarHandle };
            if (SHAppBarMessage(ABM.GetTaskbarPos, ref data) == IntPtr.Zero)
                throw new InvalidOperationException("The taskbar position could not be read.");

            Position = data.uEdge <= ABE.Bottom ? (TaskbarPosition)data.uEdge : TaskbarPosition.Unknown;
            Bounds = System.Drawing.Rectangle.FromLTRB(data.rc.left, data.rc.top, data.rc.right, data.rc.bottom);
            AutoHide = ((long)SHAppBarMessage(ABM.GetState, ref data) & ABS.Autohide) == ABS.Autohide;
        }

        public System.Drawing.Rectangle Bounds { get; }

        public TaskbarPosition Position { get; }

        public System.Drawing.Point Location => Bounds.Location;

        public bool AutoHide { get; }
    }

    #endregion Class Taskbar
}
