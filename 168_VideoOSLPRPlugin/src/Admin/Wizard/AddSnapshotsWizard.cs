/*
 * Builds a five-page wizard that takes a camera's snapshots through selection, analysis,
 * validation, saving and a final saved page, with one model as the only shared state between
 * pages. On every page change, the page being left writes its snapshots into the model. The page
 * being entered then receives new collections built from the model. Each page type gets only the
 * fields it uses. The analyze and validate pages are reported as ones to skip when moving
 * backwards.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using VideoOS.LPR.Common.UI.Wizard;
using VideoOS.LPR.Common.WCF.Client;
using VideoOS.LPR.Plugin.Admin.VideoSource;
using VideoOS.LPR.Plugin.Admin.Wizard.WizardPages;
using VideoOS.Platform;

namespace VideoOS.LPR.Plugin.Admin.Wizard
{
    /// <summary>
    /// The wizard used for adding snapshots to a camera.
    /// </summary>
    internal class AddSnapshotsWizard : WizardHandler
    {
        /// <summary>
        /// Pages never hold this model. Values move in and out of it only through PageChanged.
        /// </summary>
        private readonly AddSnapshotsWizardModel _model;

        /// <summary>
        /// Initializes a new instance of the <see cref="AddSnapshotsWizard"/> class.
        /// </summary>
        /// <param name="cameraItem">The camera item.</param>
        /// <param name="snapshots">The snapshots collection to modify.</param>
        internal AddSnapshotsWizard(PluginCommandClientWrapper pluginCommandClientWrapper,
            Guid lprServerId,
            Guid lprDeviceId,
            Item cameraItem,
            Collection<string> countryModules,
            Collection<Snapshot> snapshots)
            : base(Resources.Strings.WizardAddSnapshots_Title, new System.Windows.Size(880, 635))
        {
            // Until a page is left, Snapshots is the caller's own collection object.
            _model = new AddSnapshotsWizardModel
            {
                CameraItem = cameraItem,
                CountryModules = countryModules,
                Snapshots = snapshots,
            };

            // The list order is the step order. Analysis talks to the server by lprServerId, and
            // saving targets the device by lprDeviceId.
            var wizardPages = new List<WizardPage>
            {
                new SelectSnapshotsWizardPage(),
                new AnalyzeSnapshotsWizardPage(pluginCommandClientWrapper, lprServerId),
                new ValidateSnapshotsWizardPage(), 
                new SaveSnapshotsWizardPage(pluginCommandClientWrapper, lprDeviceId), 
                new SnapshotsSavedWizardPage()
            };
            SetWizardPages(wizardPages);
        }

        /// <summary>
        /// Gets the snapshots.
        /// </summary>
        public Collection<Snapshot> Snapshots
        {
            get
            {
                // After the select, analyze or validate page has been left, this returns a new
                // Collection object rather than the one passed to the constructor, so callers
                // should read the result here.
                return _model.Snapshots;
            }
        }

        /// <summary>
        /// Gets whether a wizard page should be skipped on backwards navigation.
        /// </summary>
        public override bool SkipPageInBackwardNavigation(WizardPage wizardPage)
        {
            // Returns true for these two page types only. Selection, saving and the saved page
            // return false.
            return wizardPage is AnalyzeSnapshotsWizardPage
                || wizardPage is ValidateSnapshotsWizardPage;
        }

        /// <summary>
        /// On when the page in the wizard is changing.
        /// </summary>
        public override void PageChanged(WizardPage oldWizardPage, WizardPage newWizardPage)
        {
            // The old page must be written back first, so the new page is filled from data that
            // already includes its changes. A null page on either side is ignored.
            if (oldWizardPage != null) WizardPageToModel(oldWizardPage, _model);
            if (newWizardPage != null) ModelToWizardPage(_model, newWizardPage);
        }

        public override string ForwardNavigationName(WizardPage currentPage)
        {
            // Only the validate page gets its own forward button label. Every other page uses the
            // base label.
            if (currentPage is ValidateSnapshotsWizardPage)
                return Resources.Strings.ValidateSnapshotsWizardPage_NextButtonName;

            return base.ForwardNavigationName(currentPage);
        }

        private static void WizardPageToModel(WizardPage wizardPage, AddSnapshotsWizardModel model)
        {
            // This method transfers data from the wizard page to the model.

            if (wizardPage == null) throw new ArgumentNullException("wizardPage");
            if (model == null) throw new ArgumentNullException("model");


            // Only these three pages write back. Whatever the save and saved pages hold never
            // returns to the model.
            if (wizardPage is SelectSnapshotsWizardPage)
            {
                model.Snapshots = new Collection<Snapshot>(((SelectSnapshotsWizardPage)wizardPage).Snapshots);
            }

            if (wizardPage is AnalyzeSnapshotsWizardPage)
            {
                model.Snapshots = new Collection<Snapshot>(((AnalyzeSnapshotsWizardPage)wizardPage).Snapshots);
            }

            if (wizardPage is ValidateSnapshotsWizardPage)
            {
                model.Snapshots = new Collection<Snapshot>(((ValidateSnapshotsWizardPage)wizardPage).Snapshots);
            }
        }

        private static void ModelToWizardPage(AddSnapshotsWizardModel model, WizardPage wizardPage)
        {
            // This method transfers data from the model to the wizard page.

            if (model == null) throw new ArgumentNullException("model");
            if (wizardPage == null) throw new ArgumentNullException("wizardPage");

            // CameraItem goes only to the selection page and CountryModules only to the analysis
            // page. Each new Collection is built from the model's list, so a null model list makes
            // the constructor throw.
            if (wizardPage is SelectSnapshotsWizardPage)
            {
                ((SelectSnapshotsWizardPage)wizardPage).CameraItem = model.CameraItem;
                ((SelectSnapshotsWizardPage)wizardPage).Snapshots = new Collection<Snapshot>(model.Snapshots);
            }

            if (wizardPage is AnalyzeSnapshotsWizardPage)
            {
                ((AnalyzeSnapshotsWizardPage)wizardPage).Snapshots = new Collection<Snapshot>(model.Snapshots);
                ((AnalyzeSnapshotsWizardPage)wizardPage).CountryModules = new Collection<string>(model.CountryModules);
            }

            if (wizardPage is ValidateSnapshotsWizardPage)
            {
                ((ValidateSnapshotsWizardPage)wizardPage).Snapshots = new Collection<Snapshot>(model.Snapshots);
            }

            // The save page receives the snapshots but is never read back. The saved page receives
            // nothing.
            if (wizardPage is SaveSnapshotsWizardPage)
            {
                ((SaveSnapshotsWizardPage)wizardPage).Snapshots = new Collection<Snapshot>(model.Snapshots);
            }
        }
    }
}
