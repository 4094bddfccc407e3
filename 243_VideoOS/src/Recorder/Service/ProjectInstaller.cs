/*
 * Registers the recorder as a Windows service when the class is run by the installer tool. The
 * constructor sets the description, a failure policy of two restarts then no action, and a
 * dependency on RpcSs. Before install, context parameters from the command line override the
 * account, start mode, display name, executable path and service name, and an Application event
 * log source with the service's name is created. After install the extended service configuration
 * is applied. Before uninstall, the service name is rebuilt from the same instance id rule so the
 * matching event source is deleted.
 */
using System;
using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;
using System.Text;
using VideoOS.Utilities.Service;

using System.Diagnostics;
using System.Security;
using VideoOS.Common.Integration;

namespace VideoOS.Recorder.Service
{
    /// <summary>
    /// RunInstaller(true) marks this class as the one the installer tool runs.
    /// </summary>
    [RunInstaller(true)]
    public class ProjectInstaller : Installer
    {
        // these names are fixed by the installers so not have them localized
        private ServiceProcessInstaller serviceProcessInstaller1;
        /// <summary>
        /// The extended installer carries the failure actions, reset time and dependencies that
        /// ServiceInstaller alone does not set here.
        /// </summary>
        private ServiceInstallerEx serviceInstaller1;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Constructer
        /// </summary>
        public ProjectInstaller() : base()
        {
            // This call is required by the Designer.
            InitializeComponent();

            serviceInstaller1.Description = Resource.RecorderServiceDescription;
            serviceInstaller1.FailCountResetTime = 600;
            // Actions are added in order: restart, restart, then None, each with a delay of 60000.
            serviceInstaller1.FailureActions.Add(new FailureAction(RecoverAction.Restart, 60 * 1000));
            serviceInstaller1.FailureActions.Add(new FailureAction(RecoverAction.Restart, 60 * 1000));
            serviceInstaller1.FailureActions.Add(new FailureAction(RecoverAction.None, 60 * 1000));
            // The service depends on RpcSs, the RPC service, so the service manager starts it
            // first.
            serviceInstaller1.ServicesDependedOn = new[] { "RpcSs" };

            BeforeInstall += Installer_OnBeforeInstall;
            AfterInstall += ProjectInstaller_AfterInstall;
            BeforeUninstall += ProjectInstaller_BeforeUninstall;
        }

        private void ProjectInstaller_AfterInstall(object sender, InstallEventArgs e)
        {
            // Runs after the base installers have created the service entry, applying the
            // configuration built in the constructor and the before-install handler.
            serviceInstaller1.UpdateServiceConfig();
        }

        /// <summary>
        /// Runs before the child installers act, so the account, start type, name and path set here
        /// are the ones registered. An uninstall flag in any of the four spellings skips all
        /// changes.
        /// </summary>
        private void Installer_OnBeforeInstall(object source, InstallEventArgs args)
        {
            //if base params are not passed in (maybe start service failed or something), don't update any service parameters
            if (Context.Parameters.ContainsKey("u") || Context.Parameters.ContainsKey("U") || Context.Parameters.ContainsKey("uninstall") || Context.Parameters.ContainsKey("UNINSTALL"))
                return;
            // The value is compared in lowercase; an unknown value keeps the designer default
            // LocalSystem.
            if (Context.Parameters.ContainsKey("account"))
            {
                switch (Context.Parameters["account"].ToLowerInvariant())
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
                        // The user account needs both username and password; if either is missing,
                        // the account falls back to LocalSystem.
                        if (Context.Parameters.ContainsKey("username") && Context.Parameters.ContainsKey("password"))
                        {
                            serviceProcessInstaller1.Username = Context.Parameters["username"];
                            if (Context.Parameters.ContainsKey("password"))
                            {
                                if (Context.Parameters.ContainsKey("IsPasswordEncoded"))
                                {
                                    bool parsedPassValue;
                                    // parse the boolean argument, if not True, don't treat the password as encoded
                                    if (bool.TryParse(Context.Parameters["IsPasswordEncoded"], out parsedPassValue) && parsedPassValue)
                                    {
                                        // decode the password
                                        var unescapedValue =
                                            System.Convert.FromBase64String(Context.Parameters["password"]);
                                        // The Base64 text decodes to UTF-16 bytes. Invalid Base64
                                        // makes Convert.FromBase64String throw a FormatException,
                                        // which leaves this handler.
                                        serviceProcessInstaller1.Password = Encoding.Unicode.GetString(unescapedValue);
                                        // update the params with the decoded value for other functions to use
                                        Context.Parameters["password"] = Encoding.Unicode.GetString(unescapedValue);
                                    }
                                    else
                                        serviceProcessInstaller1.Password = Context.Parameters["password"];
                                }
                                else
                                    serviceProcessInstaller1.Password = Context.Parameters["password"];
                            }
                        }
                        else // user account, but not user info passed in. Set to local system account as a default.
                            serviceProcessInstaller1.Account = ServiceAccount.LocalSystem;
                        break;
                }
            }
            // An unknown or absent startMode keeps the designer default Disabled.
            if (Context.Parameters.ContainsKey("startMode"))
            {
                switch (Context.Parameters["startMode"].ToLowerInvariant())
                {
                    case "automatic":
                        serviceInstaller1.StartType = ServiceStartMode.Automatic;
                        break;

                    case "disabled":
                        serviceInstaller1.StartType = ServiceStartMode.Disabled;
                        break;

                    case "manual":
                        serviceInstaller1.StartType = ServiceStartMode.Manual;
                        break;
                }
            }
            if (Context.Parameters.ContainsKey("displayname"))
                serviceInstaller1.DisplayName = Context.Parameters["displayname"];
            if (Context.Parameters.ContainsKey("path"))
            {
                serviceInstaller1.Path = Context.Parameters["path"];
                // The instance id is appended as an argument: path "rec.exe" with instanceid 2
                // becomes "rec.exe -i:2".
                if (Context.Parameters.ContainsKey("instanceid"))
                    serviceInstaller1.Path = serviceInstaller1.Path + " -i:" + Context.Parameters["instanceid"];
            }

