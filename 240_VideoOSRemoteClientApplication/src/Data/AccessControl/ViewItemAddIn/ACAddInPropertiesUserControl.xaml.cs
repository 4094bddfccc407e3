/*
 * Properties panel for the access control add-in of a camera view item: it shows the configured
 * door's name and lets the user edit the add-in settings. Init must run before the control loads,
 * because the Loaded handler and the settings button both read the configuration and camera item
 * it stores; ACViewItemAddIn calls it right after construction. The settings button opens a
 * dialog, writes the returned configuration back into the add-in definition, copies any new camera
 * choice onto the view item and refreshes the door name.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Data.ViewItemAddIn;
using VideoOS.RemoteClient.Application.Data.AccessControl.ViewItemAddIn.Resources;
using VideoOS.RemoteClient.AccessControl;

namespace VideoOS.RemoteClient.Application.Data.AccessControl.ViewItemAddIn
{
    /// <summary>
    /// Interaction logic for ACAddInPropertiesUserControl.xaml
    /// </summary>
    public partial class ACAddInPropertiesUserControl : ViewItemAddInPropertiesUserControlBase
    {
        ViewItemAddInDefinition _viewItemAddInDefinition = null;
        CameraViewItem _cameraViewItem = null;
        ACAddInConfiguration _acAddInConfiguration = null;

        public ACAddInPropertiesUserControl()
        {
            InitializeComponent();
        }

        public override Size PreferredSize
        {
            get { return new Size(0, 0); } // Variable size, 300x300 OK
        }

        public override void Init(ViewItemAddInDefinition viewItemAddInDefinition, ViewItemBase viewItem)
        {
            this._viewItemAddInDefinition = viewItemAddInDefinition;
            // The cast requires viewItem to be a CameraViewItem; any other type throws
            // InvalidCastException here.
            this._cameraViewItem = (CameraViewItem)viewItem;
            // The stored configuration string is parsed once here; later edits replace this object
            // instead of parsing again.
            _acAddInConfiguration = new ACAddInConfiguration(viewItemAddInDefinition.Configuration);

        }

        public override void Close()
        {

        }

        private void ViewItemAddInPropertiesUserControlBase_Loaded(object sender, RoutedEventArgs e)
        {
            UpdateUI();
        }

        private void _settings_Click(object sender, RoutedEventArgs e)
        {
            ACAddInConfigurationWindow.ACAddInConfigurationWindowResult result = ACAddInConfigurationWindow.DoShowDialog(_acAddInConfiguration, _cameraViewItem.DefaultCameraId);
            // A null result leaves the configuration, the definition and the view item exactly as
            // they were.
            if (result != null)
            {
                _acAddInConfiguration = result.ACAddInConfiguration;
                // The definition holds its own configuration string, so without this step it would
                // still carry the old settings.
                _viewItemAddInDefinition.Configuration = _acAddInConfiguration.Serialize();

                //If selected camera is updated in AC settings, update selected camera id on view item and is passed to content. No new ACEvent query sent from content here.
                if (_cameraViewItem.DefaultCameraId != result.CameraId)
                {
                    // Both camera ids are set before NotifyModified, so anything reacting to the
                    // notification sees the new camera in both.
                    _cameraViewItem.DefaultCameraId = result.CameraId;
                    _cameraViewItem.CameraId = result.CameraId;
                    _cameraViewItem.NotifyModified();
                }

                UpdateUI();
            }
        }

        private void UpdateUI()
        {
            // The as-cast yields null both for an unknown door id and for an element of another
            // type, and either case shows the unknown-element text.
            var element = AccessControlManager.Instance.GetAccessControlElement(_acAddInConfiguration.DoorId) as AccessControlOperationableInstance;
            _unitNameTextBox.Text = element != null ? element.Name : VideoOS.RemoteClient.Application.Data.AccessControl.ViewItemAddIn.Resources.Strings.UnknownAccessControlElement;
        }
    }
}
