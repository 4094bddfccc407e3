/*
 * Configures how the server process is installed as a Windows service. The constructor builds a
 * process installer and a service installer with defaults: LocalSystem, disabled start and no
 * start on install. It then adds failure recovery and an RPC dependency, and hooks three installer
 * events. Before install, parameters from the install context can override the account,
 * credentials, start mode, display name, description, path and service name, and an Application
 * event log source is registered under the final service name. After install the extended
 * installer's UpdateServiceConfig is called, and before uninstall the service name is taken again
 * from the parameters.
 */
using System;
using System.ComponentModel;
using System.Configuration.Install;
using System.Diagnostics;
using System.ServiceProcess;
using System.Text;
using System.Windows.Forms;
using VideoOS.Utilities.Service;

// ReSharper disable once CheckNamespace
namespace VideoOS.Event.Server
{
    /// <summary>
    /// Implements existing functionality from project setup files, i.e. sets the username/password for service log-on.
    /// </summary>
    [RunInstaller(true)]
    public class ProjectInstaller : Installer
    {
        private ServiceProcessInstaller serviceProcessInstaller1;
        private ServiceInstallerEx serviceInstaller1;
        private IContainer components;

        public ProjectInstaller()
        {
            InitializeComponent();

            // More flexible recover options
            serviceInstaller1.FailCountResetTime = 600;
            serviceInstaller1.FailureActions.Add(new FailureAction(RecoverAction.Restart, 60000));
            serviceInstaller1.FailureActions.Add(new FailureAction(RecoverAction.Restart, 60000));
            serviceInstaller1.FailureActions.Add(new FailureAction(RecoverAction.None, 60000));

            ((ServiceInstaller)serviceInstaller1).ServicesDependedOn = new[] { "RpcSs" };
            // The handlers run during install or uninstall. By then the installer framework has
            // filled Context.Parameters from the command line.
            BeforeInstall += Installer_OnBeforeInstall;
            AfterInstall += ProjectInstaller_AfterInstall;
            BeforeUninstall += ProjectInstaller_BeforeUninstall;
        }

        void ProjectInstaller_AfterInstall(object sender, InstallEventArgs e)
        {
            // AfterInstall fires once the child installers have registered the service. The
            // service entry therefore exists when the extended settings held by serviceInstaller1
            // are applied here.
            serviceInstaller1.UpdateServiceConfig();
        }

