/*
 * Supplies the management server's hooks to the bootstrapper. Detection reads the server's
 * connection string from the 64-bit HKLM registry into ApplicationService.SettingsDictionary,
 * pre-processing applies or reverts database fixes shipped in a zip, and post-processing launches
 * ApplicationService.ProcessFileName. The fix work itself happens in DatabaseFixesSetup, which
 * receives an extract folder, a direction flag, the zip and destination names, the product and the
 * bootstrapper engine. Install mode applies the fixes and Uninstall mode brings the database back
 * to RTM; other modes only prepare the extract folder. Fix failures are traced and rethrown, while
 * a failed launch is only traced.
 */
using System;
using System.Diagnostics;
using Microsoft.Win32;
using Calbevia.Patch.Bootstrapper.ManagedApplication.ViewModels;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Calbevia.Patch.Bootstrapper.ManagedApplication.Services.Processing
{
	public class ManagementServerProcessAction : IProcessAction, IDatabaseFixer
	{
		private const string MsRegistryPath = @"SOFTWARE\VideoOS\Server\ConnectionString";
		private const string MsConnectionStringName = "ManagementServer";
		private const string DBZipName = "Calbevia.Patch.Database.Fixes.zip";
		private const string DBZipDestinationName = "Calbevia.Database.Fixes";

		public ProductName Product { get; }

		public ManagementServerProcessAction() : base()
		{
			this.Product = ProductName.ManagementServer;
		}
		public void DetectionProcessAction()
		{
			// Opens the 64-bit view explicitly, so the native registry is read even when this
			// process runs as 32-bit.
			using (RegistryKey localKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
			{
				using (RegistryKey key = localKey.OpenSubKey(MsRegistryPath))
				{
					// No key means there is no connection string to record, and detection does
					// nothing.
					if (key == null)
						return;
					object value = key.GetValue(MsConnectionStringName);

					if (value != null)
					{
						// Added only when the value exists, so later readers cannot assume the
						// ManagementServer entry is present.
						ApplicationService
							.SettingsDictionary
							.Add(MsConnectionStringName, value.ToString());
					}
				}
			}
		}
		public void PreProcessAction()
		{
			// Called before the mode check, so the extract folder is prepared in every setup mode.
			string tempExtractFolder = DatabaseFixesSetup.SetupExtractFolder();
			SetupMode setupMode = ApplicationService.SetupMode;
			Engine engine = ManagedBootstrapper.BootstrapperEngine;

			if (setupMode == SetupMode.Install)
			{
				try
				{
					// False applies the fixes; the uninstall branch passes true to revert them.
					bool bringRTM = false;
					// In silent mode there is no installation view to update.
					if (!ApplicationService.IsInSilentMode)
					{
						ViewNavigationService viewNavigationService = ViewNavigationService.Instance;
						viewNavigationService._installationViewModel.SetupDetails = "Applying Database Hotfix...";
					}
                    Trace.WriteLine("[MS Database Hotfixes]: Applying Database Hotfix - Begin");
					DatabaseHotfixApplier(tempExtractFolder, bringRTM, DBZipName, DBZipDestinationName, Product);
                    Trace.WriteLine("[MS Database Hotfixes]: Applying Database Hotfix - End");
                }
				catch (Exception ex)
				{
					Trace.WriteLine("Unable to apply hotfix on install " + ApplicationService.ProcessFileName + ". Error: " + ex.ToString());
					throw ex;
				}
			}
			else if (setupMode == SetupMode.Uninstall)
			{
				try
				{
					bool bringRTM = true;
					if (!ApplicationService.IsInSilentMode)
					{
						ViewNavigationService viewNavigationService = ViewNavigationService.Instance;
						viewNavigationService._installationViewModel.SetupDetails = "Bringing back to RTM Database Hotfixes...";
					}
					Trace.WriteLine("[MS Database Hotfixes]: Bringing Database Hotfix back to RTM - Begin");
					DatabaseHotfixApplier(tempExtractFolder, bringRTM, DBZipName, DBZipDestinationName, Product);
					Trace.WriteLine("[MS Database Hotfixes]: Bringing Database Hotfix back to RTM - End");
				}
				catch (Exception ex)
				{
					Trace.WriteLine("Unable to apply hotfix on uninstall " + ApplicationService.ProcessFileName + ". Error: " + ex.ToString());
					throw ex;
				}
			}
		}
		/// <summary>
		/// Launches ApplicationService.ProcessFileName when it is set; a failed start is traced and
		/// does not fail the setup.
		/// </summary>
		public void PostProcessAction()
		{
			if (!string.IsNullOrWhiteSpace(ApplicationService.ProcessFileName))
			{
				try
				{
					Process.Start(ApplicationService.ProcessFileName);
				}
				catch (Exception ex)
				{
					Trace.WriteLine("Unable to start process " + ApplicationService.ProcessFileName + ". Error: " + ex.ToString());
				}
			}
		}
		/// <summary>
		/// Public wrapper that fetches the bootstrapper engine and delegates to
		/// DatabaseFixesSetup.DatabaseHotfixApplier, tracing and rethrowing any failure.
		/// </summary>
		public void DatabaseHotfixApplier(string tempExtractFolder, bool bringRTM, string DBZipName, string DBZipDestinationName, ProductName product)
		{
			Engine engine = ManagedBootstrapper.BootstrapperEngine;
			try
			{
				DatabaseFixesSetup.DatabaseHotfixApplier(tempExtractFolder, bringRTM, DBZipName, DBZipDestinationName, Product, engine);
			}
			catch (Exception ex)
			{
				Trace.WriteLine(String.Format("[MS Database Hotfixes]: Couldn't Apply Hotfix {0}", ex));
				throw ex;
			}
		}
	}
}
