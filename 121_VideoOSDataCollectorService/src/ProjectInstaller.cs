/*
 * Registers the data collector as a Windows service at install time. The constructor names the
 * service from OEM resources, sets its description and failure recovery, and hooks three installer
 * events. Before install, command-line parameters choose the account, the password handling and an
 * optional path; after install, the recovery settings are written to the installed service; before
 * uninstall, the service name is set again so the right service is removed.
 */
using System;
using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;
using VideoOS.DataCollector.Service.Properties;
using VideoOS.Utilities.Service;
using VideoOS.Vms.Utilities.Oem;

namespace VideoOS.DataCollector.Service
{
    [RunInstaller(true)]
    public partial class ProjectInstaller : System.Configuration.Install.Installer
    {
        public ProjectInstaller()
        {
            // Must run first: it creates both installers with LocalSystem, Automatic start and a
            // fixed service name, which the next lines overwrite.
            InitializeComponent();
            serviceInstaller1.ServiceName = OemResources.Instance.DataCollector.ServiceName;
            serviceInstaller1.DisplayName = OemResources.Instance.DataCollector.ServiceName;
            serviceInstaller1.Description = Resources.DataCollectorServiceDescription;
            serviceInstaller1.FailCountResetTime = 10 * 60; // 10 minutes
            // FailCountResetTime is in seconds, so 10 * 60 = 600; the first two failures each
            // restart the service after 60000 ms and the third takes no action.
            serviceInstaller1.FailureActions.Add(new FailureAction(RecoverAction.Restart, 1 * 60 * 1000)); // 1 minute
            serviceInstaller1.FailureActions.Add(new FailureAction(RecoverAction.Restart, 1 * 60 * 1000)); // 1 minute
            serviceInstaller1.FailureActions.Add(new FailureAction(RecoverAction.None, 1 * 60 * 1000)); // 1 minute

            BeforeInstall += new System.Configuration.Install.InstallEventHandler(this.Installer_OnBeforeInstall);
            AfterInstall += new InstallEventHandler(this.ProjectInstaller_AfterInstall);
            BeforeUninstall += new InstallEventHandler(this.ProjectInstaller_BeforeUninstall);
        }

        void ProjectInstaller_AfterInstall(object sender, InstallEventArgs e)
        {
            // Recovery settings are pushed to the now-installed service, the same call
            // DataCollectorService uses when it changes recovery options at runtime.
            serviceInstaller1.UpdateServiceConfig();
        }

        private void Installer_OnBeforeInstall(object source, InstallEventArgs args)
        {
            // With "u" or "uninstall" present, account and path handling is skipped entirely.
            if (Context.Parameters.ContainsKey("u") || Context.Parameters.ContainsKey("uninstall"))
            { // Uninstall, allow then service to be stopped before removal
                return;
            }
            if (Context.Parameters.ContainsKey("account"))
            {
                // The account value is matched case-insensitively; any unrecognised value leaves
                // the LocalSystem account set in InitializeComponent.
                switch (Context.Parameters["account"].ToUpperInvariant())
                {
                    case "LOCALSYSTEM":
                        {
                            serviceProcessInstaller1.Account = ServiceAccount.LocalSystem;
                            break;
                        }
                    case "LOCALSERVICE":
                        {
                            serviceProcessInstaller1.Account = ServiceAccount.LocalService;
                            break;
                        }
                    case "NETWORKSERVICE":
                        {
                            serviceProcessInstaller1.Account = ServiceAccount.NetworkService;
                            break;
                        }
                    case "USER":
                        {
                            serviceProcessInstaller1.Account = ServiceAccount.User;

                            // Both USERNAME and PASSWORD are needed; with either missing, the else
                            // branch falls back to LocalSystem.
                            if (Context.Parameters.ContainsKey("USERNAME") && Context.Parameters.ContainsKey("PASSWORD"))
                            {
                                serviceProcessInstaller1.Username = Context.Parameters["USERNAME"];

                                if (Context.Parameters.ContainsKey("ISPASSWORDENCODED"))
                                {
                                    bool isPasswordEncoded;
                                    // Only a value that parses to true triggers decoding; "false"
                                    // or unparsable text uses the password as given.
                                    if (bool.TryParse(Context.Parameters["ISPASSWORDENCODED"], out isPasswordEncoded) &&
                                        isPasswordEncoded)
                                    {
                                        // The password is Base64 of UTF-16 bytes: "YQBiAA==" gives
                                        // bytes 61 00 62 00, which decode to "ab". Input that is
                                        // not valid Base64 throws FormatException and stops the
                                        // install.
                                        var bytes = Convert.FromBase64String(Context.Parameters["PASSWORD"]);
                                        serviceProcessInstaller1.Password = System.Text.Encoding.Unicode.GetString(bytes);

                                        // The decoded text replaces the encoded parameter, so any
                                        // later reader of PASSWORD gets plain text.
                                        Context.Parameters["PASSWORD"] = System.Text.Encoding.Unicode.GetString(bytes);
                                    }
                                    else
                                        serviceProcessInstaller1.Password = Context.Parameters["PASSWORD"];
                                }
                                else
                                    serviceProcessInstaller1.Password = Context.Parameters["PASSWORD"];
                            }
                            else // fall back to LocalSystem if credentials wasn't passed (a bug in some older installer)
                                serviceProcessInstaller1.Account = ServiceAccount.LocalSystem;
                            break;
                        }
                }
            }
            // Automatic start is set on every install, whatever the parameters say.
            serviceInstaller1.StartType = ServiceStartMode.Automatic; // Enforces that the service is automatic
            if (Context.Parameters.ContainsKey("path"))
                serviceInstaller1.Path = Context.Parameters["path"];
        }

        private void ProjectInstaller_BeforeUninstall(object sender, InstallEventArgs e)
        {
            // The name comes from OEM resources again so the uninstall targets the same service
            // the constructor named.
            serviceInstaller1.ServiceName = OemResources.Instance.DataCollector.ServiceName;
        }
    }
}
