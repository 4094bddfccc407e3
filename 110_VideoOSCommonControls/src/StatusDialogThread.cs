namespace VideoOS.Common.Controls
{
    using System;
    using System.Diagnostics;
    using System.Linq;
    using System.Threading;
    using System.Windows.Forms;

    /// <summary>
    /// This class defines a thread for showing a info window.
    /// The thread is running in the context of the main program,
    /// but uses the InvokeRequired dynamics for doing this in a safe way.
    /// The StatusDialogForm is divided into .designer and original modes,
    /// to make it possible to display an OEM Specific form.
    /// </summary>
    public class StatusDialogThread
    {
        /// <summary>
        /// The status thread sets and clears statusForm while the caller's thread reads it.
        /// </summary>
        private Thread statusThread;
        private StatusDialogForm statusForm;
        private string statusMessage;
        private Screen parentScreen;
        private volatile bool stopRequested;

        public StatusDialogThread()
        {
            statusThread = null;
            statusForm = null;
            statusMessage = string.Empty;
        }

        /// <summary>
        /// Explicit starting of a status dialog. It is recommended that this is done in a matched pair with StopStatusThread()
        /// </summary>
        /// <param name="message">Message to be displayed on dialog.</param>
        /// <param name="screen">Parent screen on which the dialog should be displayed.</param>
        public void StartStatusThread(string message, Screen screen)
        {
            try
            {
                statusMessage = message;
                parentScreen = screen;
                stopRequested = false;
                // As a background thread, the dialog does not keep the process alive.
                statusThread = new Thread(StatusThreadFunc)
                                              {
                                                  Name = "Status Thread",
                                                  IsBackground = true
                                              };
                statusThread.Start();
                // This gives the thread time to create statusForm. Update calls made
                // before then find it null and skip the form.
                Thread.Sleep(200);
            }
            catch (ThreadStateException)
            {
                // do not do anything, defensive 
            }
        }

        /// <summary>
        /// Explicit stopping of a status dialog.
        /// </summary>
        public void StopStatusThread()
        {
            try
            {
                stopRequested = true;
                var form = statusForm;
                if (form != null && form.IsHandleCreated)
                {
                    // CloseForm is marshalled to the status thread. ShowDialog then returns, and
                    // the thread clears statusForm.
                    form.CloseForm();
                }

                if (statusThread != null)
                {
                    // This waits at most 5 seconds. The reference is dropped whether or not the
                    // thread has ended.
                    statusThread.Join(5000);
                }

                statusThread = null;
            }
            catch (Exception)
            {
                // do not do anything, defensive 
            }
        }

        /// <summary>
        /// Update the status text on the displayed status dialog.
        /// </summary>
        /// <param name="statusMessage">Text string to be displaeyd on dialog.</param>
        public void UpdateStatusMessage(string statusMessage)
        {
            if (statusForm != null && !statusForm.IsDisposed)
            {
                statusForm.SetStatusMessage(statusMessage);
            }
        }

        /// <summary>
        /// Thread function for using a StatusDialogForm.
        /// </summary>
        private void StatusThreadFunc()
        {
            try
            {
                // Screens are matched by device name. If the screen is no longer attached, the
                // first screen is used.
                var selectedScreen = Screen.AllScreens
                    .FirstOrDefault(f => f.DeviceName == parentScreen.DeviceName) ?? Screen.AllScreens.ElementAtOrDefault(0);

                var form = new StatusDialogForm();
                form.Shown += (s, e) => { if (stopRequested) form.Close(); };
                statusForm = form;
                // The working-area origin is combined with the full screen size. For example, left
                // 0, width 1920 and form width 400 give 0 + 960 - 200 = 760.
                statusForm.Left = selectedScreen.WorkingArea.Left + (selectedScreen.Bounds.Size.Width / 2) - (statusForm.Size.Width / 2);
                statusForm.Top = selectedScreen.WorkingArea.Top + (selectedScreen.Bounds.Size.Height / 2) - (statusForm.Size.Height / 2);
                // Manual start is needed, or the Left and Top set above are overridden.
                statusForm.StartPosition = FormStartPosition.Manual;
                statusForm.SetStatusMessage(statusMessage);
                statusForm.SetSpeed(3);
                // ShowDialog runs a message loop on this thread, so the form belongs to this
                // thread until it closes.
                statusForm.ShowDialog();
                statusForm = null;
            }
            catch (Exception ex)
            {
                // Any failure is only traced, and no dialog is shown.
                Trace.WriteLine(ex.ToString());
            }
        }
    }
}
