/*
 * Shows a window modally without blocking the caller and returns a task that completes with the
 * ShowDialog result or faults with its exception.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Plugin.GisMap.Utils
{
    public static class AsyncWindowExtension
    {
        public static Task<bool?> ShowDialogAsync([NotNull] this System.Windows.Window self, bool closeOnException = true)
        {
            var tcs = new TaskCompletionSource<bool?>();

            // Set the completion source
            var win = self as IModalDialogAsync;
            // Windows implementing IModalDialogAsync receive the completion source; the TrySet
            // calls below then leave it unchanged if it has already been completed.
            if (win != null)
            {
                win.AsyncTaskCompletionInfo = tcs;
            }

            // BeginInvoke queues the modal loop on the window's dispatcher, so this method returns
            // the task before the dialog opens.
            self.Dispatcher.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        var result = self.ShowDialog();
                        tcs.TrySetResult(result);
                    }
                    catch (Exception ex)
                    {
                        if (closeOnException)
                        {
                            self.Close();
                        }

                        tcs.TrySetException(ex);
                    }
                })
            );

            return tcs.Task;
        }
    }
}
