/*
 * Hosts a camera view and an LPR events view inside one view item, each built by
 * ClientControl.GenerateViewControl as a one-slot ViewControl. A per-instance GUID registers a
 * shared LPRViewItemInstanceState entry. The events view item gets this GUID as a property, and
 * both sides use the entry to share the configuration, the camera's image viewer add-on and
 * selection signals. Init has to run before Close, since Close reads the state entry that Init
 * registers. Camera changes flow both ways: setting Camera on the configuration rebuilds the
 * camera view, and data changes inside the camera view are written back to the configuration under
 * a guard flag so they do not trigger that rebuild.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using VideoOS.LPR.Plugin.Client.Communication;
using VideoOS.Platform;
using VideoOS.Platform.Client;

namespace VideoOS.LPR.Plugin.Client.LPRViewItem
{
    public partial class LPRViewItemUserControl : ViewItemWpfUserControl
    {
        private readonly LPRViewItemConfiguration _configuration;

        /// <summary>
        /// A new GUID for each control instance. It keys this control's LPRViewItemInstanceState
        /// entry and is handed to the events view item so both reach the same entry.
        /// </summary>
        private readonly string _lprViewItemInstanceId = Guid.NewGuid().ToString();

        /// <summary>
        /// Set to true only while CameraViewItemOnItemDataChanged assigns Camera. This makes
        /// ConfigurationOnPropertyChanged ignore the change instead of closing the view that raised
        /// it.
        /// </summary>
        private bool _cameraChangedFromCameraViewItem;

        public LPRViewItemUserControl(LPRViewItemConfiguration configuration)
        {
            _configuration = configuration;
            InitializeComponent();
        }

        public override bool ShowToolbar => false;

        public override bool Selectable => false;

        public override void Init()
        {
            // Registration has to come before the GetState calls below and before
            // InitEventsViewControl, which passes the id to the plugin view item.
            LPRViewItemInstanceState.RegisterInstance(_lprViewItemInstanceId);
            LPRViewItemInstanceState.GetState(_lprViewItemInstanceId).Configuration = _configuration;
            LPRViewItemInstanceState.GetState(_lprViewItemInstanceId).SelectImageViewer += LPRViewItemInstanceState_OnSelectImageViewer;
            InitEventsViewControl();
            InitCameraViewControl();
            _configuration.PropertyChanged += ConfigurationOnPropertyChanged;
        }

        public override void Close()
        {
            // Teardown runs in roughly the reverse order of Init. The configuration handler is
            // removed first, so a Camera change during teardown cannot rebuild the camera view.
            _configuration.PropertyChanged -= ConfigurationOnPropertyChanged;
            CloseCameraViewControl();
            CloseEventsViewControl();
            LPRViewItemInstanceState.GetState(_lprViewItemInstanceId).SelectImageViewer -= LPRViewItemInstanceState_OnSelectImageViewer;
            // Unregistered last, because the GetState call above still needs the entry.
            LPRViewItemInstanceState.UnregisterInstance(_lprViewItemInstanceId);
        }

        private void LPRViewItemInstanceState_OnSelectImageViewer(object sender, EventArgs e)
        {
            if (_cameraContentControl.Content is ViewControl cameraViewControl)
            {
                // The camera ViewControl is generated with exactly one item, so index 0 is the
                // camera slot.
                cameraViewControl.SelectedItem = cameraViewControl.Items[0];
            }
        }

        private void ConfigurationOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change to the Camera property counts. A change that came from the camera view
            // itself is already shown there.
            if (e.PropertyName != "Camera" || _cameraChangedFromCameraViewItem)
            {
                return;
            }

            // A camera change is handled by a full rebuild: the old control is closed and
            // unhooked, and a new one is generated for the new camera.
            CloseCameraViewControl();
            InitCameraViewControl();
        }

        private void InitCameraViewControl()
        {
            // If no camera is configured, or the id is not found as a camera, the content stays
            // empty.
            if (_configuration.Camera == null)
            {
                return;
            }

            Item cameraItem = VideoOS.Platform.Configuration.Instance.GetItem(_configuration.Camera.CameraId, Kind.Camera);
            if (cameraItem == null)
            {
                return;
            }

            var viewControlItems = new List<ViewControlItem>();
            // Saved view item data, which is stored through CameraViewItemOnItemDataChanged, is
            // restored as-is. Without it, a plain camera item is made from the camera's FQID.
            if (_configuration.Camera.CameraViewItemData == null)
            {
                viewControlItems.Add(new CameraViewControlItem(0, cameraItem.FQID));
            }
            else
            {
                viewControlItems.Add(new DataViewControlItem(0, _configuration.Camera.CameraViewItemData));
            }

            // The handler is attached only for the duration of GenerateViewControl. That way it
            // records the image viewer add-on created for this camera view and not add-ons from
            // later view controls.
            ClientControl.Instance.NewImageViewerControlEvent += ClientControl_NewImageViewerControlEvent;
            // A single rectangle from 0,0 to 1000,1000 spans the whole layout, so the one slot
            // fills the view.
            ViewControl cameraViewControl = ClientControl.Instance.GenerateViewControl(viewControlItems, new List<Rectangle>(new [] { new Rectangle(0, 0, 1000, 1000) }), WindowInformation);
            ClientControl.Instance.NewImageViewerControlEvent -= ClientControl_NewImageViewerControlEvent;
            cameraViewControl.EnabledViewItemToolbars = true;
            cameraViewControl.ItemDataChanged += CameraViewControlOnItemDataChanged;
            cameraViewControl.SelectedItemChanged += CameraViewControl_SelectedItemChanged;
            _cameraContentControl.Content = cameraViewControl;
        }

        private void ClientControl_NewImageViewerControlEvent(ImageViewerAddOn imageViewerAddOn)
        {
            LPRViewItemInstanceState.GetState(_lprViewItemInstanceId).ImageViewerAddOn = imageViewerAddOn;
        }

        private void CloseCameraViewControl()
        {
            if (_cameraContentControl.Content is ViewControl cameraViewControl)
            {
                // The add-on belongs to the viewer closed below, so it is cleared from the shared
                // state.
                LPRViewItemInstanceState.GetState(_lprViewItemInstanceId).ImageViewerAddOn = null;
                cameraViewControl.SelectedItemChanged -= CameraViewControl_SelectedItemChanged;
                cameraViewControl.ItemDataChanged -= CameraViewControlOnItemDataChanged;
                cameraViewControl.Close();
                _cameraContentControl.Content = null;
            }
        }

        /// <summary>
        /// When no LPR sites exist, the events area is collapsed and no ViewControl is made.
        /// CloseEventsViewControl then finds no ViewControl and does nothing.
        /// </summary>
        private void InitEventsViewControl()
        {
            if (!LPRManager.GetAllSites().Any())
            {
                _eventsContentControl.Visibility = Visibility.Collapsed;
                return;
            }

            // The instance id in Properties is how the plugin's events view item finds this
            // control's shared state.
            var eventsViewItem = new CustomViewControlItem(Constants.LPRViewItemEventsViewItemPluginId, 0)
            {
                Properties = new Dictionary<string, string> { { "LPRViewItemInstanceId", _lprViewItemInstanceId } },
            };

            var viewControlItems = new List<ViewControlItem> { eventsViewItem };

            ViewControl cameraViewControl = ClientControl.Instance.GenerateViewControl(viewControlItems, new List<Rectangle>(new[] { new Rectangle(0, 0, 1000, 1000) }), WindowInformation);
            cameraViewControl.EnabledViewItemToolbars = false;
            _eventsContentControl.Content = cameraViewControl;
        }

        private void CloseEventsViewControl()
        {
            if (_eventsContentControl.Content is ViewControl cameraViewControl)
            {
                cameraViewControl.ItemDataChanged -= CameraViewControlOnItemDataChanged;
                cameraViewControl.Close();
                _eventsContentControl.Content = null;
            }
        }

        private void CameraViewControlOnItemDataChanged(object sender, ViewControlItemDataArgs e)
        {
            _cameraChangedFromCameraViewItem = true;
            // The camera view item's new data is wrapped in a CameraInfo and stored. The flag
            // around this assignment keeps the PropertyChanged handler from rebuilding the view.
            _configuration.Camera = new LPRViewItemConfiguration.CameraInfo(e.Data);
            _cameraChangedFromCameraViewItem = false;
        }

        private void CameraViewControl_SelectedItemChanged(object sender, ViewControlItemArgs e)
        {
            // Selection changes are forwarded through the shared state so that other code holding
            // it can react.
            LPRViewItemInstanceState.GetState(_lprViewItemInstanceId).SignalImageViewerSelectionChanged();
        }
    }
}
