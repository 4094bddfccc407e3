/*
 * Custom yes/no dialog window. Once loaded, it strips the system menu from its title bar through
 * Win32 window styles and shows the shell's stock information icon in its Image control. The two
 * buttons set DialogResult, which ShowDialog callers read as true or false.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace Calbevia.Patch.Bootstrapper.NET8.Views
{
    public partial class MessageBoxWindow : Window
    {
        /// <summary>
        /// GWL_STYLE selects the window style word, and WS_SYSMENU is the bit that shows the
        /// title-bar system menu and close box.
        /// </summary>
        private const int GWL_STYLE = -16;
        private const int WS_SYSMENU = 0x80000;

        [DllImport("user32.dll", SetLastError = true)]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);
        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        [DllImport("Shell32.dll")]
        private static extern int SHGetStockIconInfo(SHSTOCKICONID siid, SHGSI uFlags, ref SHSTOCKICONINFO psii);

        [DllImport("User32.dll")]
        private static extern bool DestroyIcon(IntPtr hIcon);

        public MessageBoxWindow()
        {
            InitializeComponent();
            // The work waits for Loaded because the native window handle and the Image element
            // must exist first.
            Loaded += (o, e) =>
            {
                try
                {
                    var hwnd = new WindowInteropHelper(this).Handle;
                    // Reads the current style, clears only the WS_SYSMENU bit with AND NOT, and
                    // writes the result back, leaving other style bits untouched.
                    SetWindowLong(hwnd, GWL_STYLE, GetWindowLong(hwnd, GWL_STYLE) & ~WS_SYSMENU);
   
                    var iconInfo = new SHSTOCKICONINFO();
                    // cbSize must hold the struct's marshalled size before the call, or the shell
                    // rejects the structure.
                    iconInfo.cbSize = (UInt32)Marshal.SizeOf(typeof(SHSTOCKICONINFO));

                    // ThrowExceptionForHR turns a failing HRESULT into an exception that the catch
                    // below reports.
                    Marshal.ThrowExceptionForHR(SHGetStockIconInfo(SHSTOCKICONID.SIID_INFO, SHGSI.SHGSI_ICON, ref iconInfo));
                    // Copies the icon into a WPF bitmap. That is why the native handle can be
                    // destroyed right after the Source is set.
                    System.Windows.Media.Imaging.BitmapSource myBitmapSource = System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(
                        iconInfo.hIcon,
                        System.Windows.Int32Rect.Empty,
                        System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());

                    this.Image.Source = myBitmapSource;
                    //-- don't forget to cleanup
                    DestroyIcon(iconInfo.hIcon);
                }
                catch (Exception ex)
                {
                    // The error is shown and then rethrown, so the failure still propagates from
                    // the Loaded handler.
                    MessageBox.Show(ex.ToString(), "Critical Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    throw;
                }


            };
        }
        /// <summary>
        /// Setting DialogResult makes ShowDialog return true to the caller.
        /// </summary>
        private void ButtonYes_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            this.Close();
        }
        /// <summary>
        /// Makes ShowDialog return false, so "No" and "Yes" give distinct results.
        /// </summary>
        private void ButtonNo_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            this.Close();
        }

        /// <summary>
        /// Stock icon identifier passed to SHGetStockIconInfo, and only the information icon is
        /// declared.
        /// </summary>
        private enum SHSTOCKICONID : uint
        {
            SIID_INFO = 79,
        }
        /// <summary>
        /// Flag values for SHGetStockIconInfo. Only SHGSI_ICON is used here, which asks for an icon
        /// handle at the default large size, since SHGSI_LARGEICON is zero.
        /// </summary>
        [Flags]
        private enum SHGSI : uint
        {
            SHGSI_ICONLOCATION = 0,
            SHGSI_ICON = 0x000000100,
            SHGSI_SYSICONINDEX = 0x000004000,
            SHGSI_LINKOVERLAY = 0x000008000,
            SHGSI_SELECTED = 0x000010000,
            SHGSI_LARGEICON = 0x000000000,
            SHGSI_SMALLICON = 0x000000001,
            SHGSI_SHELLICONSIZE = 0x000000004
        }
        /// <summary>
        /// Sequential Unicode layout so the struct matches the native stock-icon info record.
        /// szPath is marshalled as a fixed 260-character buffer.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct SHSTOCKICONINFO
        {
            public UInt32 cbSize;
            public IntPtr hIcon;
            public Int32 iSysIconIndex;
            public Int32 iIcon;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szPath;
        }
    }
}
