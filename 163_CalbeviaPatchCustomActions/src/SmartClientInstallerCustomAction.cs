/*
 * After an update, turns off online help in the client's config. This happens only when the
 * install path contains either of two fixed substrings and Client.exe has file version 24.1 or
 * 24.2. Before the update, only the base trace runs.
 */
using Microsoft.Deployment.WindowsInstaller;
using System;
using System.Diagnostics;
using System.IO;

namespace Calbevia.Patch.CustomActions
{
	/// <summary>
	///     VideoOS Smart Client (extends CustomActionBase)
	/// </summary>
	public class SmartClientInstallerCustomAction: CustomActionBase
	{
		#region Private members

		private const string ComponentExeFilename = "Client.exe";
		private const string ComponentConfigFilename = "Client.exe.config";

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

			// Read from INSTALLDIR, unlike the management client, which reads INSTALLLOCATION.
			var installLocation = session["INSTALLDIR"];

			MCC99(installLocation);
		}

		private void MCC99(string installLocation)
		{
			if (installLocation.Contains("Lorribex") || installLocation.Contains("Torvodor"))
			{
				// Disable online help when the installed Client.exe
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
							configFileHelper.TryUpdateConfig(installLocation + @"/Client.exe.config", "UseOnlineHelp", "False");
						}
					}
				}
			}
		}
	}
}
