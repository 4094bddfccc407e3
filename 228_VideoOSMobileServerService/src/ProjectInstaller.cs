using System;
using System.Collections.Generic;
using System.Configuration.Install;
using System.Diagnostics;
using System.Security;
using System.ServiceProcess;
using System.Text;
using Microsoft.Win32;
using VideoOS.Mobile.CommonUtilities;
using VideoOS.Utilities.Service;

namespace VideoOS.Mobile.Server.Service
{
    /// <summary>
    /// Main install and uninstall routines.
    /// </summary>
    [System.ComponentModel.RunInstaller(true)]
    public class ProjectInstaller : Installer
    {
        /// <summary>
        /// Keys are lower case because the account parameter is lowered before lookup, so
        /// "LocalSystem" and "localsystem" both match.
        /// </summary>
        private readonly Dictionary<string, ServiceAccount> _stringToServiceAccount = new Dictionary<string, ServiceAccount>
        {
            { "localservice", ServiceAccount.LocalService },
            { "networkservice", ServiceAccount.NetworkService },
            { "localsystem", ServiceAccount.LocalSystem },
            { "user", ServiceAccount.User }
        };

        /// <summary>
        /// Designer-created component container.
        /// </summary>
        private System.ServiceProcess.ServiceProcessInstaller serviceProcessInstaller1;

        /// <summary>
        /// Designer-created service installer.
        /// </summary>
        private ServiceInstallerEx Service1;

        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Constructor for the service installer
        /// </summary>
        public ProjectInstaller()
        {
            // This call is required by the Designer.
            InitializeComponent();

            // This is the default display name; a displayname install parameter replaces it in
            // BeforeInstall.
            Service1.DisplayName = OemResources.Instance.MobileServerFullProductName;

            Service1.ServicesDependedOn = MakeDependencies();

            //Make sure we try multiple times.
            Service1.FailCountResetTime = 86400;    //Total number of seconds for number of fails. After this period count is set to 0.
            Service1.FailRebootMsg = "Unexpected error in " + OemResources.Instance.MobileServerFullProductName;
            // Within the 86400-second (one day) window, the first and second failures restart the
            // service after a 60000 delay, and the third takes no action.
            Service1.FailureActions.Add(new FailureAction(RecoverAction.Restart, 60000));
            Service1.FailureActions.Add(new FailureAction(RecoverAction.Restart, 60000));
            Service1.FailureActions.Add(new FailureAction(RecoverAction.None, 3000));
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.serviceProcessInstaller1 = new System.ServiceProcess.ServiceProcessInstaller();
            this.Service1 = new ServiceInstallerEx();
			//
			// serviceProcessInstaller1
			//
            this.serviceProcessInstaller1.Account = System.ServiceProcess.ServiceAccount.NetworkService;
            this.serviceProcessInstaller1.Password = null;
            this.serviceProcessInstaller1.Username = null;
            //
            // Service1
            //
            Service1.Path = "";

            Service1.ServiceName = OemResources.Instance.MobileServerFullProductName;
            Service1.Description = OemResources.Instance.MobileServerServiceDescription;
            Service1.StartType = System.ServiceProcess.ServiceStartMode.Automatic;

            this.BeforeInstall += new System.Configuration.Install.InstallEventHandler(this.ProjectInstaller_BeforeInstall);
            this.BeforeUninstall += new System.Configuration.Install.InstallEventHandler(this.ProjectInstaller_BeforeUninstall);
            this.AfterInstall += new System.Configuration.Install.InstallEventHandler(this.ProjectInstaller_AfterInstall);

			
            this.Installers.AddRange(new System.Configuration.Install.Installer[] {this.serviceProcessInstaller1,
                                                                                      this.Service1});
        }
        #endregion

        /// <summary>
        /// Set up services that this service depends on.
        /// </summary>
        /// <returns></returns>
        private string[] MakeDependencies()
        {
            // An empty array means the service has no start dependencies.
            return new string[] { };
        }

        private void serviceInstaller1_AfterInstall(object sender, System.Configuration.Install.InstallEventArgs e)
        {
            try
            {
                RegistryKey system = Registry.LocalMachine.OpenSubKey("System");
                RegistryKey currentControlSet = system.OpenSubKey("CurrentControlSet");
                RegistryKey services = currentControlSet.OpenSubKey("Services");
                RegistryKey thisService = services.OpenSubKey(Service1.ServiceName, true);

                thisService.SetValue("Description", OemResources.Instance.MobileServerFullProductName);

                thisService.CreateSubKey("Parameters");
            }
            catch (Exception ex)
            {
                Console.WriteLine("An exception was thrown during service installation:\n" + ex.ToString());
            }
        }

        private void ProjectInstaller_Service1_BeforeUninstall(object sender, InstallEventArgs e)
        {
            try
            {
                RegistryKey system = Registry.LocalMachine.OpenSubKey("System");
                RegistryKey currentControlSet = system.OpenSubKey("CurrentControlSet");
                RegistryKey services = currentControlSet.OpenSubKey("Services");
                RegistryKey thisService = services.OpenSubKey(Service1.ServiceName, true);

                thisService.DeleteSubKeyTree("Parameters");
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception encountered while uninstalling service:\n" + ex.ToString());
            }
        }

