/*
 * A borderless splash form that shows the image set through SplashImage. It closes by itself after
 * AutoCloseTimeOut milliseconds when that value is not zero, and closes on a click when
 * CloseOnMouseClick is set.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace VideoOS.Central.Client
{
    /// <summary>
    /// Summary description for SplashScreen.
    /// </summary>
    public class SplashScreen : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Timer _autoCloseTimer;
        /// <summary>
        /// Delay before closing, in milliseconds; 0 turns off auto-close. It is read only when the
        /// form loads, so it must be set before the form is shown.
        /// </summary>
        private int _autoCloseTimeOut;
        private bool _closeOnMouseClick;

        public SplashScreen()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SplashScreen));
            this._autoCloseTimer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // _autoCloseTimer
            // 
            this._autoCloseTimer.Tick += new System.EventHandler(this._autoCloseTimer_Tick);
            // 
            // SplashScreen
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SplashScreen";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.SplashScreen_Load);
            this.Click += new System.EventHandler(this.SplashScreen_Click);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Restarts the timer with the set delay; if the delay is 0 the timer stays stopped.
        /// </summary>
        private void SplashScreen_Load(object sender, System.EventArgs e)
        {
            _autoCloseTimer.Stop();
            if (_autoCloseTimeOut != 0)
            {
                _autoCloseTimer.Interval = _autoCloseTimeOut;
                _autoCloseTimer.Start();
            }
        }

        /// <summary>
        /// The timer is stopped first, so it fires once at most.
        /// </summary>
        private void _autoCloseTimer_Tick(object sender, System.EventArgs e)
        {
            _autoCloseTimer.Stop();
            if (_autoCloseTimeOut != 0)
            {
                Close();
            }
        }

        private void SplashScreen_Click(object sender, System.EventArgs e)
        {
            if (_closeOnMouseClick)
                Close();
        }

        /// <summary>
        /// The splash image is stored as the form's background image.
        /// </summary>
        public Image SplashImage
        {
            get { return this.BackgroundImage; }
            set { this.BackgroundImage = value; }
        }
        public int AutoCloseTimeOut
        {
            get { return _autoCloseTimeOut; }
            set { _autoCloseTimeOut = value; }
        }
        public bool CloseOnMouseClick
        {
            get { return _closeOnMouseClick; }
            set { _closeOnMouseClick = value; }
        }
    }
}
