/*
 * Shows a recorded camera image in an embedded ImageViewer so a grid privacy mask can be drawn
 * over it, and keeps the mask and grid settings in step with a PrivacyMaskViewModel taken from
 * DataContext. On Loaded the control subscribes to four of the view model's property changes and
 * builds a viewer. Mouse edits in the viewer are written to the view model's Mask, and view model
 * changes are pushed into the viewer through the Set helpers. On Unloaded the view model reference
 * is dropped and the viewer is torn down, after which the property handlers do nothing.
 */
using System.Windows;
using System.Windows.Controls;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers.BaseControllers;
using VideoOS.RemoteClient.Application.Controllers.ExportController;
using static VideoOS.RemoteClient.Application.Controllers.OemResourceController;
using VideoOS.RemoteClient.Application.Properties;
using VideoOS.RemoteClient.Application.Data.ImageViewer;
using VideoOS.RemoteClient.Application.UI.Common;
using static VideoOS.RemoteClient.Application.Controllers.ServerCommandController;
using VideoOS.Shared.ServerAPI;
using System;
using System.ComponentModel;
using VideoOS.RemoteClient.Application.UI.Export.GeneralSection;
using VideoOS.RemoteClient.Application.UI.Export.Dialogs;
using VideoOS.RemoteClient.Application.Data.Export;
using VideoOS.RemoteClient.Application.Controllers.SecurityController;
using VideoOS.RemoteClient.Application.Data.ImageAdjustments;
using VideoOS.RemoteClient.Application.Controllers.DigitalZoomController;

namespace VideoOS.RemoteClient.Application.UI.Export.UI
{
    /// <summary>
    /// Interaction logic for PrivacyMaskComponent.xaml
    /// </summary>
    public partial class PrivacyMaskComponent : UserControl
    {
        private ImageViewer _rawImageViewer;
        private PrivacyMaskViewModel _model;

        public PrivacyMaskComponent()
        {
            InitializeComponent();

            Loaded += PrivacyMaskComponent_Loaded;
            Unloaded += PrivacyMaskComponent_Unloaded;
        }

        void PrivacyMaskComponent_Loaded(object sender, RoutedEventArgs e)
        {
            // If DataContext is not a PrivacyMaskViewModel, nothing is subscribed and no viewer is
            // created.
            var model = DataContext as PrivacyMaskViewModel;
            if (model != null)
            {
                _model = model;

                // PropertyChangedEventManager holds these handlers weakly, each filtered to one
                // property name, so the view model does not keep this control alive.
                PropertyChangedEventManager.AddHandler(_model, OnMaskChanged, PrivacyMaskViewModel.MaskPropertyName);
                PropertyChangedEventManager.AddHandler(_model, OnMaskCellChanged, PrivacyMaskViewModel.MaskCellPropertyName);
                PropertyChangedEventManager.AddHandler(_model, OnShowGridChanged, PrivacyMaskViewModel.ShowGridPropertyName);
                PropertyChangedEventManager.AddHandler(_model, OnSelectedGridSizeChanged, PrivacyMaskViewModel.SelectedGridSizePropertyName);

                SetupImageViewer();
            }
        }

        private void PrivacyMaskComponent_Unloaded(object sender, RoutedEventArgs e)
        {
            // Clearing _model turns any later property notifications into no-ops.
            _model = null;
            DisposeImageViewer();
        }

        private void SetupImageViewer()
        {
            // Any earlier viewer is torn down first, so at most one viewer is hosted at a time.
            DisposeImageViewer();
            if (_model != null)
            {
                _rawImageViewer = new ImageViewer(ImageViewerType.Export);
                _imageViewerHost.Child = _rawImageViewer;

                _rawImageViewer.Initialize();

                // The viewer's methods take short flags, where 1 switches a feature on and 0
                // switches it off.
                _rawImageViewer.SetSuppressTitlebar(1);
                ImageViewerLocalizer.Localize(_rawImageViewer);
                // Fixed display settings are applied first and the current view model values after
                // them, so a newly created viewer starts in the view model's present state.
                UpdateImageViewer();
                SetShowGrid(_model.ShowGrid);
                SetMasking(_model.MaskCell);
                SetGridSize(_model.SelectedGridSizeItem.Size);
                SetMask(_model.Mask);

                _rawImageViewer.onConnectResponseReceived += _rawImageViewer_onConnectResponseReceived;
                _rawImageViewer.onGridMaskChanged += _rawImageViewer_onGridMaskChanged;

                Camera camera = Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(_model.DeviceId);
                // If the camera is not found, the viewer stays hosted but is never connected.
                if (camera != null)
                {
                    var encoding = camera.Recorder.XmlEncoding;
                    _rawImageViewer.SetXmlEncoding(encoding);
                    System.Xml.XmlDocument cameraConfiguration =
                        Application.ControllerManager.ApplicationController.SystemInformation.BuildCameraConfigurationXml(
                            camera, Application.ControllerManager.ServerCommandController.GetLoginToken(camera.ServerId), true);
                    _rawImageViewer.ConnectUsingCameraConfigurationXml(
                        Application.ControllerManager.ApplicationController.SystemInformation.LoginSettings.UserName,
                        Application.ControllerManager.ApplicationController.SystemInformation.LoginSettings.Password, cameraConfiguration.OuterXml);
                    // These calls switch on the viewer's connect-response, recorded-image and
                    // grid-mask events; the connect response is what triggers the jump to the view
                    // model's time.
                    _rawImageViewer.SetOnConnectResponseReceivedEventStatus(1);
                    _rawImageViewer.SetOnRecordedImageDisplayedEventStatus(1);
                    _rawImageViewer.SetOnGridMaskChangedEventStatus(1);

                    // The digital zoom rectangle is applied only when the camera's Ipix setting is
                    // off and the view model has a rectangle. Its reference size and corner
                    // coordinates are passed as shorts.
                    if (!camera.IpixSettings.IpixEnabled)
                    {
                        DigitalZoomRectangle zoomRect = _model.DigitalZoomRectangle;
                        if (zoomRect != null)
                        {
                            _rawImageViewer.SetDigitalZoomEnabledStatus(1);
                            _rawImageViewer.PtzRectangleAbsolute(
                                (short)zoomRect.RefSize.Width, (short)zoomRect.RefSize.Height,
                                (short)zoomRect.ZoomRectangle.Left, (short)zoomRect.ZoomRectangle.Top,
                                (short)zoomRect.ZoomRectangle.Right, (short)zoomRect.ZoomRectangle.Bottom);
                        }
                    }
                }
            }
        }

