/*
 * Edits one LPR camera's recognition settings and stopping criterion through
 * RecognitionSettingsUserControl. Init first asks the LPR server, with retries, for the plate
 * styles of the camera's country modules. It builds a PlateStyleAliasProvider from them and shows
 * the control with copies of the camera's settings. Changes stay on those copies until
 * ApplyConfigurationToLprCameraItem copies the values back. Validation is left to the inner
 * control, and Close returns its state for a later Init.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using VideoOS.LPR.Common.Config;
using VideoOS.LPR.Common.WCF.Client;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.LPR.Plugin.Client.LPRWorkspace.ViewModels;

namespace VideoOS.LPR.Plugin.Admin.DetailUserControls.RecognitionSettingsTab
{
    /// <summary>
    /// The recognition settings tab of an LPR camera: the detection area, character heights and
    /// stopping criterion of RecognitionSettingsUserControl, on copies of the item's settings that
    /// are written back on apply.
    /// </summary>
    public partial class RecognitionSettingsTabUserControl : IDetailUserControl
    {
        private VideoSourceItem _videoSourceItem;
        public event EventHandler ConfigurationChangedByUser = (param0, param1) => { };
        public event EventHandler ForceSaveConfiguration = (param0, param1) => { };

        public RecognitionSettingsTabUserControl()
        {
            InitializeComponent();
        }

        #region IDetailUserControl
        public UserControl WpfUserControl { get { return this; } }
        public bool ConfigurationChangesPending { get; set; }

        public void Init(PluginCommandClientWrapper pluginCommandClientWrapper, VideoSourceItem videoSourceItem, LicenseHandler licenseHandler, object state)
        {
            if (pluginCommandClientWrapper == null)
                throw new ArgumentNullException("pluginCommandClientWrapper");
            if (videoSourceItem == null)
                throw new ArgumentNullException("videoSourceItem");

            _videoSourceItem = videoSourceItem;
            string[] countryModules = _videoSourceItem.Config.CountryModules;
            // The plate style names of the camera's country modules, for the test results.
            var plateStyles = pluginCommandClientWrapper.CallWithRetry((wcfClient, token) =>
                wcfClient.GetCountryModulesWithLicensePlateStylesAsync(token, new GetCountryModulesWithLicensePlateStylesParams { CountryModuleCodes = countryModules }),
                nameof(Init)).Result.CountryModuleWithLicensePlateStyles;

            _recognitionSettingsUserControl.Init(pluginCommandClientWrapper,
                new PlateStyleAliasProvider((plateStyles ?? new CountryModuleWithLicensePlateStyles[0]).SelectMany(x => x.LicensePlateStyles ?? new LicensePlateStyle[0])));
            // Alongside the settings, the control receives the parent and object ids of the item's
            // FQID, the camera item looked up in the platform configuration, and the country
            // module codes.
            _recognitionSettingsUserControl.Show(_videoSourceItem.FQID.ParentId, _videoSourceItem.FQID.ObjectId,
                VideoOS.Platform.Configuration.Instance.GetItem(_videoSourceItem.Config.CameraFQID),
                new Collection<string>(countryModules.ToList()),
                new VideoOS.LPR.Common.Config.RecognitionSettings(_videoSourceItem.Config.RecognitionSettings),
                new VideoOS.LPR.Common.Config.StoppingCriterion(_videoSourceItem.Config.StoppingCriterion), state);
        }

        public object Close()
        {
            var state = _recognitionSettingsUserControl.Hide();
            _videoSourceItem = null;
            return state;
        }

        public void ApplyConfigurationToLprCameraItem()
        {
            // Writes the edited copies back into the item's settings. Like Close, this needs a
            // prior Init, because it reads _videoSourceItem.
            _videoSourceItem.Config.RecognitionSettings.ApplyAll(_recognitionSettingsUserControl.RecognitionSettings);
            _videoSourceItem.Config.StoppingCriterion.ApplyAll(_recognitionSettingsUserControl.StoppingCriterion);
        }

        public bool ValidateConfiguration()
        {
            // The tab's result is the inner control's result alone.
            return _recognitionSettingsUserControl.ValidateConfiguration();
        }

        private void _recognitionSettingsUserControl_OnSettingsChanged(object sender, EventArgs e)
        {
            ConfigurationChangedByUser(this, e);
        }
        #endregion
    }
}
