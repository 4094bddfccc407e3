/*
 * Fills the cluster details popup with one row per device kind found in the cluster, and positions
 * the popup beside the marker. The constructor counts items of five exact types, makes InfoModel
 * rows that become the DataContext, then hooks the host popup's Opened event and its custom
 * placement callback. Close removes both hooks; ClusterMarkerContent calls it when the popup
 * closes. After the popup opens, one of four arrows is made visible, depending on which side of
 * the marker the popup landed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapItems.AccessControl;
using VideoOS.RemoteClient.GisMapData.MapItems.Cameras;
using VideoOS.RemoteClient.GisMapData.MapItems.Inputs;
using VideoOS.RemoteClient.GisMapData.MapItems.Microphones;
using VideoOS.RemoteClient.GisMapData.MapItems.Outputs;
using VideoOS.RemoteClient.Plugin.GisMap.resources;
using Strings = VideoOS.RemoteClient.Plugin.GisMap.resources.Strings;



namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers.DeviceMarkers.ClusterMarker
{
    public partial class DetailsControl : UserControl
    {
        /// <summary>
        /// The popup this control is shown in, kept so that Close can detach from it.
        /// </summary>
        private Popup _hostPopup;

        internal DetailsControl(
            ClusterMarker clusterMarker, Popup hostPopup)
        {
            InitializeComponent();

            _hostPopup = hostPopup;
            // Both are attached before the owner sets IsOpen, so they take effect on the first
            // opening.
            _hostPopup.Opened += HostPopup_Opened;
            _hostPopup.CustomPopupPlacementCallback = DetailsPopupPlacementCallback;

            // Rows come in a fixed order (cameras, microphones, inputs, outputs, access control
            // units), and a kind with no items gets no row.
            var infoModels = new List<InfoModel>();

            // The match is on the exact type, so subclasses are not counted and items of other
            // types never produce a row.
            var cameraMapItems = clusterMarker.MapItems.Where(x => x.GetType() == typeof(CameraMapItem)).ToList();
            if (cameraMapItems.Any())
            {
                // One camera gets the single-item text; three cameras get the multiple-item format
                // with 3 filled in using the current culture. TryFindResource gives null for a
                // missing image, and the row then has no image.
                infoModels.Add(new InfoModel
                {
                    ImageSource = TryFindResource("ImgGisMapClusterPopupCamera") as ImageSource,
                    Text = cameraMapItems.Count == 1 ? resources.Strings.ClusterDetailsPopupCamerasSingle : string.Format(CultureInfo.CurrentCulture, resources.Strings.ClusterDetailsPopupCamerasMultiple, cameraMapItems.Count),
                    AutomationId = "CamerasItem"
                });
            }

            var microphoneMapItems = clusterMarker.MapItems.Where(x => x.GetType() == typeof(MicrophoneMapItem)).ToList();
            if (microphoneMapItems.Any())
            {
                infoModels.Add(new InfoModel
                {
                    ImageSource = TryFindResource("ImgGisMapClusterPopupMicrophone") as ImageSource,
                    Text = microphoneMapItems.Count == 1 ? resources.Strings.ClusterDetailsPopupMicrophonesSingle : string.Format(CultureInfo.CurrentCulture, resources.Strings.ClusterDetailsPopupMicrophonesMultiple, microphoneMapItems.Count),
                    AutomationId = "MicrophonesItem"
                });
            }

            var inputMapItems = clusterMarker.MapItems.Where(x => x.GetType() == typeof(InputMapItem)).ToList();
            if (inputMapItems.Any())
            {
                infoModels.Add(new InfoModel
                {
                    ImageSource = TryFindResource("ImgGisMapClusterPopupInput") as ImageSource,
                    Text = inputMapItems.Count == 1 ? resources.Strings.ClusterDetailsPopupInputsSingle : string.Format(CultureInfo.CurrentCulture, resources.Strings.ClusterDetailsPopupInputsMultiple, inputMapItems.Count),
                    AutomationId = "InputsItem"
                });
            }

            var outputMapItems = clusterMarker.MapItems.Where(x => x.GetType() == typeof(OutputMapItem)).ToList();
            if (outputMapItems.Any())
            {
                infoModels.Add(new InfoModel
                {
                    ImageSource = TryFindResource("ImgGisMapClusterPopupOutput") as ImageSource,
                    Text = outputMapItems.Count == 1 ? resources.Strings.ClusterDetailsPopupOutputsSingle : string.Format(CultureInfo.CurrentCulture, resources.Strings.ClusterDetailsPopupOutputsMultiple, outputMapItems.Count),
                    AutomationId = "OutputsItem"
                });
            }

            var accessControlUnitMapItems = clusterMarker.MapItems.Where(x => x.GetType() == typeof(AccessControlUnitMapItem)).ToList();
            if (accessControlUnitMapItems.Any())
            {
                infoModels.Add(new InfoModel
                {
                    ImageSource = TryFindResource("ImgGisMapClusterPopupAccessControlUnit") as ImageSource,
                    Text = accessControlUnitMapItems.Count == 1 ? resources.Strings.ClusterDetailsPopupAccessControlUnitsSingle : string.Format(CultureInfo.CurrentCulture, resources.Strings.ClusterDetailsPopupAccessControlUnitsMultiple, accessControlUnitMapItems.Count),
                    AutomationId = "AccessControlUnitsItem"
                });
            }

            // The list itself is the DataContext, so each row binds to one InfoModel.
            DataContext = infoModels;
        }

        public void Close()
        {
            // Detaching keeps a popup that outlives this control from calling back into it.
            _hostPopup.Opened -= HostPopup_Opened;
            _hostPopup.CustomPopupPlacementCallback = null;
        }

        private void HostPopup_Opened(object sender, EventArgs e)
        {
            // Compares the screen centers of the marker and of this content after the popup has
            // been placed.
            var popup = (Popup)sender;
            var placementTarget = (FrameworkElement)popup.PlacementTarget;
            var targetPoint = placementTarget.PointToScreen(new Point(0, 0));
            targetPoint = new Point(targetPoint.X + placementTarget.ActualWidth / 2,
                targetPoint.Y + placementTarget.ActualHeight / 2);
            var controlPoint = PointToScreen(new Point(0, 0));
            controlPoint = new Point(controlPoint.X + ActualWidth / 2,
                controlPoint.Y + ActualHeight / 2);

            var dx = controlPoint.X - targetPoint.X;
            var dy = controlPoint.Y - targetPoint.Y;
            // The axis with the larger offset picks the arrow, and a tie goes to the vertical
            // branch. For example, dx = 120 and dy = -10 take the horizontal branch, and positive
            // dx (popup right of the marker) shows _leftArrow.
            if (Math.Abs(dx) > Math.Abs(dy))
            {
                if (dx > 0)
                {
                    _leftArrow.Visibility = Visibility.Visible;
                }
                else
                {
                    _rightArrow.Visibility = Visibility.Visible;
                }
            }
            else
            {
                // Positive dy means the popup sits below the marker. Arrows are only ever made
                // visible here; ClusterMarkerContent builds a new DetailsControl for each popup.
                if (dy > 0)
                {
                    _topArrow.Visibility = Visibility.Visible;
                }
                else
                {
                    _bottomArrow.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Returns candidate offsets relative to the target's top-left, and WPF tries them in
        /// order, using the first that fits on screen. Each candidate keeps a 4-unit gap and
        /// centers the popup on the target along the other axis.
        /// </summary>
        private CustomPopupPlacement[] DetailsPopupPlacementCallback(Size popupSize, Size targetSize,
            Point offset)
        {
            var customPopupPlacements = new List<CustomPopupPlacement>();

            // Example: a 200×100 popup on a 44×44 target gives top (-78, -104), right (48, -28),
            // left (-204, -28) and bottom (-78, 48).
            var topPlacement = new CustomPopupPlacement(
                new Point(-popupSize.Width / 2 + targetSize.Width / 2, -popupSize.Height - 4),
                PopupPrimaryAxis.Vertical);
            var rightPlacement = new CustomPopupPlacement(
                new Point(targetSize.Width + 4, -popupSize.Height / 2 + targetSize.Height / 2),
                PopupPrimaryAxis.Horizontal);
            var leftPlacement = new CustomPopupPlacement(
                new Point(-popupSize.Width - 4, -popupSize.Height / 2 + targetSize.Height / 2),
                PopupPrimaryAxis.Horizontal);
            var bottomPlacement = new CustomPopupPlacement(
                new Point(-popupSize.Width / 2 + targetSize.Width / 2, targetSize.Height + 4),
                PopupPrimaryAxis.Vertical);

            // Top comes first, then the side that matches reading direction (right for
            // left-to-right, left otherwise), then the opposite side, and bottom last.
            customPopupPlacements.Add(topPlacement);
            if (LanguageControl.SelectedFlowDirection == FlowDirection.LeftToRight)
            {
                customPopupPlacements.Add(rightPlacement);
                customPopupPlacements.Add(leftPlacement);
            }
            else
            {
                customPopupPlacements.Add(leftPlacement);
                customPopupPlacements.Add(rightPlacement);
            }
            customPopupPlacements.Add(bottomPlacement);

            return customPopupPlacements.ToArray();
        }

        /// <summary>
        /// Row data for one device kind: its icon, its count text and an automation id for lookup
        /// by UI automation.
        /// </summary>
        private class InfoModel
        {
            public ImageSource ImageSource { get; set; }
            public string Text { get; set; }
            public string AutomationId { get; set; }
        }
    }
}
