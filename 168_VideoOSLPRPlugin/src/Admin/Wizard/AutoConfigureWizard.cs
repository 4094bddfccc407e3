/*
 * Runs a three-page wizard (confirm, progress, complete) that turns a set of snapshots into
 * recognition settings and a stopping criterion. One model is shared between pages. On each page
 * change, the page left writes into it and the page entered reads from it. Only the progress page
 * exchanges data: it receives the snapshots, and on leaving it supplies both results. No page is
 * skipped when moving backwards.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using VideoOS.LPR.Common.Config;
using VideoOS.LPR.Common.UI.Wizard;
using VideoOS.LPR.Plugin.Admin.VideoSource;
using VideoOS.LPR.Plugin.Admin.Wizard.WizardPages;

namespace VideoOS.LPR.Plugin.Admin.Wizard
{
    /// <summary>
    /// A wizard for auto-configuring recognition settings.
    /// </summary>
    internal class AutoConfigureWizard : WizardHandler
    {
        private AutoConfigureWizardModel _model;

        internal AutoConfigureWizard(Collection<Snapshot> snapshots)
            : base(Resources.Strings.WizardAutoConfigure_Title)
        {
            _model = new AutoConfigureWizardModel();
            // The caller's collection is kept as given. It is only wrapped anew when handed to the
            // progress page.
            _model.Snapshots = snapshots;
            
            var wizardPages = new List<WizardPage>
            {
                new AutoConfigureConfirmWizardPage(), 
                new AutoConfigureProgressWizardPage(),
                new AutoConfigureCompleteWizardPage()
            };

            SetWizardPages(wizardPages);
        }

        /// <summary>
        /// Stays null until the progress page has been left. Each later exit from that page
        /// replaces it.
        /// </summary>
        public RecognitionSettingsItemConfig RecognitionSettings
        {
            get
            {
                return _model.RecognitionSettings;
            }
        }

        public StoppingCriterionItemConfig StoppingCriterion
        {
            get
            {
                return _model.StoppingCriterion;
            }
        }

        public override bool SkipPageInBackwardNavigation(WizardPage wizardPage)
        {
            // Every page is visited when moving backwards.
            return false;
        }

        public override void PageChanged(WizardPage oldWizardPage, WizardPage newWizardPage)
        {
            // Writing back before reading means the complete page follows a model that already
            // holds the progress page's results.
            if (oldWizardPage != null) WizardPageToModel(oldWizardPage, _model);
            if (newWizardPage != null) ModelToWizardPage(_model, newWizardPage);
        }

        private static void WizardPageToModel(WizardPage wizardPage, AutoConfigureWizardModel model)
        {
            // This method transfers data from the wizard page to the model.

            if (wizardPage == null) throw new ArgumentNullException("wizardPage");
            if (model == null) throw new ArgumentNullException("model");

            // The two results are read from the progress page together, so they always come from
            // the same run of that page.
            if (wizardPage is AutoConfigureProgressWizardPage)
            {
                model.RecognitionSettings = ((AutoConfigureProgressWizardPage)wizardPage).RecognitionSettings;
                model.StoppingCriterion = ((AutoConfigureProgressWizardPage)wizardPage).StoppingCriterion;
            }
        }

        private static void ModelToWizardPage(AutoConfigureWizardModel model, WizardPage wizardPage)
        {
            // This method transfers data from the model to the wizard page.

            if (model == null) throw new ArgumentNullException("model");
            if (wizardPage == null) throw new ArgumentNullException("wizardPage");

            // Confirm and complete pages receive nothing from the model.
            if (wizardPage is AutoConfigureProgressWizardPage)
            {
                ((AutoConfigureProgressWizardPage)wizardPage).Snapshots = new Collection<Snapshot>(model.Snapshots);
            }
        }
    }
}
