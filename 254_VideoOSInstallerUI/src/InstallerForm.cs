using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using VideoOS.Installer.Common;
using VideoOS.Installer.Interfaces;
using VideoOS.Installer.Logging;
using VideoOS.Installer.Manager;
using VideoOS.Installer.UI.ErrorHandling;
using VideoOS.Installer.UI.FormsSupport;
using VideoOS.Installer.UI.Framework;

namespace VideoOS.Installer.UI
{
    /// <summary>
    /// The installer's window: the wizard with the pages of the configured tracks. Next leaves the
    /// page (its checks and page actions must agree), takes its parameters into the installation's
    /// parameters and follows the flow; Back returns to the page before; Cancel closes the
    /// installer after asking.
    /// </summary>
    public class InstallerForm : Form
    {
        private readonly Wizard _wizard;
        private readonly FlowManager _flowManager;

        /// <param name="acceptStatistics">The --acceptstatistics value.</param>
        /// <param name="ssRegistration">The --ss_registration switch.</param>
        /// <param name="commandLineArguments">Parameters from the command line; they override the
        /// ones that the pages collect.</param>
        public InstallerForm(int acceptStatistics, bool ssRegistration, Dictionary<string, string> commandLineArguments)
        {
            var manager = InstallerManager.Instance;
            foreach (var argument in commandLineArguments ?? new Dictionary<string, string>())
            {
                manager.Parameters[argument.Key] = argument.Value;
            }
            manager.Parameters["SS_REGISTRATION"] = ssRegistration.ToString();

            Text = manager.InstallerConfig?.InstallerCaption ?? manager.InstallerConfig?.InstallerInfo?.DisplayName;
            StartPosition = FormStartPosition.CenterScreen;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            ClientSize = new Size(634, 536);

            _wizard = new Wizard { Dock = DockStyle.Fill, Name = "Wizard" };
            Controls.Add(_wizard);

            _flowManager = new FlowManager(_wizard, manager.PageSetupActions) { PageSequencer = new PageSequencerManager() };
            ErrorHandler.FlowManager = _flowManager;

            var builder = new WizardFlowBuilder(CreateStandardPage);
            var tracks = builder.Build(manager.InstallerConfig, manager.Plugins, manager.Parameters.TryGetValue("INSTALLATION_CONTEXT", out var context) && context == "uninstall");
            foreach (var track in tracks)
            {
                _flowManager.AddFlowTreckPages(track);
            }
            Pages = builder.Pages;

            _wizard.OnButtonNext = OnNext;
            _wizard.OnButtonBack = OnBack;
            _wizard.Cancelled += (s, e) => Close();
            _wizard.Finished += (s, e) =>
            {
                manager.FormShowConfirmClosing = false;
                Close();
            };

            if (tracks.Count > 0 && tracks[0].Value.Count > 0)
            {
                string treckId;
                _flowManager.ActiveTreckKey = manager.Parameters.TryGetValue("TRECK_ID", out treckId) && tracks.Any(t => t.Key == treckId)
                    ? treckId
                    : tracks[0].Key;
                var first = tracks.First(t => t.Key == _flowManager.ActiveTreckKey).Value[0];
                _flowManager.SetParametersProp(manager.Parameters);
                _flowManager.ActivePage = first.Page;
                first.Page.OnBeforeActivate(manager.Parameters);
                _wizard.NextTo(((WizardPageBase)first.Page).Page);
            }
            LogManager.Write(string.Format(CultureInfo.InvariantCulture, "Installer window opened with {0} track(s) and {1} page(s).", tracks.Count, Pages.Count));
        }

        /// <summary>
        /// The wizard of the window.
        /// </summary>
        public Wizard Wizard
        {
            get { return _wizard; }
        }

        /// <summary>
        /// The flow of the window's pages.
        /// </summary>
        public FlowManager FlowManager
        {
            get { return _flowManager; }
        }

        /// <summary>
        /// The pages of the flow by page name.
        /// </summary>
        public IDictionary<string, IWizardPage> Pages { get; private set; }

        /// <summary>
        /// Leaves the active page when its checks allow it: its parameters go into the
        /// installation's parameters, and the flow moves on by the page's event.
        /// </summary>
        private bool OnNext(Wizard wizard)
        {
            bool errorOccured;
            if (!_flowManager.RunBeforeLeave(out errorOccured))
            {
                return false;
            }
            var page = _flowManager.ActivePage;
            foreach (var parameter in page.CollectParameters() ?? new Dictionary<string, string>())
            {
                InstallerManager.Instance.Parameters[parameter.Key] = parameter.Value;
                GlobalData.SetValue(parameter.Key, parameter.Value, "InstallerForm.OnNext()");
            }
            _flowManager.SetParametersProp(InstallerManager.Instance.Parameters);
            _flowManager.TriggerEvent(page.OnTriggerEvent());
            return true;
        }

        private bool OnBack(Wizard wizard)
        {
            _flowManager.Back();
            return true;
        }

        /// <summary>
        /// The installer's own pages that a track can name.
        /// </summary>
        private IWizardPage CreateStandardPage(string pageName)
        {
            var manager = InstallerManager.Instance;
            switch (pageName)
            {
                case PageNames.WelcomePageName:
                    return new WizardPageWelcome(manager.InstallerConfig.InstallerSettings?.WelcomePageSetup?.LicenseType ?? "LicenseFile", manager.LicenseProvider);
                case PageNames.LanguagePageName:
                    return new WizardPageLanguage(new[] { "en-US" }, manager.Language, null, _wizard);
                case PageNames.ServerSelectionPageName:
                    return new WizardPageServerSelection();
                case PageNames.ServiceAccountPageName:
                    return new WizardPageServiceAccount();
                case "BackupConfigurationPage":
                    return new WizardPageBackupConfiguration();
                case "DatabaseRestorePage":
                    return new WizardPageDatabaseRestore();
                case "DatabaseExternallyManagedPage":
                    return new WizardPageDatabaseExternallyManaged();
                case "TreckIntersectionPage":
                    return new WizardPageTrecksIntersection();
                case "WarningCommonPage":
                    return CreateWarningPage();
                case "ErrorMessagePage":
                    return new WizardPageErrorMessage();
                default:
                    return null;
            }
        }

        /// <summary>
        /// The warning page shows a WPF control; it is created apart, so that the other pages do
        /// not need WPF.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static IWizardPage CreateWarningPage()
        {
            return new WizardPageWarning();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (InstallerManager.Instance.FormShowConfirmClosing && e.CloseReason == CloseReason.UserClosing &&
                MessageHelper.ShowInstallerMessageBox(this, Text, Properties.Resources.Installer_ConfirmClosing, InstallerMessageBoxIcon.Question, InstallerMessageBoxButtons.YesNo) != DialogResult.Yes)
            {
                e.Cancel = true;
                return;
            }
            _flowManager.ActivePage?.OnBeforeCancel();
            base.OnFormClosing(e);
        }
    }
}
