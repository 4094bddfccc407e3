/*
 * Runs the uninstall step of the wizard: on activation it fills the labels, builds the list of
 * package IDs to remove from InstallerManager's install info, and subscribes to the task
 * sequencer's progress and message events. It then runs ProcessWatcher's check. If that check
 * fails it cancels the wizard, and otherwise it hides navigation and starts an asynchronous
 * uninstall with UninstallationEnded as the callback. The setters touch controls only on the UI
 * thread, re-posting themselves through progressBarTotalProgress.Invoke when called from
 * elsewhere. The callback finishes the uninstall and shows the Done button and a completion page,
 * a restart page when a reboot is pending, or an error page.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using VideoOS.Installer.Common;
using VideoOS.Installer.Configuration;
using VideoOS.Installer.Logging;
using VideoOS.Installer.Manager;
using VideoOS.Installer.UI.ErrorHandling;
using VideoOS.Installer.UI.Framework;
using VideoOS.Installer.UI.Properties;

namespace VideoOS.Installer.UI
{
    /// <summary>
    /// Uninstallation page.
    /// Uninstalls the installed packages and shows the progress of the uninstallation.
    /// </summary>
    public class WizardPageUninstallation : WizardPageBase
    {
        /// <summary>
        /// Container released in Dispose when it is not null.
        /// </summary>
        private IContainer components = null;

        // A progress bar. Used to describe the overall progress of the current procedure.
        private System.Windows.Forms.ProgressBar progressBarTotalProgress;

        // A label. Used to describe the current procedure.
        private System.Windows.Forms.Label labelTotalProgress;
        private System.Windows.Forms.Label labelHeadline;
        private System.Windows.Forms.Button buttonDone;

        /// <summary>
        /// These delegate types match RenameCancelButton, SetMessage, SetOverallProgress and
        /// ShowMessagePage, so each method can pass itself to Control.Invoke.
        /// </summary>
        private delegate void SetContinueDelegate();

        private delegate void SetMessageDelegate(string message);

        private delegate void SetOverallProgressDelegate(int value, int maximum);

        private delegate void ShowErrorDelegate(Exception ex, bool deleteFiles);

        /// <summary>
        /// Initializes a new instance of the WizardPageUninstallation class.
        /// </summary>
        public WizardPageUninstallation(InstallInfo installInfo)
        {
            // Required if you are using the Visual Studio Forms designer .
            InitializeComponent();
            // With mnemonics off, an '&' in a product name or sequencer message is shown literally
            // instead of becoming an access-key underline.
            labelHeadline.UseMnemonic = false;
            labelTotalProgress.UseMnemonic = false;
            // Stays hidden until RenameCancelButton shows it after a successful EndUninstall.
            buttonDone.Hide();
        }


        /// <summary>
        /// creates a sequence class with packages to be uninstalled
        /// </summary>
        private void SetUpSequenceManager()
        {
            // Collects IDs in order: every recorded installed package first, then the
            // not-installed packages that pass the filter below.
            List<string> packages = new List<string>();

            if (InstallerManager.Instance.InstallInfo.InstalledPackages != null)
            {
                foreach (PackageRefType installedPackage in InstallerManager.Instance.InstallInfo.InstalledPackages)
                {
                    packages.Add(installedPackage.ID);
                }
            }
            else
            {
                LogManager.Write("InstallInfo.InstalledPackages is empty");
            }

            // Keyed by package ID, so a configuration with two packages sharing an ID throws here,
            // and a not-installed ID missing from the configuration throws at the lookup below.
            var installerPackageTypes = InstallerManager.Instance.InstallerConfig.InstallerPackages.ToDictionary(i => i.ID);

            if (InstallerManager.Instance.InstallInfo.NotInstalledPackages != null)
            {
                foreach (var installedPackage in InstallerManager.Instance.InstallInfo.NotInstalledPackages)
                {

                    InstallerPackageType installerPackage = installerPackageTypes[installedPackage.ID];
                    // Only the first PrimaryFile entry is used, resolved against the installer's
                    // current directory.
                    var fullPath = Path.Combine(InstallerManager.Instance.CurrentDirectory, installerPackage.ProductManifest.PackageData.PrimaryFile[0]);
                    // Filled through the ref argument with the name the helper found, and left
                    // null if the helper sets nothing.
                    string displayNameFromRegistry = null;
                    // Consider packages that are installed by this source (whether we consider other sources or not)
                    var htmlState = ComponentInstalledHelper.ComponentIsInstalled(installerPackage.ProductManifest.PackageData.ProductInfo.ProductCode, fullPath, ref displayNameFromRegistry);
                    // A not-installed package is still queued when this source installed it, when
                    // it has no uninstall conditions, or when other sources are allowed and the
                    // state is not NotInstalled.
                    if (htmlState == ComponentInstalledHelper.InstallationState.InstalledByThisSource || installerPackage.UninstallConditions == null ||
                        (installerPackage.UninstallConditions.AllowOtherSource && htmlState != ComponentInstalledHelper.InstallationState.NotInstalled))
                    {
                        // With publisher "Pub" and a registry name "Pub Video Server", every "Pub
                        // " is removed, giving "Video Server", which replaces the manifest display
                        // name. If the publisher appears without a trailing space, nothing is
                        // removed but the name is still copied.
                        if (displayNameFromRegistry != null && displayNameFromRegistry.
                            Contains(InstallerManager.Instance.InstallerConfig.InstallerInfo.Publisher))
                        {
                            displayNameFromRegistry = displayNameFromRegistry.Replace($"{InstallerManager.Instance.InstallerConfig.InstallerInfo.Publisher} ", "");
                            installerPackage.ProductManifest.PackageData.DisplayName = displayNameFromRegistry;
                        }
                        // The package is queued whether or not its display name was rewritten.
                        packages.Add(installedPackage.ID);
                    }
                }
            }

            // Ok here we handle some uninstall parameters.
            InstallerManager.Instance.UpdateParametersFromInstallInfoAndServerConfigurator();
            // The parameters are updated before the sequence manager is created, and
            // PackagesToUninstall is set only after it exists.
            InstallerManager.Instance.UpdatePackageParameters();

            InstallerManager.Instance.CreateSequenceManager();

            InstallerManager.Instance.SequenceManager.PackagesToUninstall = packages;

            // Logs one line per queued ID so the log records the exact uninstall set.
            foreach (var logmsg in packages)
            {
                LogManager.Write($"Package to uninstall {logmsg}.");
            }


            // Routes sequencer progress and status text to this page's handlers, which marshal
            // onto the UI thread.
            InstallerManager.Instance.SequenceManagerWrapper.TaskSequencer.OverallProgress += OnOverallProgress;
            
            InstallerManager.Instance.SequenceManagerWrapper.TaskSequencer.MessageChanged += OnMessageChanged;
        }

        /// <summary>
        /// loads all the resources
        /// </summary>
        private void LoadResources()
        {
            // Placeholder status text that the sequencer's MessageChanged events replace once work
            // starts.
            labelTotalProgress.Text = Resources.UninstallWelcome_PrepareUninstall;

            labelHeadline.Text =
                string.Format(Resources.Uninstalling_LabelHeadLine,
                    VersionFormat.GenerateProductNameWithVersionUninstallMode());
        }

        /// <summary>
        /// Changes the resource culture.
        /// </summary>
        /// <param name="culture"></param>
        public override void ReloadResources(System.Globalization.CultureInfo culture)
        {
            // The culture is set first so that both the base reload and LoadResources read strings
            // in the new language.
            Resources.Culture = culture;
            base.ReloadResources(culture);
            LoadResources();
        }

        #region Wizard Methods

        /// <summary>
        /// Will hide the navigation buttons after moving to the next page
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WizardPage_ShowFromNext(object sender, EventArgs e)
        {
            // The page runs unattended, so Back, Next and Cancel are removed as soon as it is
            // reached.
            Wizard.HideNavigationButtons();
        }
        
        #endregion

        #region Installation

        /// <summary>
        /// asynchronous uninstallation
        /// </summary>
        /// <param name="ar"></param>
        private void UninstallationEnded(IAsyncResult ar)
        {
            // BeginUninstall calls this on completion, possibly off the UI thread, so every
            // control change goes through the invoke-aware helpers.
            try
            {
                InstallerManager.Instance.RemoveInstallerShortcut();
                // A value of 0 against a maximum of 1 leaves the bar empty.
                SetOverallProgress(0, 1);
                
                // Any failure from the uninstall is rethrown here and handled by the catch block,
                // after the shortcut removal and progress reset have already run.
                InstallerManager.Instance.SequenceManager.EndUninstall(ar);
                RenameCancelButton();

                // Machine state and installer info are refreshed before the completion text is
                // stored in ErrorInfo for the message page.
                InstallerManager.Instance.VerifyCurrentMachineState(false);
                InstallerManager.Instance.UpdateInstallerInfo();
                ErrorInfo.SetErrorInfo(Resources.Uninstalling_CompletedHeadline,
                    string.Format(Resources.Uninstalling_CompletedMessage, VersionFormat.GenerateProductNameWithVersionUninstallMode()), null);
                // Passing true deletes the files in the installer's current directory before the
                // stored message is shown.
                ShowMessagePage(null, true);
            }
            catch (Exception ex)
            { 
                // A pending reboot with packages still unexecuted is treated as a restart rather
                // than a failure: state is saved under this page's name with BreakAction.Restart,
                // and no files are deleted.
                if (InstallerManager.Instance.SequenceManager.NeedReboot && InstallerManager.Instance.SequenceManager.NotExecutedUninstallPackages.Count != 0)
                {
                    InstallerManager.Instance.SaveIntermediateInstallInfo(PageName, BreakAction.Restart);
                    ErrorInfo.SetErrorInfo(Resources.ErrorMessage_RestartLabelHead,
                        Resources.ErrorMessage_RestartLabelSubLine, new RestartAction(), null);
                    ShowMessagePage(null, false);
                    return;
                }

                // Any other exception is logged with its full text and shown as an uninstall
                // error.
                LogManager.Write("Install failed." + ex?.ToString(), System.Diagnostics.TraceEventType.Error);
                ShowMessagePage(ex, false);
            }
        }

        /// <summary>
        /// Hides the Nav panel
        /// </summary>
        /// <param name="ex"></param>
        private void ShowMessagePage(Exception ex, bool deleteFiles)
        {
            // Marshals to the UI thread through the progress bar. With an exception it shows the
            // uninstall error and returns before any file deletion. Without one, both callers have
            // just set ErrorInfo, and ErrorHandler.ShowError displays it.
            if (progressBarTotalProgress.InvokeRequired)
            {
                ShowErrorDelegate errorDelegate = ShowMessagePage;
                progressBarTotalProgress.Invoke(errorDelegate, new object[] {ex, deleteFiles});
            }
            else
            {
                Wizard.NavigationPanel.Hide();
                if (ex != null)
                {
                    ErrorHandler.ShowUninstallationError(ex);
                    return;
                }
                if (deleteFiles)
                {
                    InstallerManager.Instance.DeleteFiles(InstallerManager.Instance.CurrentDirectory);
                }
                ErrorHandler.ShowError();
            }
        }

        /// <summary>
        /// Shows the Done button
        /// </summary>
        private void RenameCancelButton()
        {
            // Despite its name, it only makes buttonDone visible, re-invoking itself on the UI
            // thread when needed.
            if (progressBarTotalProgress.InvokeRequired)
            {
                SetContinueDelegate renameCancelButton = RenameCancelButton;
                progressBarTotalProgress.Invoke(renameCancelButton, null);
            }
            else
            {
                buttonDone.Show();
            }
        }

        /// <summary>
        /// thread safe method to set the overall progress
        /// </summary>
        /// <param name="value"></param>
        /// <param name="maximum"></param>
        private void SetOverallProgress(int value, int maximum)
        {
            // Values above the maximum are clamped to maximum minus one, so (7, 5) shows 4, while
            // a value equal to the maximum is kept.
            if (progressBarTotalProgress.InvokeRequired)
            {
                SetOverallProgressDelegate overallProgressDelegate = SetOverallProgress;
                progressBarTotalProgress.Invoke(overallProgressDelegate, new object[] {value, maximum});
            }
            else
            {
                if (value > maximum)
                {
                    value = maximum - 1;
                }
                // Maximum is set before Value because ProgressBar rejects a Value outside its
                // range. Moving from a maximum of 1 to (3, 10) would throw if Value were assigned
                // first.
                progressBarTotalProgress.Maximum = maximum;
                progressBarTotalProgress.Value = value;
            }
        }

        /// <summary>
        /// thread safe method to print messages to the user
        /// </summary>
        /// <param name="message"></param>
        private void SetMessage(string message)
        {
            // A null message is dropped before any marshalling, so the label keeps its last text.
            if (message != null)
            {
                if (progressBarTotalProgress.InvokeRequired)
                {
                    SetMessageDelegate messageDelegate = SetMessage;
                    progressBarTotalProgress.Invoke(messageDelegate, new object[] {message});
                }
                else
                {
                    // Remove apostrophes from the message.
                    message = message.Replace("'", "");
                    labelTotalProgress.Text = message;
                }
            }
        }

        /// <summary>
        /// called when there is a new message
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void OnMessageChanged(object sender, VideoOS.Installer.Sequencer.MessageEventArgs args)
        {
            // Forwards the sequencer text unchanged, and SetMessage handles null and threading.
            SetMessage(args.Message);
        }

        /// <summary>
        /// called when the overall progress changes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void OnOverallProgress(object sender, VideoOS.Installer.Sequencer.ProgressEventArgs args)
        {
            // Invoke is called unconditionally, blocking the sequencer's thread until the bar is
            // updated. Inside the invoked call InvokeRequired is false, so the bar is set
            // directly.
            progressBarTotalProgress.Invoke(new SetOverallProgressDelegate(SetOverallProgress),
                new object[] {args.Value, args.Maximum});
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Will set up and start the uninstallation
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WizardPage_PageActivated(object sender, PageEventArgs e)
        {
            LoadResources();
            // Must precede ProcessWatcher, which reads the PackagesToUninstall list that
            // SetUpSequenceManager assigns.
            SetUpSequenceManager();

            ProcessWatcher watch = new ProcessWatcher(InstallerManager.Instance.InstallerConfig.InstallerPackages,
                InstallerManager.Instance.InstallerConfig.UninstallerInfo.UninstallerSequencer,
                InstallerManager.Instance.SequenceManager.PackagesToUninstall);
            // A failed check cancels the wizard without the close confirmation, and no uninstall
            // starts.
            if (!watch.CheckWatchedProcesses(this))
            {
                InstallerManager.Instance.FormShowConfirmClosing = false;
                Wizard.btnCancel_Click(this, new System.ComponentModel.CancelEventArgs()); 
                return;
            }

            Wizard.NavigationPanel.Hide();

            LogManager.Write("Uninstallation started.");
            // Returns immediately, and UninstallationEnded receives the result. The async state
            // object is null.
            InstallerManager.Instance.SequenceManager.BeginUninstall(UninstallationEnded, null);
        }

        private void buttonDone_Click(object sender, EventArgs e)
        {
            // A null argument is passed to advance the wizard flow once the user acknowledges
            // completion.
            FlowManager.TriggerEvent(null);
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
		/// Release the resources used
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Standard dispose pattern: owned components are released only on an explicit Dispose,
			// then the base page is disposed.
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// Required method for setting up the designer support. Do not change
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VideoOS.Installer.UI.WizardPageUninstallation));
            this.progressBarTotalProgress = new System.Windows.Forms.ProgressBar();
            this.labelTotalProgress = new System.Windows.Forms.Label();
            this.labelHeadline = new System.Windows.Forms.Label();
            this.buttonDone = new System.Windows.Forms.Button();
            this.WizardPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // WizardPage
            // 
            this.WizardPage.AutoScaleDimensions = new System.Drawing.SizeF(0F, 0F);
            this.WizardPage.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.WizardPage.BackColor = System.Drawing.Color.Transparent;
            this.WizardPage.Controls.Add(this.buttonDone);
            this.WizardPage.Controls.Add(this.labelHeadline);
            this.WizardPage.Controls.Add(this.progressBarTotalProgress);
            this.WizardPage.Controls.Add(this.labelTotalProgress);
            resources.ApplyResources(this.WizardPage, "WizardPage");
            this.WizardPage.FinishPage = false;
            this.WizardPage.FlowId = new System.Guid("05F5D82E-DCB4-4ebb-851E-F90FF6025529");
            this.WizardPage.Name = "WizardPage";
            this.WizardPage.ShowFromNext += new System.EventHandler(this.WizardPage_ShowFromNext);
            this.WizardPage.PageActivated += new VideoOS.Installer.UI.Framework.PageEventHandler(this.WizardPage_PageActivated);
            // 
            // progressBarTotalProgress
            // 
            resources.ApplyResources(this.progressBarTotalProgress, "progressBarTotalProgress");
            this.progressBarTotalProgress.Name = "progressBarTotalProgress";
            // 
            // labelTotalProgress
            // 
            resources.ApplyResources(this.labelTotalProgress, "labelTotalProgress");
            this.labelTotalProgress.Name = "labelTotalProgress";
            // 
            // labelHeadline
            // 
            resources.ApplyResources(this.labelHeadline, "labelHeadline");
            this.labelHeadline.Name = "labelHeadline";
            // 
            // buttonDone
            // 
            resources.ApplyResources(this.buttonDone, "buttonDone");
            this.buttonDone.Name = "buttonDone";
            this.buttonDone.Click += new System.EventHandler(this.buttonDone_Click);
            // 
            // WizardPageUninstallation
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "WizardPageUninstallation";
            this.PageName = "UninstallationPage";
            this.WizardPage.ResumeLayout(false);
            this.WizardPage.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion


    }

}
