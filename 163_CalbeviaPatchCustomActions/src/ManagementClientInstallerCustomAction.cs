/*
 * After an update, turns off online help for the management client. This happens only when the
 * install path contains either of two fixed substrings and the installed executable has file
 * version 24.1 or 24.2. Nothing is done before the update.
 */
using Microsoft.Deployment.WindowsInstaller;
using System.Diagnostics;
using System.IO;

namespace Calbevia.Patch.CustomActions
{
	/// <summary>
	///     VideoOS Management Client (extends CustomActionBase)
	/// </summary>
	public class ManagementClientInstallerCustomAction : CustomActionBase
	{
		#region Private members

		private const string ComponentExeFilename = "VideoOS.Administration.exe";
		private const string ComponentConfigFilename = "VideoOS.Administration.exe.config";

		#endregion

		public override void BeforeUpdateAction(Session session)
		{
            //Call Base
            base.BeforeUpdateAction(session);
		}

		public override void AfterUpdateAction(Session session)
		{
			//Call Base
			base.AfterUpdateAction(session);

			var installLocation = session["INSTALLLOCATION"];

			if (installLocation.Contains("Lorribex") || installLocation.Contains("Torvodor"))
			{
				// Disable online help when the installed VideoOS.Administration.exe
				// is version 24.1 or 24.2.

				var exePath = Path.Combine(installLocation, ComponentExeFilename);

				if (File.Exists(exePath))
				{
					var fileVersion = FileVersionInfo.GetVersionInfo(exePath);

					if (fileVersion.FileMajorPart.Equals(24))
					{
						if (fileVersion.FileMinorPart.Equals(1) || fileVersion.FileMinorPart.Equals(2))
						{
							var configFileHelper = new ConfigFileHelper();
							// The bool result is ignored, so a failure is only traced by
							// ConfigFileHelper.
							configFileHelper.TryUpdateConfig(installLocation + @"/VideoOS.Administration.exe.config", "UseOnlineHelp", "False");
						}
					}
				}
			}
		}
	}
}
