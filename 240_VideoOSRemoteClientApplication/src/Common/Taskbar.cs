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
}