            // This always replaces the designer name "RecorderTest": instanceid 2 gives the OEM
            // recorder name followed by " 2".
            if (Context.Parameters.ContainsKey("instanceid"))
                serviceInstaller1.ServiceName = OemResources.Instance.Recorder.ServiceName + " " + Context.Parameters["instanceid"];
            else
                serviceInstaller1.ServiceName = OemResources.Instance.Recorder.ServiceName;
            // The event source is created under the final service name, so this step must come
            // after the name is set.
            if (!EventLog.SourceExists(serviceInstaller1.ServiceName))
            {
                // Create the source, if it does not already exist.
                EventLog.CreateEventSource(serviceInstaller1.ServiceName, "Application");
            }

            // For a failover recorder, all three failure actions are removed, so the service
            // manager does not restart it.
            if (Context.Parameters.ContainsKey("failoverrecorder") && string.Equals(Context.Parameters["failoverrecorder"], "true", StringComparison.OrdinalIgnoreCase))
                serviceInstaller1.FailureActions.Clear();
        }
        private void ProjectInstaller_BeforeUninstall(object sender, InstallEventArgs e)
        {
            // Rebuilds the name exactly as at install time; a different instanceid would target
            // another service's event source.
            if (Context.Parameters.ContainsKey("instanceid"))
                serviceInstaller1.ServiceName = OemResources.Instance.Recorder.ServiceName + " " + Context.Parameters["instanceid"];
            else
                serviceInstaller1.ServiceName = OemResources.Instance.Recorder.ServiceName;
            // A SecurityException is ignored so uninstall continues without deleting the source;
            // other exceptions still propagate.
            try
            {
                // Delete the event source.
                EventLog.DeleteEventSource(serviceInstaller1.ServiceName);
            }
            catch (SecurityException)
            {
                //ignore not having access to deleting the source
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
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
            this.serviceProcessInstaller1 = new ServiceProcessInstaller();
            this.serviceInstaller1 = new ServiceInstallerEx();
            // 
            // serviceProcessInstaller1
            // 
            this.serviceProcessInstaller1.Account = ServiceAccount.LocalSystem;
            this.serviceProcessInstaller1.Password = null;
            this.serviceProcessInstaller1.Username = null;
            // 
            // serviceInstaller1
            // 
            this.serviceInstaller1.ServiceName = "RecorderTest";
            this.serviceInstaller1.StartType = ServiceStartMode.Disabled;
            this.serviceInstaller1.StartOnInstall = false;
            // 
            // ProjectInstaller
            this.Installers.AddRange(new Installer[] { this.serviceProcessInstaller1, this.serviceInstaller1 });

        }
        #endregion
    }
}