        /// <summary>
        /// Make sure to delete the relevant source name from the Registry. If the name is not found, the method does not perform any action and does not throw exception.
        /// http://msdn.microsoft.com/en-us/library/droax2dw(v=vs.80).aspx
        /// </summary>
        private void ProjectInstaller_BeforeUninstall(object sender, System.Configuration.Install.InstallEventArgs e)
        {
            try
            {
                // Removes the event source that BeforeInstall created under the service name.
                EventLog.DeleteEventSource(Service1.ServiceName);
            }
            catch (SecurityException)
            {
                //Do nothing, this happens when uninstalling from the ControlPanel - since we cannot get admin rights, and do not need to do this part then.
            }
        }

        private void ProjectInstaller_AfterInstall(object sender, System.Configuration.Install.InstallEventArgs e)
        {
            // Runs after the base installers have created the service, so the service entry exists
            // when its configuration is updated.
            Service1.UpdateServiceConfig();
        }

        /// <summary>
        /// Handle parameters, which the installer needs and call eventlog provider.
        /// </summary>
        private void ProjectInstaller_BeforeInstall(object sender, System.Configuration.Install.InstallEventArgs e)
        {
            // Any passed in text is assumed to be comma separated name value pairs of parameters gathered from the installer UI.
            // If defaults are included in the install text use those parameters and return, else update to what is in the install text
            // We can't just use variables because they uns in different app domains
            if (Context.Parameters.ContainsKey("u") || Context.Parameters.ContainsKey("U") || Context.Parameters.ContainsKey("uninstall") || Context.Parameters.ContainsKey("UNINSTALL"))
            {
                // Uninstall don't need password...
            }
            else
            {
                try
                {
                    // A missing or unknown account value throws here, and the catch falls back to
                    // NetworkService. An invalid base64 password does the same, even though User
                    // was already set.
                    serviceProcessInstaller1.Account = _stringToServiceAccount[Context.Parameters["account"].ToLowerInvariant()];
                    if (serviceProcessInstaller1.Account == ServiceAccount.User)
                    {
                        serviceProcessInstaller1.Username = Context.Parameters["username"];
                        if (Context.Parameters.ContainsKey("password".ToLowerInvariant()))
                        {
                            // Check if password is base64 encoded (contains "isBase64Encoded") and if so decode it
                            if (Context.Parameters.ContainsKey("isBase64Encoded") && Context.Parameters["isBase64Encoded"].Equals("true"))
                            {
                                // Decoded as UTF-16 little-endian: "ab" arrives as "YQBiAA==", the
                                // bytes 61 00 62 00. Only the exact value "true" triggers
                                // decoding; "True" passes the text through unchanged.
                                byte[] enocodedPwd = Convert.FromBase64String(Context.Parameters["password"]);
                                serviceProcessInstaller1.Password = System.Text.Encoding.Unicode.GetString(enocodedPwd);
                                // The decoded text replaces the encoded value in the shared
                                // parameters, so later install steps that read "password" see
                                // plain text.
                                Context.Parameters["password"] = System.Text.Encoding.Unicode.GetString(enocodedPwd);
                            }
                            else
                            {
                                serviceProcessInstaller1.Password = Context.Parameters["password"];
                            }
                        }
                    }
                }
                catch (Exception )
                {
                    // this happens if the login as string isnt one of the options. Set to NetworkService as default.
                    serviceProcessInstaller1.Account = ServiceAccount.NetworkService;
                }
            }

            if (Context.Parameters.ContainsKey("startMode".ToLowerInvariant()))
            {
                // Unrecognised values keep the Automatic start type set in InitializeComponent.
                switch (Context.Parameters["startMode"].ToLowerInvariant())
                {
                    case "automatic":
                        Service1.StartType = ServiceStartMode.Automatic;
                        break;
                    case "disabled":
                        Service1.StartType = ServiceStartMode.Disabled;
                        break;
                    case "manual":
                        Service1.StartType = ServiceStartMode.Manual;
                        break;
                    default:
                        break;
                }
            }

            if (Context.Parameters.ContainsKey("displayname".ToLowerInvariant()))
            {
                Service1.DisplayName = Context.Parameters["displayname".ToLowerInvariant()];
            }

            if (Context.Parameters.ContainsKey("path".ToLowerInvariant()))
            {
                // Replaces the empty Path set in InitializeComponent.
                Service1.Path = Context.Parameters["path".ToLowerInvariant()];
            }
            
            //Create Event Source needitated by the Log() method which also checks for the existence of source name so is safe to call multiple times
            if (!EventLog.SourceExists(Service1.ServiceName))
            {
                // Registers the service name as a source in the Application log; BeforeUninstall
                // removes it again.
                EventLog.CreateEventSource(Service1.ServiceName, "Application");
            }
        }

    }
}
