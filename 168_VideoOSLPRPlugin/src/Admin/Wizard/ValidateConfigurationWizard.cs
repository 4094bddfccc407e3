using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using VideoOS.LPR.Common.WCF.Client;
using VideoOS.LPR.Plugin.Admin.VideoSource;
using VideoOS.LPR.Plugin.Admin.Wizard.WizardPages;
using VideoOS.LPR.Plugin.Resources;
using VideoOS.LPR.Common.Config;
using CommonStrings = VideoOS.LPR.Common.UI.Resources.Strings;
using VideoOS.LPR.Common.UI.Wizard;

namespace VideoOS.LPR.Plugin.Admin.Wizard
{
    /// <summary>
    ///     Wizard for validating LPR configuration settings using a set of snapshots
    /// </summary>
    public class ValidateConfigurationWizard : WizardHandler
    {
        /// <summary>
        ///     Constructor
        /// </summary>
        /// <param name="pluginCommandClientWrapper">Plugin command client</param>
        /// <param name="lprServerId">The LPR server id</param>
        /// <param name="countryModules">The list of country modules</param>
        /// <param name="recognitionSettings">The list of recognition settings</param>
        /// <param name="stoppingCriterion">List of stopping criteria</param>
        /// <param name="snapshots">The snapshots to use for analysis</param>
        public ValidateConfigurationWizard(PluginCommandClientWrapper pluginCommandClientWrapper,
                                           Guid lprServerId,
                                           Collection<string> countryModules,
                                           IRecognitionSettings recognitionSettings,
                                           IStoppingCriterion stoppingCriterion,
                                           Collection<Snapshot> snapshots)
            : base(Strings.WizardTestConfiguration_Title)
        {
            // The model holds the state shared between pages. Pages only read and write it through
            // PageChanged.
            _model.CountryModules       = countryModules;
            _model.RecognitionSettings  = recognitionSettings;
            _model.StoppingCriterion    = stoppingCriterion;
            _model.Snapshots            = snapshots;

            // Order matters: analysis must run first so the summary and details pages receive the
            // analyzed snapshots.
            WizardPage[] wizardPages =
            {
                new AnalyzeSnapshotsWizardPage(pluginCommandClientWrapper, lprServerId),
                new ValidateConfigurationSummaryWizardPage(),                
                new ValidateConfigurationDetailsWizardPage(),
            };

            SetWizardPages(wizardPages);
        }

        /// <summary>
        ///     Current snapshots
        /// </summary>
        public Collection<Snapshot> Snapshots
        {
            // Returns the model's collection, which reflects edits from the last page left.
            get { return _model.Snapshots; }
        }

        /// <summary>
        ///     Callback for page changes
        /// </summary>
        /// <param name="oldWizardPage">The previous active page</param>
        /// <param name="newWizardPage">The new active page</param>
        public override void PageChanged(WizardPage oldWizardPage, WizardPage newWizardPage)
        {
            // The old page is saved before the new one is filled so that data moved between pages
            // is current. A null page is skipped, such as on the first display.
            if (oldWizardPage != null)
                WizardPageToModel(oldWizardPage, _model);

            if (newWizardPage != null)
                ModelToWizardPage(_model, newWizardPage);
        }

        /// <summary>
        ///     Callback to customize the name of the Finish button
        /// </summary>
        /// <param name="wizardPage">The page for which the name is queried</param>
        /// <returns>The desired name of the Ok Button</returns>
        public override string FinishButtonName(WizardPage wizardPage)
        {
            // The details page is the last page, where the wizard only presents results, so its
            // finish button reads Ok.
            if (wizardPage is ValidateConfigurationDetailsWizardPage)
            {
                return CommonStrings.WizardWindow_ButtonOk;
            }

            return base.FinishButtonName(wizardPage);
        }

