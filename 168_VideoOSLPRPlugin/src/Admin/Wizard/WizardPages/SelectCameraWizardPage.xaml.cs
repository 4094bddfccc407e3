/*
 * Lets the user pick one camera and keeps Next disabled until one is chosen. The picker dialog
 * opens from the button, or when the text box gets focus while nothing is chosen, and it receives
 * the existing video sources. On OK the selection is stored in CameraItem, its name is shown, and
 * the navigation state is refreshed. PageShown refreshes the same state, so a camera kept from an
 * earlier visit leaves Next enabled.
 */
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Navigation;
using VideoOS.LPR.Common.UI.Wizard;
using VideoOS.LPR.Plugin.Admin.VideoSource;
using VideoOS.Platform;

namespace VideoOS.LPR.Plugin.Admin.Wizard.WizardPages
{
    /// <summary>
    /// Interaction logic for SelectCameraWizardPage.xaml
    /// </summary>
    internal partial class SelectCameraWizardPage
    {
        private readonly Collection<Item> _existingVideoSources;



        public SelectCameraWizardPage(Collection<Item> existingVideoSources)
        {
            _existingVideoSources = existingVideoSources;
            InitializeComponent();

            EnableBackwardNavigation = true;
            EnableForwardNavigation = false;
            EnableWizardCancellation = true;
        }

        public Item CameraItem { get; set; }

        public override bool ApproveNavigation(NavigationType navigationType)
        {
            return true;
        }

        public override void PageShown(NavigationType navigationType)
        {
            UpdateWizardNavigationButtons();
        }

        public override void PageHided(NavigationType navigationType)
        {
        }

        /// <summary>
        /// The picker opens automatically only while no camera is chosen, so focusing the box after
        /// a selection does not reopen it.
        /// </summary>
        private void _cameraTextBox_OnGotFocus(object sender, RoutedEventArgs e)
        {
            if (CameraItem == null)
                _selectCameraButton_OnClick(null, null);
        }

        private void _selectCameraButton_OnClick(object sender, RoutedEventArgs e)
        {
            // The form is disposed when the using block ends, whether or not a camera was picked.
            using (VideoSourcePickerForm videoSourcePickerForm = new VideoSourcePickerForm(_existingVideoSources))
            {
                videoSourcePickerForm.StartPosition = FormStartPosition.CenterParent;
                videoSourcePickerForm.TopLabel = string.Empty;
                // When the server type string equals "XPE", the picker is filled with the
                // system-defined item hierarchy; otherwise its parameterless Init is used.
                if (VideoOS.Platform.Configuration.Instance.ServerFQID.ServerId.ServerType == "XPE")
                {
                    videoSourcePickerForm.Init(VideoOS.Platform.Configuration.Instance.GetItems(ItemHierarchy.SystemDefined));
                }
                else
                {
                    videoSourcePickerForm.Init();
                }
                // Cancelling the dialog leaves CameraItem, the text box and the Next button
                // unchanged.
                if (videoSourcePickerForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    CameraItem = videoSourcePickerForm.SelectedItem;
                    _cameraTextBox.Text = CameraItem.Name;

                    UpdateWizardNavigationButtons();
                }
            }
        }

        private void UpdateWizardNavigationButtons()
        {
            EnableForwardNavigation = CameraItem != null;
        }

        private void HelpHyperlink_OnRequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // Opens the platform help at a fixed topic number; the hyperlink's own target and the
            // event arguments are not used.
            Platform.ClientControl.Instance.ShowHelp(null, 10862);
        } 
    }
}
