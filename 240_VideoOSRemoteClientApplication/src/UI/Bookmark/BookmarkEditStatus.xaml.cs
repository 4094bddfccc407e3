/*
 * Shows the progress of saving a bookmark edit and keeps the window from closing until the result
 * arrives. Until then the system-menu Close item is greyed, Window_Closing cancels every close and
 * the Close button is disabled. UpdateStatus lifts all three together and shows the outcome. On
 * success a one-shot timer closes the window after one second; on failure the progress bar turns
 * red and the user must close it. Both paths end in Shutdown, which releases the timer before
 * calling Close.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers;

namespace VideoOS.RemoteClient.Application.UI.Bookmark
{
    /// <summary>
    /// Show status from sending off a bookmark edit to the server.
    /// </summary>
    public partial class BookmarkEditStatus : Window
    {
        /// <summary>
        /// Flags for EnableMenuItem; because MF_BYCOMMAND is zero, SC_CLOSE is read as a command id
        /// rather than a menu position.
        /// </summary>
        private const uint MF_BYCOMMAND = 0x00000000;
        private const uint MF_GRAYED = 0x00000001;
        private const uint MF_ENABLED = 0x00000000;
        private const uint SC_CLOSE = 0xF060;
        private const int WM_SHOWWINDOW = 0x00000018;
        private const int WM_CLOSE = 0x0010;
        
        [DllImport("user32.dll")]
        private static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);
        [DllImport("user32.dll")]
        private static extern bool EnableMenuItem(IntPtr hMenu, uint uIDEnableItem, uint uEnable);

        /// <summary>
        /// Becomes null once Shutdown has disposed it.
        /// </summary>
        private Timer _closeTimer;
        /// <summary>
        /// Checked by Window_Closing; it stays false until UpdateStatus runs, so Alt+F4 and the
        /// title-bar close are refused.
        /// </summary>
        private bool _closeAllowed;


        /// <summary>
        /// Create a window showing status on a bookmark edit.
        /// </summary>
        public BookmarkEditStatus()
        {
            InitializeComponent();
            FlowDirection = LanguageControl.SelectedFlowDirection;
            
            Title = UI.Bookmark.resources.Strings.BookmarkEditStatusTitle;
            _textStatus.Text = UI.Bookmark.resources.Strings.BookmarkEditStatusSaving;
            _buttonClose.Content = UI.Bookmark.resources.Strings.BookmarkEditStatusClose;
            
            _closeAllowed = false;
            _buttonClose.IsEnabled = false;

            //Setup the close timer
            _closeTimer = new Timer();
            _closeTimer.Elapsed += new ElapsedEventHandler(_closeTimer_Elapsed);
            // With AutoReset off, Elapsed fires once per Start rather than every interval.
            _closeTimer.AutoReset = false;
        }

        /// <summary>
        /// The native handle for GetSystemMenu exists by Loaded, so the Close item can be greyed
        /// here.
        /// </summary>
        void Window_Loaded(object sender, RoutedEventArgs e)
        {
            WindowInteropHelper wih = new WindowInteropHelper(this);
            IntPtr hMenu = GetSystemMenu(wih.Handle, false);
            EnableMenuItem(hMenu, SC_CLOSE, MF_GRAYED);
            Icon = Controllers.OemResourceController.Instance.ApplicationIcon;
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (!_closeAllowed)
                e.Cancel = true;
        }

        private void _buttonClose_Click(object sender, RoutedEventArgs e)
        {
            Shutdown();
        }

        private void _closeTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // A System.Timers.Timer raises Elapsed on a thread-pool thread, so Shutdown is queued
            // onto the window's dispatcher, where Close must run.
            Dispatcher.BeginInvoke(DispatcherPriority.Normal,
                new System.Threading.ThreadStart(() =>
                    {
                        Shutdown();
                    }));
        }

        /// <summary>
        /// Must be called before the window can be closed by any means.
        /// </summary>
        internal void UpdateStatus(bool succeeded)
        {
            _closeAllowed = true;
            _buttonClose.IsEnabled = true;

            Activate();
            _progressBar.IsIndeterminate = false;
            _progressBar.Value = 100;
            if (succeeded)
            {
                _textStatus.Text = UI.Bookmark.resources.Strings.BookmarkEditStatusSavingSucceeded;
                // 1000 ms gives the success text about one second on screen before the window
                // closes itself.
                _closeTimer.Interval = 1000.0;
                _closeTimer.Start();
            }
            else
            {
                SolidColorBrush redBrush = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                redBrush.Freeze();
                _progressBar.Foreground = redBrush;
                _textStatus.Text = UI.Bookmark.resources.Strings.BookmarkEditStatusSavingFailed;
            }

            WindowInteropHelper wih = new WindowInteropHelper(this);
            IntPtr hMenu = GetSystemMenu(wih.Handle, false);
            EnableMenuItem(hMenu, SC_CLOSE, MF_ENABLED);
        }

        private void Shutdown()
        {
            // The null check lets Shutdown run twice, for example from the timer and then the
            // button, without touching a disposed timer.
            if (_closeTimer != null)
            {
                _closeTimer.Stop();
                _closeTimer.Elapsed -= new ElapsedEventHandler(_closeTimer_Elapsed);
                _closeTimer.Dispose();
                _closeTimer = null;
            }

            Close();
        }
    }
}
