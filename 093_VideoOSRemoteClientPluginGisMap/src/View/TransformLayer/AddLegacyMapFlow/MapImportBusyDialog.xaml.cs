/*
 * Modal busy dialog that stays up while an async action runs and that the user cannot close.
 * ShowDialogWhileActionAsync queues the action on the current dispatcher and then enters
 * ShowDialog. When the action ends, its success or exception goes to the returned task, and the
 * dialog closes once the minimum show time has passed. OnClosing rejects closes until
 * _validateClosing is cleared. The _loaded and _close flags handle a close that is requested
 * before the window has loaded.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;

using VideoOS.Platform.UI.Controls;

namespace VideoOS.RemoteClient.Plugin.GisMap.View.TransformLayer.AddLegacyMapFlow
{
    public partial class MapImportBusyDialog : VideoOSDialog
    {
        private const int GWL_STYLE = -0x10;

        private const int WS_SYSMENU = 0x00080000;

        [DllImport("user32.dll", SetLastError = true)]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        /// <summary>
        /// While true, OnClosing cancels every close attempt. Only CloseDialog and a deferred close
        /// in Window_Loaded clear it.
        /// </summary>
        private bool _validateClosing = true;

        private bool _loaded = false;
        private bool _close = false;

        internal MapImportBusyDialog(string title)
        {
            Title = title;

            InitializeComponent();

            Closing += OnClosing;
            Loaded += Window_Loaded;
        }

        private void OnClosing(object? sender, System.ComponentModel.CancelEventArgs e)
        {
            if (_validateClosing)
            {
                e.Cancel = true;
            }
        }

        private void Window_Loaded(object? sender, RoutedEventArgs e)
        {
            var handle = new WindowInteropHelper(this).Handle;
            // Clearing WS_SYSMENU from the window style removes the system menu and the title-bar
            // close button.
            SetWindowLong(handle, GWL_STYLE, GetWindowLong(handle, GWL_STYLE) & ~WS_SYSMENU);
            // A close requested by CloseDialog before load is carried out here, once the window
            // exists.
            if (_close)
            {
                _validateClosing = false;
                Close();
            }
            _loaded = true;
        }

        public Task ShowDialogWhileActionAsync(Func<Task> asyncAction, TimeSpan minimumShowTime)
        {
            DateTime showTime = DateTime.UtcNow;
            var resultTcs = new TaskCompletionSource<bool>();
            // BeginInvoke only queues the work, so the action starts after ShowDialog below has
            // opened the dialog and is pumping messages.
            _ = Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(async () =>
            {
                try
                {
                    await asyncAction();
                    resultTcs.SetResult(true);
                }
                catch (Exception ex)
                {
                    resultTcs.SetException(ex);
                }
                finally
                {
                    // Example: with a minimum of 1 s and an action that took 300 ms, the code
                    // waits another 700 ms before closing. An action that took 2 s closes at once.
                    var actionDuration = DateTime.UtcNow - showTime;
                    if (actionDuration < minimumShowTime)
                    {
                        await Task.Delay(minimumShowTime - actionDuration);
                    }
                    CloseDialog();
                }
            }));
            // ShowDialog blocks until CloseDialog runs, and the task it returns was already
            // completed before the close.
            _ = ShowDialog();
            return resultTcs.Task;
        }

        private void CloseDialog()
        {
            // If the window is not loaded yet, only _close is set and Window_Loaded performs the
            // close.
            if (_loaded)
            {
                _validateClosing = false;
                Close();
            }
            _close = true;
        }
    }
}
