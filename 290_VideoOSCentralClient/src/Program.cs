using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using VideoOS.Central.ClientControl.Connection;
using VideoOS.Central.ClientControl.Manager;
using VideoOS.Central.ClientControl.Shared;

namespace VideoOS.Central.Client
{
	/// <summary>
	/// The Central operator client's start: the shared client state, the splash screen, the login
	/// dialog (which validates the login by connecting the data manager to the server), then the
	/// main frame with the operator's main screen.
	/// </summary>
	internal static class Program
	{
		[STAThread]
		private static void Main()
		{
			System.Windows.Forms.Application.EnableVisualStyles();

			string dataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), VideoOS.Configuration.AssemblyInfoClientBase.Product) + Path.DirectorySeparatorChar;
			Directory.CreateDirectory(dataFolder);

			EnvContainer env = new EnvContainer();
			env.productName = VideoOS.Configuration.AssemblyInfoClientBase.Product;
			env.companyName = VideoOS.Configuration.AssemblyInfoClientBase.Company;
			env.ROOT = dataFolder;
			// The windows' icon, and the picture that the title bar scales into its left corner.
			env.appIcon = Icon.ExtractAssociatedIcon(System.Windows.Forms.Application.ExecutablePath);
			env.appImage = env.appIcon.ToBitmap();
			env.sharedGUIdata = new SharedGUIdata("VideoOS.Central.ClientControl");
			env.serverCommandThread = new ServerCommandThread();
			env.serverData = new ServerData(dataFolder, env.serverCommandThread);
			DataManager dataManager = DataManager.Instance;

			SplashScreen splash = new SplashScreen();
			splash.AutoCloseTimeOut = 2000;
			splash.CloseOnMouseClick = true;
			splash.Show();

			LoginSettings loginSettings = new LoginSettings(dataFolder);
			loginSettings.Load();
			DialogLogin login = new DialogLogin(loginSettings, env.productName, true, false, false, Path.Combine(dataFolder, "autocomplete.xml"), env.sharedGUIdata);
			login.ValidateLogin += delegate(object sender, DialogLoginEventArgs e) { dataManager.TryToConnectToServer(e.LoginSettings); };
			if (login.ShowDialog() == DialogResult.OK)
			{
				loginSettings.Save();
				System.Windows.Forms.Application.Run(new VideoOS.Central.Client.Application.MainFrame(typeof(MainControl), env));
			}
			dataManager.ApplicationExit();
			env.Exit();
		}
	}
}