        void Installer_OnBeforeInstall(object source, InstallEventArgs args)
        {
            // Context.Parameters is a StringDictionary, which stores keys in lower case and looks
            // them up case-insensitively. So "u" and "U" match the same key, and later lookups
            // such as "startMode" find "startmode". When any uninstall switch is present, no
            // setting is changed.
            if (Context.Parameters.ContainsKey("u") || Context.Parameters.ContainsKey("U") || Context.Parameters.ContainsKey("uninstall") || Context.Parameters.ContainsKey("UNINSTALL"))
            { //no change
            }
            else
            {
                if (Context.Parameters.ContainsKey("account".ToLowerInvariant()))
                {
                    // Values are compared in lower case, so /account=LocalService works. An
                    // unknown value leaves the LocalSystem default from InitializeComponent.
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

                            // User needs a username plus either password or passwordBase64. If
                            // either is missing, the account falls back to LocalSystem and no
                            // credentials are set.
                            serviceProcessInstaller1.Account = ServiceAccount.User;
                            if (Context.Parameters.ContainsKey("username".ToLowerInvariant()))
                            {
                                if (Context.Parameters.ContainsKey("password".ToLowerInvariant()) ||
                                Context.Parameters.ContainsKey("passwordBase64".ToLowerInvariant()))
                                {
                                    serviceProcessInstaller1.Username = Context.Parameters["username"];

                                    // A plain password takes precedence when both password and
                                    // passwordBase64 are given.
                                    if (Context.Parameters.ContainsKey("password".ToLowerInvariant()))
                                    {
                                        serviceProcessInstaller1.Password = Context.Parameters["password"];
                                    }
                                    else if (Context.Parameters.ContainsKey("passwordBase64".ToLowerInvariant()))
                                    {
                                        var passwordEncoded = Context.Parameters["passwordBase64"];
                                        // The decoded bytes are read as UTF-16LE, so "ab" must be
                                        // passed as YQBiAA== (bytes 61 00 62 00). A value that is
                                        // not valid Base64 throws FormatException out of this
                                        // handler, which stops the install.
                                        var dataDecode = Convert.FromBase64String(passwordEncoded);
                                        serviceProcessInstaller1.Password = Encoding.Unicode.GetString(dataDecode);
                                    }
                                }
                                else
                                {
                                    serviceProcessInstaller1.Account = ServiceAccount.LocalSystem;
                                }
                            }
                            else
                            {
                                serviceProcessInstaller1.Account = ServiceAccount.LocalSystem;
                            }
                            break;
                    }
                }
                if (Context.Parameters.ContainsKey("startMode".ToLowerInvariant()))
                {
                    // An unrecognized start mode keeps the Disabled default.
                    switch (Context.Parameters["startMode"].ToLowerInvariant())
                    {
                        case "automatic":
                            ((ServiceInstaller)serviceInstaller1).StartType = ServiceStartMode.Automatic;
                            break;
                        case "disabled":
                            ((ServiceInstaller)serviceInstaller1).StartType = ServiceStartMode.Disabled;
                            break;
                        case "manual":
                            ((ServiceInstaller)serviceInstaller1).StartType = ServiceStartMode.Manual;
                            break;
                    }
                }
                if (Context.Parameters.ContainsKey("displayname".ToLowerInvariant()))
                {
                    serviceInstaller1.DisplayName = Context.Parameters["displayname".ToLowerInvariant()];
                }
                if (Context.Parameters.ContainsKey("description".ToLowerInvariant()))
                {
                    serviceInstaller1.Description = Context.Parameters["description".ToLowerInvariant()];
                }
                if (Context.Parameters.ContainsKey("path".ToLowerInvariant()))
                {
                    serviceInstaller1.Path = Context.Parameters["path".ToLowerInvariant()];
                }
                // The service name is overridden before the event source check, so the source is
                // registered under the final name.
                if (Context.Parameters.ContainsKey("servicename".ToLowerInvariant()))
                {
                    ((ServiceInstaller)serviceInstaller1).ServiceName = Context.Parameters["servicename".ToLowerInvariant()];
                }
                // Creates an Application log source named after the service only when no source
                // with that name exists yet.
                if (!EventLog.SourceExists(((ServiceInstaller)serviceInstaller1).ServiceName))
                {
                    EventLog.CreateEventSource(((ServiceInstaller)serviceInstaller1).ServiceName, "Application");
                }

            }


        }

        /// <summary>
        /// The service to remove is named by the displayname parameter, or else by the servicename
        /// parameter; without either, the default service name is kept.
        /// </summary>
        void ProjectInstaller_BeforeUninstall(object sender, InstallEventArgs e)
        {
            // This runs before the child installers uninstall, so the name set here is the service
            // they remove.
            if (Context.Parameters.ContainsKey("displayname"))
            {
                ((ServiceInstaller)serviceInstaller1).ServiceName = Context.Parameters["displayname"];
            }
            else if (Context.Parameters.ContainsKey("servicename"))
            {
                ((ServiceInstaller)serviceInstaller1).ServiceName = Context.Parameters["servicename"];
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the defaults that Installer_OnBeforeInstall may override: LocalSystem with no
        /// username or password, service name RecorderTest, start type Disabled and no start on
        /// install. The process installer is added to Installers ahead of the service installer.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            serviceProcessInstaller1 = new ServiceProcessInstaller();
            serviceInstaller1 = new ServiceInstallerEx();
            serviceProcessInstaller1.Account = ServiceAccount.LocalSystem;
            serviceProcessInstaller1.Password = null;
            serviceProcessInstaller1.Username = null;
            ((ServiceInstaller)serviceInstaller1).ServiceName = "RecorderTest";
            ((ServiceInstaller)serviceInstaller1).StartType = ServiceStartMode.Disabled;
            serviceInstaller1.StartOnInstall = false;
            Installers.AddRange(new Installer[] { serviceProcessInstaller1, serviceInstaller1 });
        }
    }
}
