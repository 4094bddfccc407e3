/*
 * Wraps three Windows API calls for the patch window. One asks the shell for the small shield
 * stock icon and turns it into a WPF bitmap. The other asks Windows to log an account on with a
 * password and reports only whether that worked. Both methods release their native handles before
 * returning, so callers get only managed values.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Imaging;

namespace Calbevia.Patch.Bootstrapper.NET8.Services;

/// <summary>
/// Windows calls of the patch window: the UAC shield icon, and the check of an account's password.
/// </summary>
public static class Win32ApiHelper
{
    /// <summary>
    /// A network logon checks the password without opening an interactive session on this machine.
    /// </summary>
    private const int LOGON32_LOGON_NETWORK = 3;
    private const int LOGON32_PROVIDER_DEFAULT = 0;
    private const int SIID_SHIELD = 77;
    private const uint SHGSI_ICON = 0x100;
    private const uint SHGSI_SMALLICON = 0x1;

    /// <summary>
    /// The sequential Unicode layout matches the shell's structure field for field, with szPath as
    /// an inline buffer of 260 characters.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    private struct SHSTOCKICONINFO
    {
        public uint cbSize;
        public IntPtr hIcon;
        public int iSysIconIndex;
        public int iIcon;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string szPath;
    }

    [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
    private static extern int SHGetStockIconInfo(int siid, uint uFlags, ref SHSTOCKICONINFO psii);

    [DllImport("user32.dll")]
    private static extern bool DestroyIcon(IntPtr hIcon);

    [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
    private static extern bool LogonUser(string lpszUsername, string lpszDomain, string lpszPassword, int dwLogonType, int dwLogonProvider, out IntPtr phToken);

    [DllImport("kernel32.dll")]
    private static extern bool CloseHandle(IntPtr hObject);

    /// <summary>The small UAC shield, shown on the button that needs elevation; null where Windows has none.</summary>
    public static BitmapSource GetShieldIcon()
    {
        // cbSize must hold the marshaled size of the struct, or the shell rejects the call.
        var info = new SHSTOCKICONINFO { cbSize = (uint)Marshal.SizeOf<SHSTOCKICONINFO>() };
        // A nonzero HRESULT means failure, so no icon handle exists and there is nothing to
        // destroy.
        if (SHGetStockIconInfo(SIID_SHIELD, SHGSI_ICON | SHGSI_SMALLICON, ref info) != 0)
        {
            return null;
        }
        try
        {
            return Imaging.CreateBitmapSourceFromHIcon(info.hIcon, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
        }
        finally
        {
            // The finally block destroys the shell's icon handle even when the conversion throws.
            DestroyIcon(info.hIcon);
        }
    }

    /// <summary>True where Windows accepts the password for the account.</summary>
    public static bool IsAccountValid(string userName, string domainName, string password)
    {
        // SetLastError keeps the failure reason available, but here a failure only yields false.
        if (!LogonUser(userName, domainName, password, LOGON32_LOGON_NETWORK, LOGON32_PROVIDER_DEFAULT, out var token))
        {
            return false;
        }
        // The token only proves that the logon succeeded, so it is closed at once.
        CloseHandle(token);
        return true;
    }
}
