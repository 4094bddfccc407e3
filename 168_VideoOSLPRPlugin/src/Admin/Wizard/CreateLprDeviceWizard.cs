/*
 * Runs an eight-page wizard that picks a camera, country modules, snapshots and plate lists, then
 * creates an LPR device under a given LPR server. The pages never read each other.
 * CreateLprDeviceWizard keeps one CreateLprDeviceWizardModel, and on each page change it copies
 * the page being left into the model, then copies the model into the page being entered. Snapshots
 * pass through the select, analyze and validate pages in that order, and each page's result
 * replaces the model's list before the next page gets it. At the end the model turns the collected
 * values into a VideoSourceItem for the creation page.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using VideoOS.LPR.Plugin.Admin.VideoSource;
using VideoOS.LPR.Plugin.Admin.Wizard.WizardPages;
using VideoOS.Platform;
using VideoOS.LPR.Common.WCF.Client;
using VideoOS.LPR.Common.Config;
using VideoOS.LPR.Common.UI.Wizard;

namespace VideoOS.LPR.Plugin.Admin.Wizard
{
    internal class CreateLprDeviceWizard : WizardHandler
    {
        /// <summary>
        /// This is the one shared state for every page. It is created in the constructor and
        /// changed only through WizardPageToModel.
        /// </summary>
        private CreateLprDeviceWizardModel _model;
        /// <summary>
        /// Creates an instance
        /// </summary>
        /// <param name="pluginCommandClientWrapper">The client used for WCF interaction</param>
        /// <param name="parentLprServerItem">Item of the LPR Server</param>
        /// <param name="existingVideoSources">Already existing LPR Devices</param>
        /// <param name="licenseHandler">Licensing handler</param>
        internal CreateLprDeviceWizard(PluginCommandClientWrapper pluginCommandClientWrapper, Item parentLprServerItem, Collection<Item> existingVideoSources, LicenseHandler licenseHandler)
            : base(VideoOS.LPR.Plugin.Resources.Strings.WizardCreateLprDevice_Title, new System.Windows.Size(880, 635))
        {
            _model = new CreateLprDeviceWizardModel(parentLprServerItem);
            // The id is generated once, so the creation page and the VideoSourceItem built by the
            // model carry the same device id.
            _model.LprDeviceId = Guid.NewGuid();
            int licensesAvailable;
            // The country module selection starts from what the license handler returns when
            // called with Guid.Empty.
            _model.CountryModules = new Collection<string>(licenseHandler.GetOtherUsedCountryModules(Guid.Empty, out licensesAvailable));
        
            // The array order is the page order. The mapping methods below match pages by type,
            // not position, so order matters only where a page needs an earlier page's result,
            // such as the snapshot chain.
            var wizardPages = new WizardPage[]
            {
                new SelectCameraWizardPage(existingVideoSources), 
                new SelectCountryModulesWizardPage(pluginCommandClientWrapper, parentLprServerItem.FQID.ObjectId, licenseHandler),
                new SelectSnapshotsWizardPage(), 
                new AnalyzeSnapshotsWizardPage(pluginCommandClientWrapper, parentLprServerItem.FQID.ObjectId),
                new ValidateSnapshotsWizardPage(), 
                new SelectListsWizardPage(), 
                new CreateLprDeviceWizardPage(pluginCommandClientWrapper, _model.LprDeviceId, licenseHandler), 
                new LprDeviceCreatedWizardPage()
            };

            SetWizardPages(wizardPages);
        }

        /// <summary>
        /// Returns true for the analyze, validate and create pages and false for every other page.
        /// </summary>
        public override bool SkipPageInBackwardNavigation(WizardPage wizardPage)
        {
            if (wizardPage is AnalyzeSnapshotsWizardPage ||
                wizardPage is ValidateSnapshotsWizardPage ||
                wizardPage is CreateLprDeviceWizardPage)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Saving the old page before loading the new one lets a page see values entered just
        /// before it. For example, moving from SelectSnapshotsWizardPage to
        /// AnalyzeSnapshotsWizardPage hands the analyzer the freshly chosen snapshots. Either
        /// argument may be null, and that side is then skipped.
        /// </summary>
        public override void PageChanged(WizardPage oldWizardPage, WizardPage newWizardPage)
        {
            if (oldWizardPage != null)
            {
                WizardPageToModel(oldWizardPage, _model);
            }

            if (newWizardPage != null)
            {
                ModelToWizardPage(_model, newWizardPage);
            }
        }

        /// <summary>
        /// Pulls the user's choices out of the first six pages. CreateLprDeviceWizardPage and
        /// LprDeviceCreatedWizardPage write nothing back.
        /// </summary>
        private static void WizardPageToModel(WizardPage wizardPage, CreateLprDeviceWizardModel model)
        {
            if (wizardPage == null) throw new ArgumentNullException("wizardPage");
            if (model == null) throw new ArgumentNullException("model");

            if (wizardPage is SelectCameraWizardPage)
            {
                model.CameraItem = ((SelectCameraWizardPage)wizardPage).CameraItem;
            }

            if (wizardPage is SelectCountryModulesWizardPage)
            {
                model.CountryModules = ((SelectCountryModulesWizardPage)wizardPage).CountryModules;
            }

            // All three snapshot pages write to the same model list, so whichever of them was left
            // last defines the snapshots that later pages see.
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

            if (wizardPage is SelectListsWizardPage)
            {
                model.Lists = ((SelectListsWizardPage)wizardPage).Lists;
            }
        }

        /// <summary>
        /// Pushes model values into the page being entered. Every collection is handed over wrapped
        /// in a new Collection, except CountryModules on the country page.
        /// </summary>
        private static void ModelToWizardPage(CreateLprDeviceWizardModel model, WizardPage wizardPage)
        {
            if (model == null) throw new ArgumentNullException("model");
            if (wizardPage == null) throw new ArgumentNullException("wizardPage");

            if (wizardPage is SelectCameraWizardPage)
            {
                ((SelectCameraWizardPage)wizardPage).CameraItem = model.CameraItem;
            }

            if (wizardPage is SelectCountryModulesWizardPage)
            {
                ((SelectCountryModulesWizardPage)wizardPage).CountryModules = model.CountryModules;
            }

            // Besides the snapshots, this page needs the camera chosen on the first page.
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

            if (wizardPage is SelectListsWizardPage)
            {
                ((SelectListsWizardPage)wizardPage).Lists = new Collection<Guid>(model.Lists);
            }

            // The VideoSourceItem is rebuilt each time this page is entered, so it reflects the
            // latest camera, modules and lists.
            if (wizardPage is CreateLprDeviceWizardPage)
            {
                ((CreateLprDeviceWizardPage)wizardPage).Snapshots = new Collection<Snapshot>(model.Snapshots);
                ((CreateLprDeviceWizardPage)wizardPage).VideoSourceItem = model.GenerateVideoSourceItem();
            }
        }
    }

    /// <summary>
    /// Plain holder of wizard state. All collections start empty except Lists.
    /// </summary>
    internal class CreateLprDeviceWizardModel
    {
        public CreateLprDeviceWizardModel(Item parentLprServerItem)
        {
            ParentLprServerItem = parentLprServerItem;

            CountryModules = new Collection<string>();
            Snapshots = new Collection<Snapshot>();
            // Lists starts with one Guid.Empty entry, which reaches the generated item unless
            // SelectListsWizardPage replaces the collection.
            Lists = new Collection<Guid>
            {
                Guid.Empty
            };
        }

        public Item ParentLprServerItem { get; set; }
        public Guid LprDeviceId { get; set; }

        public Collection<string> CountryModules { get; set; }
        public Item CameraItem { get; set; }
        public Collection<Snapshot> Snapshots { get; set; }
        public Collection<Guid> Lists { get; set; }

        /// <summary>
        /// Requires CameraItem and ParentLprServerItem to be set; a null camera fails here. The new
        /// item is enabled, has an empty description and takes the camera's name. Its Config stores
        /// the camera FQID plus array copies of the country modules and list ids.
        /// </summary>
        public VideoSourceItem GenerateVideoSourceItem()
        {
            // Places the device on the parent server's ServerId, using the parent's ObjectId and
            // LprDeviceId as the FQID ids and the LPR video source kind.
            var fqid = new FQID(ParentLprServerItem.FQID.ServerId, ParentLprServerItem.FQID.ObjectId, LprDeviceId, FolderType.No, Common.Constants.LPRVideoSourceKind);
            var videoSourceItem = new VideoSourceItem(new Item(fqid, CameraItem.Name))
                {
                    Enabled = true,
                    Description = string.Empty
                };
            videoSourceItem.Config.CameraFQID = CameraItem.FQID;
            videoSourceItem.Config.CountryModules = CountryModules.ToArray();
            videoSourceItem.Config.LicensePlateLists = Lists.ToArray();

            return videoSourceItem;
        }
    }
}
