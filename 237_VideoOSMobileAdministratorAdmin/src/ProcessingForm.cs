using System;
using System.Windows.Forms;
using VideoOS.Mobile.Administrator.Properties;

namespace VideoOS.Mobile.Administrator.Admin
{
    /// <summary>
    /// Form shows while performing long tasks.
    /// Gets checker function, checks it periodically, and closes itself when it returns TRUE
    /// </summary>
    public partial class ProcessingForm : Form
    {
        private readonly ReadyForClose _checker;

        /// <summary>
        /// Initializes the form with a specified checker function and, optionally some text
        /// </summary>
        /// <param name="checker">checker function</param>
        /// <param name="text">text to show</param>
        /// <param name="title">title of the form</param>
        public ProcessingForm(ReadyForClose checker, string text = null, string title = null)
        {
            InitializeComponent();
            _checker = checker;

            if (!string.IsNullOrWhiteSpace(text))
                labelText.Text = text;

            if (!string.IsNullOrEmpty(title))
                Text = title;
        }

        /// <summary>
        /// This runs on the UI thread every 500 ms while the timer is enabled.
        /// </summary>
        private void TimerCheckClosureTick(object sender, EventArgs e)
        {
            // This defaults to true, so a checker that throws (or a null checker) closes the form
            // on the first tick instead of leaving it open.
            bool close = true;
            try
            {
                close = _checker();
            }
            catch (Exception)
            {
                // ignored
            }

            if (close)
                Close();
        }
    }
}
