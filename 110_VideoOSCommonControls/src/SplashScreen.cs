namespace VideoOS.Common.Controls
{
	using System;
	using System.ComponentModel;
	using System.Diagnostics.CodeAnalysis;
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// A splashscreen is a form which opens when started.<br />You simply specify a <see cref="BackgroundImage" /> 
	/// and start it generally without a parameter but you can also specify a timeout or that the close if the 
	/// mouse is clicked on it.
	/// </summary>
    public class SplashScreen : Form
	{
		/// <summary>
		/// Interval for the one-shot auto-close timer, in milliseconds. Zero disables it, and a
		/// negative value makes Timer.Interval throw on Load.
		/// </summary>
		private int _autoCloseTimeOut;
		private bool _closeOnMouseClick;

		private IContainer components;
		private System.Windows.Forms.Timer _autoCloseTimer;

		public SplashScreen()
		{
			InitializeComponent();
		}

		private void SplashScreen_Load(object sender, EventArgs e)
		{
			//Start time for close if a timeout is specified
			_autoCloseTimer.Stop();
			// The timer is stopped first so that loading again restarts the countdown instead of
			// stacking on the old one.
			if (_autoCloseTimeOut != 0)
			{
				_autoCloseTimer.Interval = _autoCloseTimeOut;
				_autoCloseTimer.Start();
			}
		}

		private void _autoCloseTimer_Tick(object sender, EventArgs e)
		{
			_autoCloseTimer.Stop();
			// Checked again so that setting AutoCloseTimeOut to zero after Load keeps the form
			// open.
			if (_autoCloseTimeOut != 0)
			{
				Close();
			}
		}

		private void SplashScreen_Click(object sender, EventArgs e)
		{
			if (_closeOnMouseClick)
			{
				Close();
			}
		}

		/// <summary>
		/// Gets or sets the image
		/// </summary>
		public Image SplashImage
		{
			get { return BackgroundImage; }
			set
			{
				if (value == null)
					throw new ArgumentNullException("value");
				BackgroundImage = value;
				// The form is 2 pixels larger than the image, so a 400x300 image gives a 402x302
				// form.
				Width = value.Width + 2;
				Height = value.Height + 2;
			}
		}

		/// <summary>
		/// Gets or sets the timeout value in milliseconds to close automatically.<br />No effect if zero.
		/// </summary>
		public int AutoCloseTimeOut
		{
			get { return _autoCloseTimeOut; }
			set { _autoCloseTimeOut = value; }
		}

		/// <summary>
		/// Gets or sets if the splashscreen should close if the mouse is clicked on it.
		/// </summary>
		public bool CloseOnMouseClick
		{
			get { return _closeOnMouseClick; }
			set { _closeOnMouseClick = value; }
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		[ExcludeFromCodeCoverage]
		private void InitializeComponent()
		{
			components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(SplashScreen));
			_autoCloseTimer = new System.Windows.Forms.Timer(components);
			SuspendLayout();
			_autoCloseTimer.Tick += new EventHandler(_autoCloseTimer_Tick);
			resources.ApplyResources(this, "$this");
			BackColor = SystemColors.WindowFrame;
			FormBorderStyle = FormBorderStyle.None;
			Name = "SplashScreen";
			TransparencyKey = SystemColors.WindowFrame;
			Load += new EventHandler(SplashScreen_Load);
			Click += new EventHandler(SplashScreen_Click);
			ResumeLayout(false);
		}
	}
}
