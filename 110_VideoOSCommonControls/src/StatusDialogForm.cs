namespace VideoOS.Common.Controls
{
    using System.Windows.Forms;

    /// <summary>
    /// Status dialog window form.
    /// The form displays a progress bar and some kind of "spinner" control to make the activity more visible.
    /// OEM Specfific graphics is used to update the logo and colors of the progress bar.
    /// </summary>
    public partial class StatusDialogForm : Form
    {
        private delegate void CloseFormInvoke();

        private delegate void SetStatusMessageInvoke(string message);

        public void SetStatusMessage(string message)
        {
            // Invoke blocks the calling thread until the form's thread has set the text.
            if (InvokeRequired)
            {
                Invoke(new SetStatusMessageInvoke(SetStatusMessage), new object[] { message });
                return;
            }
            lblStatus.Text = message;
        }

        public void SetSpeed(int speed)
        {
            // This does not marshal, so it must run on the form's own thread, as the status thread
            // does before ShowDialog.
            statusProgressBar.Speed = speed;
        }

        public void CloseForm()
        {
            // Close has to run on the thread that created the form.
            if (InvokeRequired)
            {
                Invoke(new CloseFormInvoke(CloseForm));
                return;
            }
            Close();
        }
    }
}
