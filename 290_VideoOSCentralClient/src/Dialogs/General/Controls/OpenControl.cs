using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;

using VideoOS.Central.Client;
using VideoOS.Central.Client.TitleBar;
using VideoOS.Central.ClientControl.Shared;

namespace VideoOS.Central.Client.Dialogs.General.Controls
{
	internal class OpenControl : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.Container components = null;
		private VideoOS.Central.Client.TitleBar.TitleBar	titleBar;

		internal VideoOS.Central.Client.Application.MainFrame	mainFrame;
		private VideoOS.Central.Client.MatrixControl matrixControl1;

		// This structure is used once client is completely closed. The GUI will hold up the settings
		// and the next time the client is opened it will automatically re-open the GUI at the same position
		// and size.
		private System.Drawing.Size normalSize = new Size(600,400);
		/// <summary>
		/// Defaults used if the window is saved maximized before any minimize or maximize has
		/// recorded its normal bounds.
		/// </summary>
		private System.Drawing.Point normalLocation = new Point(10,10);

		private VideoOS.Central.ClientControl.Shared.EnvContainer env;

		internal OpenControl(VideoOS.Central.ClientControl.Shared.EnvContainer env)
		{
			InitializeComponent();
			this.env = env;

			// titlebar
			titleBar = new TitleBar.TitleBar();				
			titleBar.FormControl.Size = TitleBar.TitleBar.PreferredSize;
			titleBar.FormControl.Dock = DockStyle.Top;
			Controls.Add( titleBar.FormControl );

			titleBar.MinimizeEvent += new EventHandler(clickMinimize);
			titleBar.MaximizeEvent += new EventHandler(clickMaximize);
			titleBar.CloseEvent += new EventHandler(clickClose);
			titleBar.HideMorePanel();

			// matrix control
			matrixControl1.setBaseReferences(env);
		}

		internal string Caption
		{
			set
			{
				titleBar.Text = value;
			}
		}

		internal delegate void setGUIdefaultsDelegate(GUISettings p);

		/// <summary>
		/// Restores GUI position and size.
		/// </summary>
		public void setGUIdefaults(GUISettings settings)
		{
			// Calls from other threads are queued to the GUI thread and return before the window
			// has been changed.
			if (InvokeRequired)		// can happen if password change request comes in a thread and need to invoke gui manipulation in GUI thread
			{
				setGUIdefaultsDelegate d = new setGUIdefaultsDelegate(setGUIdefaults);
				object[] args = new object[1];
				args[0] = settings;
				BeginInvoke(d,args);
				return;
			}

			// A coordinate of -5000 or lower on either axis is treated as no stored location, and
			// the current location is kept.
			if (settings.openWindowLocation.X>-5000 && settings.openWindowLocation.Y>-5000)
				mainFrame.Location = settings.openWindowLocation;	// Location first - then state - Will not work this other way!!!
			mainFrame.StartPosition = FormStartPosition.Manual;
			// An empty size means no stored size, so the current frame size is kept.
			if (settings.openWindowSize != Size.Empty)
				mainFrame.Size = settings.openWindowSize;
			if (settings.openMaximized)
				mainFrame.WindowState = FormWindowState.Maximized;
		}

		/// <summary>
		/// Stores position and size.
		/// </summary>
		public VideoOS.Central.ClientControl.Shared.GUISettings getGUIdefaults(VideoOS.Central.ClientControl.Shared.GUISettings settings)
		{
			// When maximized, the frame size is the screen size, so the last normal bounds
			// recorded by the title bar handlers are saved instead.
			if (mainFrame.WindowState == FormWindowState.Maximized)
			{
				settings.openMaximized = true;
				settings.openWindowSize = normalSize;
				settings.openWindowLocation = normalLocation;
			}
			else if (mainFrame.WindowState == FormWindowState.Minimized)
			{
				settings.openMaximized = false;
				settings.openWindowSize = normalSize;
				settings.openWindowLocation = normalLocation;
			}
			else
			{
				settings.openMaximized = false;
				settings.openWindowSize = mainFrame.Size;
				settings.openWindowLocation = mainFrame.Location;
			}
			return settings;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(OpenControl));
            this.matrixControl1 = new VideoOS.Central.Client.MatrixControl();
            this.SuspendLayout();
            // 
            // matrixControl1
            // 
            this.matrixControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.matrixControl1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("matrixControl1.BackgroundImage")));
            this.matrixControl1.Caption = "";
            this.matrixControl1.Collapsed = false;
            this.matrixControl1.EnableExpandCollapseEffect = false;
            this.matrixControl1.ExpandCollapseEffectSpeed = 5;
            this.matrixControl1.HideExpandCollapseButton = true;
            this.matrixControl1.Location = new System.Drawing.Point(8, 40);
            this.matrixControl1.Name = "matrixControl1";
            this.matrixControl1.Size = new System.Drawing.Size(792, 488);
            this.matrixControl1.TabIndex = 0;
            // 
            // OpenControl
            // 
            this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(239)), ((System.Byte)(239)), ((System.Byte)(247)));
            this.Controls.Add(this.matrixControl1);
            this.Name = "OpenControl";
            this.Size = new System.Drawing.Size(808, 544);
            this.ResumeLayout(false);

		}
		#endregion

        #region Event handling

        private void clickMinimize(object sender, EventArgs e)
        {
            // Normal bounds are recorded before minimizing so a later save still has them.
            normalSize = mainFrame.Size;
            normalLocation = mainFrame.Location;
            mainFrame.WindowState = FormWindowState.Minimized;
        }

        private void clickMaximize(object sender, EventArgs e)
        {
            // Restoring from maximized records nothing; the stored normal bounds are only set when
            // leaving the normal state.
            if (mainFrame.WindowState == FormWindowState.Maximized)
                mainFrame.WindowState = FormWindowState.Normal;
            else
            {
                normalSize = mainFrame.Size;
                normalLocation = mainFrame.Location;	// store for normal state if maximized state is chosen.
                mainFrame.WindowState = FormWindowState.Maximized;
            }
        }

        private void clickClose(object sender, EventArgs e)
        {
            mainFrame.Close();
        }
        #endregion
	}
}
