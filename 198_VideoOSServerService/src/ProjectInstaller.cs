/*
 * Installs the server as a Windows service. The constructor sets the service name and description
 * from resources. It leaves the service disabled and not started, adds a restart, restart, none
 * failure sequence, and makes sure an Application event log source exists under the service name.
 * BeforeInstall chooses the run account from install parameters, and AfterInstall sets the
 * interactive bit in the service's registry Type value. Uninstall removes the event log source.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration.Install;
using System.Diagnostics;
using System.ServiceProcess;
using System.Text;
using Microsoft.Win32;
using VideoOS.Common.Integration;
using VideoOS.Server.Service.Properties;
using VideoOS.Utilities.Service;

namespace VideoOS.Server.Service
{
    [RunInstaller(true)]
    public class ProjectInstaller : Installer
    {
        private ServiceProcessInstaller serviceProcessInstaller1;
        private ServiceInstallerEx serviceInstaller1;
        private Container components;

        /// <summary> 
        ///  ProjectInstaller
        /// </summary>
        public ProjectInstaller()
            : base()
        {
            // This call is required by the Designer.
            InitializeComponent();

            // Change service name according to product
            serviceInstaller1.ServiceName = OemResources.Instance.Server.ServiceName;

            // Service description
            serviceInstaller1.Description = Resources.ServerServiceDescription;

            // Make sure the service is not started on install
            serviceInstaller1.StartType = ServiceStartMode.Disabled;
            // A Disabled start mode together with StartOnInstall false leaves the service stopped
            // after setup, and it cannot be started until its start mode is changed.
            serviceInstaller1.StartOnInstall = false;

            // Setup recovering when service fails
            serviceInstaller1.FailCountResetTime = 600;
            // The first and second failures restart the service and the third takes no action.
            // ServerService.SetServiceRecoveryOptions(true) writes this same sequence again on
            // every start.
            serviceInstaller1.FailureActions.Add(new FailureAction(RecoverAction.Restart, 60000));
            serviceInstaller1.FailureActions.Add(new FailureAction(RecoverAction.Restart, 60000));
            serviceInstaller1.FailureActions.Add(new FailureAction(RecoverAction.None, 60000));

            // This runs whenever the installer is constructed, for install and uninstall alike.
            // The source name must match the one AddEventLogEntry writes to.
            if (!EventLog.SourceExists(OemResources.Instance.Server.ServiceName))
            {
                EventLog.CreateEventSource(OemResources.Instance.Server.ServiceName, "Application");
            }

            // Add installer event handlers
            BeforeInstall += Installer_OnBeforeInstall;
            BeforeUninstall += ProjectInstaller_BeforeUninstall;
            AfterInstall += (sender, e) => TurnOnAllowServiceToInteractWithDesktop();
        }

        /// <summary>
        /// Opens the service key writable, reads its Type value and ORs in 256, keeping the other
        /// bits. For example, a Type of 16 becomes 272. A missing key or value returns quietly, so
        /// the install step does not fail here.
        /// </summary>
        void TurnOnAllowServiceToInteractWithDesktop()
        {
            // Service installer should always set "Allow service to interact with desktop".

            // C# ServiceInstaller/ServiceInstallerEx doesn't have a way to set these so we have to do so manually in the registry.
            RegistryKey serviceRegistry = Registry.LocalMachine.OpenSubKey(string.Format(@"SYSTEM\CurrentControlSet\Services\{0}",serviceInstaller1.ServiceName), true);
            if (serviceRegistry == null)
            {
                // Guess the service was not installed correctly.
                return;
            }

            object serviceType = serviceRegistry.GetValue("Type");
            if (serviceType == null)
            {
                return;
            }

            // Add the interactive process flag to the existing service type.
            serviceRegistry.SetValue("Type", (int)serviceType | 256);
        }

        /// <summary>
        /// Account handling is skipped when any uninstall switch is present. Without an "account"
        /// parameter, or with an unrecognised value, the LocalSystem default set in
        /// InitializeComponent stays.
        /// </summary>
        private void Installer_OnBeforeInstall(object source, InstallEventArgs args)
        {
            // Setup service to run according to command line parameters
            if (!Context.Parameters.ContainsKey("u") && !Context.Parameters.ContainsKey("U") && !Context.Parameters.ContainsKey("uninstall") && !Context.Parameters.ContainsKey("UNINSTALL"))
            {
                if (Context.Parameters.ContainsKey("account".ToLowerInvariant()))
                {
                    // The value is lowercased, so "LocalService" and "LOCALSERVICE" both match.
                    string account = Context.Parameters["account"].ToLowerInvariant();
                    switch (account)
                    {
                        case "localsystem":
                            serviceProcessInstaller1.Account = ServiceAccount.LocalSystem;
                            break;
                        case "localservice":
                            serviceProcessInstaller1.Account = ServiceAccount.LocalService;
                            break;
                        case "networkservice":
                            serviceProcessInstaller1.Account = ServiceAccount.NetworkService;
                            break;
                        case "user":
                            serviceProcessInstaller1.Account = ServiceAccount.User;
                            // A User account is kept only when both username and password are
                            // given. Otherwise the code falls back to LocalSystem below.
                            if (Context.Parameters.ContainsKey("username") && Context.Parameters.ContainsKey("password"))
                            {
                                serviceProcessInstaller1.Username = Context.Parameters["username"];
                                if (Context.Parameters.ContainsKey("IsPasswordEncoded"))
                                {
                                    bool isPasswordEncoded;
                                    // The password is decoded only when IsPasswordEncoded parses
                                    // as true. A value such as "yes" fails TryParse, and the raw
                                    // password is used as it is.
                                    if (bool.TryParse(Context.Parameters["IsPasswordEncoded"], out isPasswordEncoded) && isPasswordEncoded)
                                    {
                                        // The parameter holds Base64 of UTF-16 little-endian bytes
                                        // (Encoding.Unicode). Invalid Base64 throws
                                        // FormatException out of this handler.
                                        byte[] passwordAsBytes = Convert.FromBase64String(Context.Parameters["password"]);
                                        serviceProcessInstaller1.Password = Encoding.Unicode.GetString(passwordAsBytes);
                                        // Writing the decoded text back means later readers of
                                        // Context.Parameters in this install see the plain
                                        // password, not its Base64 form.
                                        Context.Parameters["password"] = Encoding.Unicode.GetString(passwordAsBytes);
                                    }
                                    else
                                    {
                                        serviceProcessInstaller1.Password = Context.Parameters["password"];
                                    }
                                }
                                else
                                {
                                    serviceProcessInstaller1.Password = Context.Parameters["password"];
                                }
                            }
                            else
                            {
                                serviceProcessInstaller1.Account = ServiceAccount.LocalSystem;
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Cleans up by deleting event log source.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ProjectInstaller_BeforeUninstall(object sender, InstallEventArgs e)
        {
            // Only SecurityException is ignored, so uninstall goes on when the caller lacks rights
            // to remove the source. Other errors are not caught here.
            try
            {
                EventLog.DeleteEventSource(OemResources.Instance.Server.ServiceName);
            }
            catch (System.Security.SecurityException)
            {
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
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
            serviceProcessInstaller1 = new System.ServiceProcess.ServiceProcessInstaller();
            serviceInstaller1 = new VideoOS.Utilities.Service.ServiceInstallerEx();

            // 
            // ProjectInstaller
            // 
            serviceProcessInstaller1.Account = System.ServiceProcess.ServiceAccount.LocalSystem;
            serviceProcessInstaller1.Password = null;
            serviceProcessInstaller1.Username = null;

            serviceInstaller1.Path = "";
            // 
            // serviceInstaller1
            // 
            serviceInstaller1.ServiceName = "ServerTest";
            // 
            // ProjectInstaller
            // 
            Installers.AddRange(new Installer[] { serviceProcessInstaller1, serviceInstaller1 });
        }
        #endregion
    }
}
