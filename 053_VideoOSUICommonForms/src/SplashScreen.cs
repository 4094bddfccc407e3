using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace VideoOS.UI.Common.Forms
{
    /// <summary>
    /// Borderless splash screen form showing an image, optionally closing after a timeout or on click
    /// </summary>
    public class SplashScreen : System.Windows.Forms.Form
    {
        private int _autoCloseTimeOut;
        private bool _closeOnMouseClick;
        private IContainer components;
        private System.Windows.Forms.Timer _autoCloseTimer;

        /// <summary>
        /// Creates a new <see cref="SplashScreen"/> instance.
        /// </summary>
        public SplashScreen()
        {
            InitializeComponent();
        }

        private void SplashScreen_Load(object sender, EventArgs e)
        {
            // Stopping first means a repeated Load never leaves an earlier interval running; with
            // a zero timeout the timer stays stopped.
            _autoCloseTimer.Stop();

            // Zero means stay open, and it must be skipped because Interval accepts only values of
            // 1 or more.
            if (_autoCloseTimeOut != 0)
            {
                _autoCloseTimer.Interval = _autoCloseTimeOut;
                _autoCloseTimer.Start();
            }
        }

        #region AutoCloseTimer stuff

        // ReSharper disable RedundantAssignment
        private void _autoCloseTimer_Tick(object sender, EventArgs e)
        // ReSharper restore RedundantAssignment
        {
            // Stopping here makes the timer fire only once.
            _autoCloseTimer.Stop();

            // Re-read so that setting AutoCloseTimeOut to 0 while shown cancels the pending close.
            if (_autoCloseTimeOut != 0)
            {
                Close();
            }
        }

        #endregion

        private void SplashScreen_Click(object sender, EventArgs e)
        {
            if (_closeOnMouseClick)
                Close();
        }

        #region Public properties

        /// <summary>
        /// Sets the image to display
        /// </summary>
        public System.Drawing.Image SplashImage
        {
            // ReSharper disable RedundantPropertyBackingFieldCheck
            get { return BackgroundImage; }
            set { BackgroundImage = value; }
            // ReSharper restore RedundantPropertyBackingFieldCheck
        }

        /// <summary>
        /// Property indicating how many millisecons before this form closes. 0 = infinite. 
        /// </summary>
        public int AutoCloseTimeOut
        {
            get { return _autoCloseTimeOut; }
            // Read only in Load, so a new non-zero value after the form is shown does not
            // reschedule the close.
            set { _autoCloseTimeOut = value; }
        }

        /// <summary>
        /// Property indicating if clicking the form closes the form.
        /// </summary>
        public bool CloseOnMouseClick
        {
            get { return _closeOnMouseClick; }
            set { _closeOnMouseClick = value; }
        }


        #endregion

        #region Dispose

        /// <summary>
        /// Releases the resources used by the splash screen.
        /// </summary>
        /// <param name="disposing"><b>true</b> to release both managed and unmanaged resources; <b>false</b> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    // This also disposes the timer, which was created inside this container.
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region InitializeComponent

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SplashScreen));
            _autoCloseTimer = new System.Windows.Forms.Timer(components);
            SuspendLayout();
            // 
            // _autoCloseTimer
            // 
            _autoCloseTimer.Tick += new EventHandler(_autoCloseTimer_Tick);
            // 
            // SplashScreen
            // 
            AutoScaleMode = AutoScaleMode.None;
            BackColor = System.Drawing.Color.Black;
            resources.ApplyResources(this, "$this");
            FormBorderStyle = FormBorderStyle.None;
            Name = "SplashScreen";
            ShowInTaskbar = false;
            Load += new EventHandler(SplashScreen_Load);
            Click += new EventHandler(SplashScreen_Click);
            ResumeLayout(false);
        }
        #endregion
    }
}