        private void DisposeImageViewer()
        {
            if (_rawImageViewer != null)
            {
                // Handlers are removed before Disconnect, Close and Dispose. The field is then set
                // to null so the Set helpers skip the released viewer.
                _rawImageViewer.onConnectResponseReceived -= _rawImageViewer_onConnectResponseReceived;
                _rawImageViewer.onGridMaskChanged -= _rawImageViewer_onGridMaskChanged;
                _rawImageViewer.Disconnect();
                _rawImageViewer.Close();
                _rawImageViewer.Dispose();
                _rawImageViewer = null;
            }
        }
        private void UpdateImageViewer()
        {
            if (_rawImageViewer != null)
            {
                _rawImageViewer.SetSelectedStatus(1);
                _rawImageViewer.SetMaintainImageAspectRatioStatus(1);
                _rawImageViewer.SetAllowMouseControlledGridMaskSelectionStatus(1);
                _rawImageViewer.SetImageQuality(100);
                // This turns the grid itself on; whether its lines are drawn is set separately by
                // SetShowGrid from the view model.
                _rawImageViewer.SetShowGridStatus(1);
            }
        }

        void _rawImageViewer_onConnectResponseReceived(object sender, AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents_onConnectResponseReceivedEvent e)
        {
            // Once connected, the viewer moves to the view model's time, so the image shown is the
            // one recorded at that time.
            _rawImageViewer.GoTo(_model.Time.ToDouble());
        }

        void _rawImageViewer_onGridMaskChanged(object sender, System.EventArgs e)
        {
            // Mouse edits in the viewer are read back as a mask string and stored in the view
            // model. If the view model raises a Mask change for this, OnMaskChanged sends the same
            // mask back to the viewer.
            _model.Mask = _rawImageViewer.GetGridMask();
        }

        private void OnMaskChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (_model != null)
            {
                SetMask(_model.Mask);
            }
        }

        private void OnMaskCellChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (_model != null)
            {
                SetMasking(_model.MaskCell);
            }
        }

        private void OnShowGridChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (_model != null)
            {
                SetShowGrid(_model.ShowGrid);
            }
        }

        private void OnSelectedGridSizeChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (_model != null)
            {
                SetGridSize(_model.SelectedGridSizeItem.Size);
            }
        }

        private void SetMasking(bool masking)
        {
            // A MaskCell value of true gives 1 and false gives 0 for the viewer's mouse
            // selection-select status; nothing is sent when no viewer exists.
            var value = masking ? (short)1 : (short)0;
            if (_rawImageViewer != null)
            {
                _rawImageViewer.SetMouseControlledGridMaskSelectionSelectStatus(value);
            }
        }

        private void SetShowGrid(bool showGrid)
        {
            short value = showGrid ? (short)1 : (short)0;
            if (_rawImageViewer != null)
            {
                _rawImageViewer.SetShowGridLinesStatus(value);
            }
        }

        private void SetGridSize(short size)
        {
            if (_rawImageViewer != null)
            {
                // The grid is always square: a size of 8 sets both grid dimensions to 8.
                _rawImageViewer.SetGridSize(size, size);
            }
        }

        private void SetMask(string mask)
        {
            if (_rawImageViewer != null)
            {
                // The mask string goes to the viewer unchanged, in the same form that
                // onGridMaskChanged stores in the view model.
                _rawImageViewer.SetGridMask(mask);
            }
        }
    }
}
