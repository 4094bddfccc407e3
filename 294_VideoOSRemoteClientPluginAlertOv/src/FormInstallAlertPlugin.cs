/*
 * A Windows Forms launcher that stays hidden while it reads the Smart Client install location from
 * the local machine registry, builds the Alert plugin target folder from it, and checks two
 * installer registry keys against a version threshold. It then runs Setup.Exe from its own folder
 * with TARGETDIR, SCDIR and SCWRITE arguments and waits for it to finish before closing. All the
 * work happens in the Load handler, so Main only starts the message loop with the form. Errors
 * appear in message boxes that briefly show the form as their owner.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using System.IO;
using System.Resources;
using System.Diagnostics;
using Microsoft.Win32;

namespace VideoOS.RemoteClient.Plugin.Alert.OverAllInstall
{
    public class FormInstallAlertPlugin : Form
    {
        private ResourceManager _resourceManager;
        /// <summary>
        /// Created on first use; the resource base name is the executing assembly's simple name
        /// plus ".Resources".
        /// </summary>
        private ResourceManager Resources
        {
            get
            {
                if (_resourceManager == null)
                {
                    _resourceManager = new ResourceManager(Assembly.GetExecutingAssembly().GetName().Name + ".Resources", Assembly.GetExecutingAssembly());
                }
                return _resourceManager;
            }
        }

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private Container components = null;

        /// <summary>
        /// Creates a new instance of the FormInstallAlertPlugin class.
        /// </summary>
        public FormInstallAlertPlugin()
        {
            // Required for Windows Form Designer support
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormInstallAlertPlugin));
            this.SuspendLayout();
            //
            // $this
            //
            resources.ApplyResources(this, "$this");
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "FormInstallAlertPlugin";
            this.Load += new System.EventHandler(this.FormInstallAlertPlugin_Load);
            this.ResumeLayout(false);
        }
        #endregion

        #region OVERALL CUSTOMISATION AREA
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Application.Run(new FormInstallAlertPlugin());
        }
        #endregion

        /// <summary>
        /// Returns the specified resource as a string.
        /// </summary>
        /// <param name="name">The name of the resource that holds the string</param>
        /// <returns>The value the resource contains</returns>
        private string ReadResource(string name)
        {
            string resourceString = string.Empty;
            try
            {
                // GetString returns null for an unknown name, which is turned into an empty
                // string; any exception also yields empty, so callers always get a non-null
                // string.
                resourceString = Resources.GetString(name);
                if (resourceString == null)
                    resourceString = string.Empty;
            }
            catch
            {
                resourceString = string.Empty;
            }
            return resourceString;
        }

        /// <summary>
        /// Shows the specified error message using a MessageBox
        /// </summary>
        /// <param name="errorMessage">The error message to show</param>
        /// <param name="errorCaption">The caption to show on the message box</param>
        /// <param name="errorIcon">The icon to show on the message box</param>
        private void ShowError(string errorMessage, string errorCaption, MessageBoxIcon errorIcon)
        {
            // The form works invisibly, so it is shown only so the message box has a visible
            // owner, then hidden again once the user dismisses it.
            this.Show();
            MessageBox.Show(this, errorMessage, errorCaption, MessageBoxButtons.OK, errorIcon);
            this.Hide();
        }

        /// <summary>
        /// Returns "" when the key or the value is missing; otherwise "Plugin" is appended with no
        /// separator, so a stored "C:\SC\" gives "C:\SC\Plugin".
        /// </summary>
        private string GetSCPluginPath()
        {
            String installPath =
            "SOFTWARE\\VideoOS\\SmartClient\\Installation";

            String superKey = "InstallPath";

            string pluginpath = "Plugin";

            using (RegistryKey hklm = Registry.LocalMachine.OpenSubKey(installPath))

            {
                if (hklm == null)
                    return "";

                // The "" default covers a missing InstallPath value, so ToString never sees null
                // here.
                string value = hklm.GetValue(superKey, "").ToString();
                if (value != "")
                    value += pluginpath;
                return value;

            }

        }

        /// <summary>
        ///  Determines the plugin target folder and the client version from the
        ///  registry and starts the setup with them
        /// </summary>
        private void FormInstallAlertPlugin_Load(object sender, EventArgs e)
        {
            // Keeps the form invisible for the whole run; only error boxes surface it.
            this.Hide();

            string targetDir = string.Empty;
            String SCDIR = ""; 
            
            // Get target dir
            try
            {
                targetDir = GetSCPluginPath();
                // Removes every "Plugin" occurrence, so "C:\SC\Plugin" gives an SCDIR of "C:\SC\".
                SCDIR = targetDir.Replace("Plugin", "");
            }
            catch (Exception ex)
            {
                targetDir = string.Empty;
                string message = ReadResource("FormInstallAlertPlugin.FailedToReadPath");
                ShowError(message + Environment.NewLine + ex.Message, this.Text, MessageBoxIcon.Error);
            }

            // try to clean up targetDir string
            targetDir = targetDir.Trim();
            // For example, "C:\SC\Plugin" becomes
            // "C:\SC\Plugin\VideoOS.RemoteClient.Plugin.Alert", while a path that already ends
            // with that folder name is kept as is.
            if (!string.IsNullOrEmpty(targetDir))
            {
                if (!targetDir.EndsWith("VideoOS.RemoteClient.Plugin.Alert"))
                    targetDir = Path.Combine(targetDir, "VideoOS.RemoteClient.Plugin.Alert");
            }
            else
            {
                // An empty path means no install was found or the read failed, so the user is told
                // and the launcher closes without starting setup.
                ShowError(InstallerLauncher.Properties.Resources.SmartClientNotPresent, this.Text, MessageBoxIcon.Information);
                Close();
                return;
            }
            // Passed to setup as SCWRITE; either registry check below can raise it to 1, and
            // neither sets it back to 0.
            int SCWRITE = 0; // 0 - FALSE, 1, TRUE.
            try
            {
                RegistryKey HklmKey = Registry.LocalMachine;
                RegistryKey client = HklmKey.OpenSubKey("SOFTWARE\\Classes\\Installer\\Products\\2BDFB2C040BCD794687F00F54AD3B5B1");
                if(client != null)
                {
                    // A missing Version value defaults to the threshold itself, which is not
                    // lower, so only a stored value strictly below it sets the flag.
                    int version = (int)client.GetValue("Version", 83886081);
                    if(version < 83886081)
                    {
                        SCWRITE = 1;
                    }
                }
                // Checked the same way as the first key; a missing key is simply skipped.
                client = HklmKey.OpenSubKey("SOFTWARE\\Wow6432Node\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\{0C2BFDB2-CB04-497D-86F7-005FA43D5B1B}");
                if(client !=  null)
                {
                    int version = (int)client.GetValue("Version", 83886081);
                    if(version < 83886081)
                    {
                        SCWRITE = 1;
                    }
                }
            }
            catch (Exception ex)
            {
                targetDir = string.Empty;
                string message = ReadResource("FormInstallAlertPlugin.FailedToReadPath");
                ShowError(message + Environment.NewLine + ex.Message, this.Text, MessageBoxIcon.Error);
            }

            try
            {
                // Setup.Exe is expected next to the entry assembly, not in the current working
                // directory.
                string execPath = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
                execPath = Path.Combine(execPath, "Setup.Exe");
                // Each value is quoted so paths with spaces stay single arguments, e.g.
                // TARGETDIR="C:\SC\Plugin\VideoOS.RemoteClient.Plugin.Alert" SCDIR="C:\SC\"
                // SCWRITE="0".
                Process installProcess = Process.Start(execPath, $"TARGETDIR=\"{targetDir}\" SCDIR=\"{SCDIR}\" SCWRITE=\"{SCWRITE}\"");
                // Blocks the UI thread until setup exits; the form is hidden, so nothing needs
                // repainting meanwhile.
                installProcess.WaitForExit();
            }
            catch (Exception ex)
            {
                ShowError(ex.Message, this.Text, MessageBoxIcon.Error);
            }

            // Closing the only form ends Application.Run in Main and so ends the process.
            Close();
        }        
    }
}
