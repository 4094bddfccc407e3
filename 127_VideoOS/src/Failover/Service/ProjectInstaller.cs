/*
 * Installs the failover server as a Windows service with a restart-on-failure policy and an
 * Application event log source, and lets installer parameters choose its run account. The
 * constructor first builds the two child installers through InitializeComponent, then replaces the
 * service name with the OEM name and adds the failure actions and event handlers. Before install,
 * the ACCOUNT parameter sets the account, and before uninstall, the event source is removed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration.Install;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Security;
using System.Security.Principal;
using System.Text;
using System.ServiceProcess;
using VideoOS.Common.Integration;
using VideoOS.Utilities.Service;

namespace VideoOS.Failover.Service
{
	[RunInstaller(true)]
	public class ProjectInstaller : Installer
	{
		private ServiceProcessInstaller serviceProcessInstaller1;

		private ServiceInstallerEx serviceInstaller1;

		private IContainer components;

		/// <summary>
		/// Constructor
		/// </summary>
		public ProjectInstaller()
		{
			// Must run first, because it creates serviceInstaller1 and serviceProcessInstaller1,
			// which the following lines change.
			InitializeComponent();
			serviceInstaller1.ServiceName = OemResources.Instance.FailoverServer.ServiceName;
			serviceInstaller1.Description = global::VideoOS.Failover.Service.Properties.Resource.RecorderFailoverServiceDescription;
			serviceInstaller1.FailCountResetTime = 600;
			// Actions are listed in failure order: restarts on the first and second failures, then
			// no action on later ones, with the failure count reset after FailCountResetTime.
			serviceInstaller1.FailureActions.Add(new FailureAction(RecoverAction.Restart, 60000));
			serviceInstaller1.FailureActions.Add(new FailureAction(RecoverAction.Restart, 60000));
			serviceInstaller1.FailureActions.Add(new FailureAction(RecoverAction.None, 60000));
			if (!EventLog.SourceExists(OemResources.Instance.FailoverServer.ServiceName))
			{
				EventLog.CreateEventSource(OemResources.Instance.FailoverServer.ServiceName, "Application");
			}
			BeforeInstall += Installer_OnBeforeInstall;
			BeforeUninstall += ProjectInstaller_BeforeUninstall;
		}

		private void Installer_OnBeforeInstall(object sender, InstallEventArgs e)
		{
			// Skipped on uninstall (U or UNINSTALL present) or without ACCOUNT, which keeps the
			// LocalSystem default; the value is matched case-insensitively, and unknown values
			// also keep that default.
			if (!Context.Parameters.ContainsKey("U") && !Context.Parameters.ContainsKey("UNINSTALL") && Context.Parameters.ContainsKey("ACCOUNT"))
			{
				switch (Context.Parameters["ACCOUNT"].ToUpperInvariant())
				{
				case "LOCALSYSTEM":
					serviceProcessInstaller1.Account = ServiceAccount.LocalSystem;
					break;
				case "LOCALSERVICE":
					serviceProcessInstaller1.Account = ServiceAccount.LocalService;
					break;
				case "NETWORKSERVICE":
					serviceProcessInstaller1.Account = ServiceAccount.NetworkService;
					break;
				case "USER":
				{
					serviceProcessInstaller1.Account = ServiceAccount.User;
					// USER without both USERNAME and PASSWORD falls back to LocalSystem rather
					// than a user account with no credentials.
					if (!Context.Parameters.ContainsKey("USERNAME") || !Context.Parameters.ContainsKey("PASSWORD"))
					{
						serviceProcessInstaller1.Account = ServiceAccount.LocalSystem;
						break;
					}
					serviceProcessInstaller1.Username = Context.Parameters["USERNAME"];
					if (!Context.Parameters.ContainsKey("PASSWORD"))
					{
						break;
					}
					// Only a value that parses as true selects decoding; the Base64 bytes are read
					// as UTF-16 text, and the decoded password also replaces the PASSWORD
					// parameter.
					if (Context.Parameters.ContainsKey("ISPASSWORDENCODED") && bool.TryParse(Context.Parameters["ISPASSWORDENCODED"], out var result) && result)
					{
						byte[] bytes = Convert.FromBase64String(Context.Parameters["PASSWORD"]);
						serviceProcessInstaller1.Password = Encoding.Unicode.GetString(bytes);
						Context.Parameters["PASSWORD"] = Encoding.Unicode.GetString(bytes);
					}
					else
					{
						serviceProcessInstaller1.Password = Context.Parameters["PASSWORD"];
					}
					break;
				}
				}
			}
		}

		private void ProjectInstaller_BeforeUninstall(object sender, InstallEventArgs e)
		{
			// A SecurityException is ignored so that a failure to remove the event source does not
			// stop the uninstall.
			try
			{
				EventLog.DeleteEventSource(OemResources.Instance.FailoverServer.ServiceName);
			}
			catch (SecurityException)
			{
			}
		}

		/// <summary>Clean up any resources being used.</summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
			components = new System.ComponentModel.Container();
			serviceProcessInstaller1 = new System.ServiceProcess.ServiceProcessInstaller();
			serviceInstaller1 = new VideoOS.Utilities.Service.ServiceInstallerEx();
			serviceProcessInstaller1.Account = System.ServiceProcess.ServiceAccount.LocalSystem;
			serviceProcessInstaller1.Password = null;
			serviceProcessInstaller1.Username = null;
			this.serviceInstaller1.ServiceName = "FailoverServer";
			serviceInstaller1.StartType = System.ServiceProcess.ServiceStartMode.Automatic;
			Installers.AddRange(new System.Configuration.Install.Installer[2] { serviceProcessInstaller1, serviceInstaller1 });
		}
	}
}
