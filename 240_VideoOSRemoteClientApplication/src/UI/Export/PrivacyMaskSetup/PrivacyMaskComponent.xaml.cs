/*
 * Lets the user paint a grid-based privacy mask over a camera's recorded video for an export.
 * Assigning SelectedExportSettings takes the mask from those settings, or a new PrivacyMask, then
 * SetupImageViewer tears down any previous ActiveX ImageViewer and builds and connects a new one.
 * UpdateImageViewer pushes the display options and the _privacyMask grid to the viewer; it runs
 * after setup, after the connect response, after each recorded image is displayed, and after
 * clear, grid-size and show-grid changes. Painting flows back through onGridMaskChanged, which
 * stores the viewer's mask string in _privacyMask, exposed as PrivacyMask.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using VideoOS.RemoteClient.Application.Data;
using VideoOS.RemoteClient.Application.Data.Export;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.ImageViewer;
using PrivacyMask = VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.PrivacyMask;

namespace VideoOS.RemoteClient.Application.UI.Export.PrivacyMaskSetup
{
    /// <summary>
    /// Interaction logic for PrivacyMaskComponent.xaml
    /// </summary>
    public partial class PrivacyMaskComponent : UserControl
    {
        private VideoOS.RemoteClient.Application.Data.Export.ExportSettings _selectedExportSettings;

        /// <summary>
        /// Every assignment, including null, replaces _privacyMask and rebuilds the viewer; with
        /// null settings SetupImageViewer only disposes the old viewer and creates none.
        /// </summary>
        public ExportSettings SelectedExportSettings
        {
            get { return _selectedExportSettings; }
            set 
            { 
                _selectedExportSettings = value;
                if (_selectedExportSettings != null && _selectedExportSettings.ExportDeviceSetting != null && _selectedExportSettings.ExportDeviceSetting.PrivacyMask != null)
                {
                    // The component edits the object returned by Clone, not the PrivacyMask held
                    // in the settings.
                    _privacyMask = _selectedExportSettings.ExportDeviceSetting.PrivacyMask.Clone();
                }
                else
                {
                    _privacyMask = new PrivacyMask();
                }
                SetupImageViewer();
            }
        }

        private ImageViewer _rawImageViewer;
        private PrivacyMask _privacyMask;
        internal PrivacyMask PrivacyMask { get { return _privacyMask; } }

        /// <summary>
        /// Maps the grid-size combo box to a number through each item's Tag string, so an item
        /// tagged "8" reads as 8. The setter selects the first item whose Tag text equals the
        /// value, and leaves the selection as it was when no item matches.
        /// </summary>
        private short GridSize
        {
            get
            { 
                return Int16.Parse((_cbGridSize.SelectedItem as ComboBoxItem).Tag.ToString()); 
            }
            set
            {
                foreach (ComboBoxItem item in _cbGridSize.Items)
                {
                    if (item.Tag.ToString().Equals(value.ToString()))
                    {
                        _cbGridSize.SelectedItem = item;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Export Start Time
        /// </summary>
        public DateTime ExportStartTime { get; set; }

        public PrivacyMaskComponent()
        {
            InitializeComponent();
        }

        private void SetupImageViewer()
        {
            // Handlers are detached before the old viewer is disconnected, closed and disposed, so
            // it raises nothing more into this component.
            if (_rawImageViewer != null)
            {
                _rawImageViewer.onConnectResponseReceived -= new AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents_onConnectResponseReceivedEventHandler(_rawImageViewer_onConnectResponseReceived);
                _rawImageViewer.onRecordedImageDisplayed -= new AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents_onRecordedImageDisplayedEventHandler(_rawImageViewer_onRecordedImageDisplayed);
                _rawImageViewer.onGridMaskChanged -= new EventHandler(_rawImageViewer_onGridMaskChanged);

                _rawImageViewer.Disconnect();
                _rawImageViewer.Close();
                _rawImageViewer.Dispose();

                _rawImageViewer = null;
            }
            if (SelectedExportSettings != null && SelectedExportSettings.ExportDeviceSetting != null)
            {
                _cameraName.Content = SelectedExportSettings.ExportDeviceSetting.DeviceName;

                // The new viewer is placed in the host before Initialize and the other setup calls
                // are made on it.
                _rawImageViewer = new ImageViewer(ImageViewerType.Export);
                _imageViewerHost.Child = _rawImageViewer;

                _rawImageViewer.Initialize();
                _rawImageViewer.SetSuppressTitlebar(1);
                Common.ImageViewerLocalizer.Localize(_rawImageViewer);

                // Options and the current mask are applied before connecting; they are applied
                // again when the connect response and recorded images arrive.
                UpdateImageViewer();

                _rawImageViewer.onConnectResponseReceived += new AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents_onConnectResponseReceivedEventHandler(_rawImageViewer_onConnectResponseReceived);
                _rawImageViewer.onRecordedImageDisplayed += new AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents_onRecordedImageDisplayedEventHandler(_rawImageViewer_onRecordedImageDisplayed);
                _rawImageViewer.onGridMaskChanged += new EventHandler(_rawImageViewer_onGridMaskChanged);

                // A connection is made only when the camera is found in the server configuration;
                // otherwise the viewer stays unconnected, with the options set above.
                var deviceItem = Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(SelectedExportSettings.ExportDeviceSetting.DeviceId);
                if (deviceItem != null)
                {
                    // The cast to Device gives access to the recorder's XML encoding, which the
                    // viewer needs before it parses the configuration XML.
                    string xmlEncoding = ((VideoOS.Shared.ServerAPI.Device)deviceItem).Recorder.XmlEncoding;
                    _rawImageViewer.SetXmlEncoding(xmlEncoding);

                    var configXml = Application.ControllerManager.ApplicationController.SystemInformation.BuildCameraConfigurationXml(deviceItem, Application.ControllerManager.ServerCommandController.GetLoginToken(deviceItem.ServerId), true);
                    _rawImageViewer.ConnectUsingCameraConfigurationXml
                                                (Application.ControllerManager.ApplicationController.SystemInformation.LoginSettings.UserName,
                                                Application.ControllerManager.ApplicationController.SystemInformation.LoginSettings.Password,
                                                configXml.OuterXml);
                    // Enabling these statuses lets the viewer raise the three events subscribed
                    // above.
                    _rawImageViewer.SetOnConnectResponseReceivedEventStatus(1);
                    _rawImageViewer.SetOnRecordedImageDisplayedEventStatus(1);
                    _rawImageViewer.SetOnGridMaskChangedEventStatus(1);

                    // The size is taken straight from the combo box here; UpdateImageViewer later
                    // replaces it with the mask's own grid size when that is positive.
                    short gSize = Int16.Parse((_cbGridSize.SelectedItem as ComboBoxItem).Tag.ToString());
                    _rawImageViewer.SetGridSize(gSize, gSize);

                    // A stored digital zoom rectangle is reapplied only for cameras without Ipix
                    // enabled, with every coordinate cast to short.
                    if (!deviceItem.IpixSettings.IpixEnabled)
                    {
                        Controllers.DigitalZoomController.DigitalZoomRectangle dzr = SelectedExportSettings.ExportDeviceSetting.DigitalZoomRectangle;
                        if (dzr != null)
                        {
                            _rawImageViewer.SetDigitalZoomEnabledStatus(1);
                            _rawImageViewer.PtzRectangleAbsolute((short)dzr.RefSize.Width, (short)dzr.RefSize.Height, (short)dzr.ZoomRectangle.Left, (short)dzr.ZoomRectangle.Top, (short)dzr.ZoomRectangle.Right, (short)dzr.ZoomRectangle.Bottom);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// On every call it applies selected status, aspect-ratio keeping, image quality 100, grid
        /// shown with lines per the Show grid box, and the mouse mode from the mask-cell radio
        /// button (1 when checked, else 0). Does nothing while no viewer exists.
        /// </summary>
        private void UpdateImageViewer()
        {
            if (_rawImageViewer != null)
            {
                _rawImageViewer.SetSelectedStatus(1);
                _rawImageViewer.SetMaintainImageAspectRatioStatus(1);
                if (_radioButtonMaskCell.IsChecked.Value)
                {
                    _rawImageViewer.SetMouseControlledGridMaskSelectionSelectStatus(1);
                }
                else
                {
                    _rawImageViewer.SetMouseControlledGridMaskSelectionSelectStatus(0);
                }

                _rawImageViewer.SetAllowMouseControlledGridMaskSelectionStatus(1);

                _rawImageViewer.SetImageQuality(100);

                short grid = _showGrid.IsChecked == true ? (short)1 : (short)0;
                _rawImageViewer.SetShowGridStatus(1);
                _rawImageViewer.SetShowGridLinesStatus(grid);

                // A positive mask grid size first moves the combo box to that size, so the viewer
                // grid and the mask string agree; for example, GridSize 8 selects the item tagged
                // 8, then calls SetGridSize(8, 8) and GetPrivacyMask(false, 8). A size of 0 or
                // less keeps the combo box choice.
                if (_privacyMask != null)
                {
                    short gridSize = _privacyMask.GridSize;
                    if (gridSize > 0)
                    {
                        GridSize = gridSize;
                    }
                    _rawImageViewer.SetGridSize(GridSize, GridSize);
                    _rawImageViewer.SetGridMask(_privacyMask.GetPrivacyMask(false, GridSize));
                }
            }
        }

        void _rawImageViewer_onRecordedImageDisplayed(object sender, AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents_onRecordedImageDisplayedEvent e)
        {
            UpdateImageViewer();
        }

        /// <summary>
        /// When connection completed we go to export start time in Image Viewer
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void _rawImageViewer_onConnectResponseReceived(object sender, AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents_onConnectResponseReceivedEvent e)
        {
            // ExportStartTime should be set before the connect response arrives; it is converted
            // to the numeric time GoTo takes.
            _rawImageViewer.GoTo(Application.Common.TimeConverter.ToDouble(ExportStartTime));
            UpdateImageViewer();
        }

        void _rawImageViewer_onGridMaskChanged(object sender, EventArgs e)
        {
            if (SelectedExportSettings != null && SelectedExportSettings.ExportDeviceSetting != null && _rawImageViewer != null)
            {
                // Each change the user paints in the viewer is read back as a string and stored in
                // _privacyMask, which is what PrivacyMask returns.
                string mask = _rawImageViewer.GetGridMask();
                _privacyMask.SetPrivacyMask(mask, false);
            }
        }

        private void ShowGrid_Checked(object sender, RoutedEventArgs e)
        {
            UpdateImageViewer();
        }

        private void Clear_Click(object sender, RoutedEventArgs e)
        {
            if (SelectedExportSettings != null && SelectedExportSettings.ExportDeviceSetting != null)
            {
                // Rerunning UpdateImageViewer after Clear sends the cleared mask to the viewer.
                _privacyMask.Clear();

                UpdateImageViewer();
            }
        }

        private void GridSize_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (SelectedExportSettings != null && SelectedExportSettings.ExportDeviceSetting != null && _rawImageViewer != null)
            {
                // ConvertGridMask gets the new size before UpdateImageViewer reads the mask's grid
                // size and pushes the mask at that size.
                short newGridSize = Int16.Parse((_cbGridSize.SelectedItem as ComboBoxItem).Tag.ToString());
                _privacyMask.ConvertGridMask(newGridSize);

                UpdateImageViewer();
            }
        }

        /// <summary>
        /// Switches only the mouse mode to 1, without a full UpdateImageViewer.
        /// </summary>
        private void radioButtonMaskCell_Checked(object sender, RoutedEventArgs e)
        {
            if (_rawImageViewer != null)
            {
                _rawImageViewer.SetMouseControlledGridMaskSelectionSelectStatus(1);
            }
        }

        /// <summary>
        /// Switches only the mouse mode to 0, the counterpart of radioButtonMaskCell_Checked.
        /// </summary>
        private void radioButtonClearCell_Checked(object sender, RoutedEventArgs e)
        {
            if (_rawImageViewer != null)
            {
                _rawImageViewer.SetMouseControlledGridMaskSelectionSelectStatus(0);
            }
        }
    }
}