        /// <summary>
        ///     Copies the wizard page data into the model
        /// </summary>
        /// <param name="wizardPage">The wizard page</param>
        /// <param name="model">The wizard model</param>
        private static void WizardPageToModel(WizardPage wizardPage, AnalyzeSnapshotsWizardModel model)
        {
            if (wizardPage == null) throw new ArgumentNullException("wizardPage");
            if (model == null) throw new ArgumentNullException("model");

            // Only the analysis page produces analyzed snapshots. The original snapshots and
            // settings in the model are left as they were.
            var analysisPage = wizardPage as AnalyzeSnapshotsWizardPage;
            if (analysisPage != null)
            {
                model.AnalyzedSnapshots = analysisPage.Snapshots;
                return;
            }

            var summaryPage = wizardPage as ValidateConfigurationSummaryWizardPage;
            if (summaryPage != null)
            {
                model.Snapshots         = summaryPage.Snapshots;
                model.AnalyzedSnapshots = summaryPage.AnalyzedSnapshots;
                return;
            }

            var detailsPage = wizardPage as ValidateConfigurationDetailsWizardPage;
            if (detailsPage != null)
            {
                model.Snapshots         = detailsPage.Snapshots;
                model.AnalyzedSnapshots = detailsPage.AnalyzedSnapshots;
                return;
            }

            // Every page registered in the constructor must be handled here, or a page change will
            // throw.
            throw new ArgumentException("Unknown wizard page type", "wizardPage");
        }

        /// <summary>
        ///     Copies the model data into the wizard page
        /// </summary>
        /// <param name="model">The wizard model</param>
        /// <param name="wizardPage">The wizard page</param>
        private static void ModelToWizardPage(AnalyzeSnapshotsWizardModel model, WizardPage wizardPage)
        {
            if (model == null) throw new ArgumentNullException("model");
            if (wizardPage == null) throw new ArgumentNullException("wizardPage");

            var analysisPage = wizardPage as AnalyzeSnapshotsWizardPage;
            if (analysisPage != null)
            {
                // Pages receive copies so they cannot change the model except through
                // WizardPageToModel.
                analysisPage.CountryModules      = new Collection<string>(model.CountryModules.ToList());
                analysisPage.RecognitionSettings = new RecognitionSettings(model.RecognitionSettings);
                analysisPage.StoppingCriterion   = new StoppingCriterion(model.StoppingCriterion);
                
                // Fresh snapshots carrying only the image data are passed to analysis, so earlier
                // results are not used again.
                analysisPage.Snapshots           = new Collection<Snapshot>(model.Snapshots.Select(s => new Snapshot(s.JpegImageData)).ToList());
                return;
            }

            var summaryPage = wizardPage as ValidateConfigurationSummaryWizardPage;
            if (summaryPage != null)
            {
                // The model's AnalyzedSnapshots must already be set by the analysis page, since
                // ToList on null throws.
                summaryPage.Snapshots         = new Collection<Snapshot>(model.Snapshots.ToList());
                summaryPage.AnalyzedSnapshots = new Collection<Snapshot>(model.AnalyzedSnapshots.ToList());
                return;
            }

            var detailsPage = wizardPage as ValidateConfigurationDetailsWizardPage;
            if (detailsPage != null)
            {
                detailsPage.Snapshots         = new Collection<Snapshot>(model.Snapshots.ToList());
                detailsPage.AnalyzedSnapshots = new Collection<Snapshot>(model.AnalyzedSnapshots.ToList());
                return;
            }

            throw new ArgumentException("Unknown wizard page type", "wizardPage");
        }

        private readonly AnalyzeSnapshotsWizardModel _model = new AnalyzeSnapshotsWizardModel();
    }

    /// <summary>
    ///     The model of the wizard
    /// </summary>
    internal class AnalyzeSnapshotsWizardModel
    {
        public Collection<string>           CountryModules { get; set; }
        public IRecognitionSettings         RecognitionSettings { get; set; }
        public IStoppingCriterion           StoppingCriterion { get; set; }
        public Collection<Snapshot>         Snapshots { get; set; }
        public Collection<Snapshot>         AnalyzedSnapshots { get; set; }
    }
}
