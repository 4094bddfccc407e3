using System;
using System.Windows.Forms;

using VideoOS.Central.Client.Panels;
using VideoOS.Central.ClientControl.Manager;
using VideoOS.Central.ClientControl.Shared;

namespace VideoOS.Central.Client
{
	/// <summary>
	/// The operator's main screen in the main frame after the login: the title bar over the alarm
	/// overview and the map, whose central controls the data manager feeds while the session is up.
	/// </summary>
	internal class MainControl : System.Windows.Forms.UserControl
	{
		internal VideoOS.Central.Client.Application.MainFrame mainFrame;

		private VideoOS.Central.Client.TitleBar.TitleBar titleBar;
		private AlarmOverviewPanel alarmOverviewPanel;
		private MapDisplayPanel mapDisplayPanel;
		private EnvContainer env;

		internal MainControl(EnvContainer env)
		{
			this.env = env;

			alarmOverviewPanel = new AlarmOverviewPanel();
			alarmOverviewPanel.Dock = DockStyle.Left;
			alarmOverviewPanel.Width = 400;
			mapDisplayPanel = new MapDisplayPanel();
			mapDisplayPanel.Dock = DockStyle.Fill;
			Controls.Add(mapDisplayPanel);
			Controls.Add(alarmOverviewPanel);

			titleBar = new TitleBar.TitleBar();
			titleBar.FormControl.Size = TitleBar.TitleBar.PreferredSize;
			titleBar.FormControl.Dock = DockStyle.Top;
			titleBar.Text = env.productName;
			Controls.Add(titleBar.FormControl);

			titleBar.MinimizeEvent += delegate { mainFrame.WindowState = FormWindowState.Minimized; };
			titleBar.MaximizeEvent += delegate { mainFrame.WindowState = mainFrame.WindowState == FormWindowState.Maximized ? FormWindowState.Normal : FormWindowState.Maximized; };
			titleBar.CloseEvent += delegate { mainFrame.Close(); };
			titleBar.LoginLogoutEvent += delegate { mainFrame.logout(null, EventArgs.Empty); };

			DataManager.Instance.RegisterPanel(alarmOverviewPanel.centralControl);
			DataManager.Instance.RegisterPanel(mapDisplayPanel.centralControl);
		}

		/// <summary>
		/// The main frame closes: the panels leave the data manager and the session ends.
		/// </summary>
		internal void close()
		{
			DataManager.Instance.UnRegisterPanel(alarmOverviewPanel.centralControl);
			DataManager.Instance.UnRegisterPanel(mapDisplayPanel.centralControl);
			DataManager.Instance.ApplicationExit();
			env.Exit();
		}

		/// <summary>
		/// Logs the operator out: the session with the server ends and the main frame closes.
		/// </summary>
		internal void logout(string tx, EventArgs e)
		{
			env.LogoutApplication = true;
			DataManager.Instance.ServerTearDown();
			mainFrame.Close();
		}
	}
}
