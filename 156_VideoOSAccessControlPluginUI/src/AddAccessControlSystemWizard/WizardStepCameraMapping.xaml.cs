/*
 * Wizard step that hosts the camera-to-door mapper: Init stores the shared model and marks the
 * step valid at once, Shown hands the model's access control system manager to the mapper control,
 * and SaveSettings asks that control to apply its mapping to the system item. Init must run before
 * Shown, since Shown reads the stored model.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Controls;
using VideoOS.AccessControl.Plugin.Resources;
using VideoOS.AccessControl.Plugin.Resources.Strings;
using VideoOS.AccessControl.Plugin.UI.CameraToDoorMapper;
using VideoOS.Platform.AccessControl;

namespace VideoOS.AccessControl.Plugin.UI.AddAccessControlSystemWizard
{
    /// <summary>
    /// Code behind for WizardStepCameraMapping
    /// </summary>
    public partial class WizardStepCameraMapping : UserControl, IWizardStep
    {
        private Model _model;

        public WizardStepCameraMapping()
        {
            InitializeComponent();
            // Inserts the product name into the localized drag instruction.
            _dragCamerasTextBlock.Text = string.Format(CultureInfo.CurrentCulture,
                StringResources.WizardStepCameraMappingCameraMapping_DragCameras,
                OemResources.SmartClientProductName);
        }

        public void Init(Model model)
        {
            _model = model;
            SettingsValidity = SettingsValidity.Valid;
        }

        public Task Shown(bool forwardNavigation)
        {
            _cameraToDoorMapperUserControl.AccessControlSystemManager = _model.AccessControlSystemManager;
            // The work is synchronous, so an already completed task is returned.
            return Task.FromResult<object>(null);
        }

        public void Hided(bool forwardNavigation)
        {
        }

        public bool ValidateSettings()
        {
            return true;
        }

        public void SaveSettings()
        {
            _cameraToDoorMapperUserControl.ApplyConfigurationToAccessControlSystemItem();
        }

        public SettingsValidity SettingsValidity { get; set; }

        /// <summary>
        /// Starts with an empty handler so it can be invoked without a null check.
        /// </summary>
        public event EventHandler SettingsValidityChanged = (a, b) => { };
    }
}
