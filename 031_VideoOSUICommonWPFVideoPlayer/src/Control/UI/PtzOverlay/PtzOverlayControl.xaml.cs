/*
 * Grid that hosts the PTZ interaction layer over the video. It follows the PTZ model's mode and
 * buttons-mode events, and the behaviour model's margin and mouse-over events. For each mode, it
 * loads one mouse handler child and, unless the mode is Off, a scaled PTZ buttons control. It also
 * handles the mouse wheel and the middle button directly. Its static helpers convert control
 * points to relative image coordinates and test whether a point lies on the image, with or without
 * digital zoom. The handler controls use both helpers.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VideoOS.UI.Common.WPF.VideoPlayer.Control.UI.PTZOverlay.Handlers;
using VideoOS.UI.Common.WPF.VideoPlayer.Model;
using VideoOS.UI.Common.WPF.VideoPlayer.Util;

namespace VideoOS.UI.Common.WPF.VideoPlayer.Control.UI.PtzOverlay
{
    /// <summary>
    /// All methods related to the Ptz (pan, tilt, zoom) overlay is in this class.
    /// </summary>
    public partial class PtzOverlayControl : Grid
    {
        #region PTZ button scale values

        /// <summary>
        /// The buttons keep full scale when the smaller control side is at least 270. The scale
        /// falls linearly to 0.75 between 270 and 210, and the buttons get scale 0 below 210.
        /// </summary>
        private const double PtzButtonsStartScaleSize = 270;
        private const double PtzButtonsHideSize = 210;
        private const double PtzButtonsMinScale = 0.75;

        #endregion

        #region Members

        /// <summary>
        /// Null whenever no controls are loaded or the mode is Off. The size, buttons-mode and
        /// margin handlers skip their work in that case.
        /// </summary>
        private PtzButtonsControl _ptzButtonsControl;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public PtzOverlayControl()
        {
            InitializeComponent();
        }

        #endregion

        #region Properties

        /// <summary>
        /// The MainModel data context.
        /// </summary>
        private MainModel Model => DataContext as MainModel;

        #endregion

        #region Control events

        /// <summary>
        /// Moves the handlers from the previous model to the new one on every data context change;
        /// a context that is not a model gets no handlers.
        /// </summary>
        private void PtzOverlayControl_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is MainModel oldModel)
            {
                oldModel.PtzModel.ModeChanged -= PtzModel_ModeChanged;
                oldModel.PtzModel.ButtonsModeChanged -= PtzModel_ButtonsModeChanged;
                oldModel.BehaviourModel.ControlsMarginChanged -= BehaviourModel_ControlsMarginChanged;
                oldModel.BehaviourModel.IsMouseOverChanged -= BehaviourModel_IsMouseOverChanged;
            }
            // Model reads the new DataContext here, so any non-MainModel context leaves the
            // control with no subscriptions.
            if (Model == null)
                return;
            Model.PtzModel.ModeChanged += PtzModel_ModeChanged;
            Model.PtzModel.ButtonsModeChanged += PtzModel_ButtonsModeChanged;
            Model.BehaviourModel.ControlsMarginChanged += BehaviourModel_ControlsMarginChanged;
            Model.BehaviourModel.IsMouseOverChanged += BehaviourModel_IsMouseOverChanged;
        }

        private void PtzOverlayControl_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The scale is recomputed on every resize, but only while a buttons control exists.
            _ptzButtonsControl?.SetScale(CalculatePtzButtonsScale());
        }

        private void PtzModel_ModeChanged(object sender, System.EventArgs e)
        {
            UpdateControls();
        }

        private void PtzModel_ButtonsModeChanged(object sender, System.EventArgs e)
        {
            _ptzButtonsControl?.UpdateButtons();
        }

        private void BehaviourModel_ControlsMarginChanged(object sender, System.EventArgs e)
        {
            if (_ptzButtonsControl != null)
                _ptzButtonsControl.Margin = Model.BehaviourModel.ControlsMargin;
        }

        private void BehaviourModel_IsMouseOverChanged(object sender, System.EventArgs e)
        {
            // The controls are loaded on mouse-over only if no buttons control is present. Leaving
            // the control clears all children, including the mode handler.
            if (Model.BehaviourModel.IsMouseOver)
            {
                if (_ptzButtonsControl == null)
                    LoadControls();
            }
            else
                ClearControls();
        }

        #endregion

        #region Mouse events

        private void PtzOverlayControl_OnMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (Model == null)
                return;

            // The position passes through PointToRelative, which applies any digital zoom, and is
            // sent with the raw wheel delta.
            var mousePos = PointToRelative(Model, e.GetPosition(this));

            Model.PtzModel.HandleScrollWheelOperation(mousePos, e.Delta);
        }

        private void PtzOverlayControl_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (Model == null)
                return;

            // A middle-button press sends a Home step move, wherever the pointer is.
            if (e.ChangedButton == MouseButton.Middle)
                Model.PtzModel.HandleMoveStepOperation(PtzMoveAction.Home);
        }

        #endregion

        #region PTZ buttons

        private void UpdateControls()
        {
            // Clearing first means a mode change never leaves the previous mode's handler
            // alongside the new one.
            ClearControls();
            LoadControls();
        }

        private void LoadControls()
        {
            // Modes not listed in the switch, including Off, add no handler.
            switch (Model.PtzModel.Mode)
            {
                case PtzMode.ManualRectangle:
                case PtzMode.DigitalZoomRectangle:
                case PtzMode.PanoramicRectangle:
                    Children.Add(new RectanglePtzModeHandler());
                    break;
                case PtzMode.ManualVirtualJoystick:
                case PtzMode.PanoramicVirtualJoystick:
                    Children.Add(new VirtualJoystickPtzModeHandler());
                    break;
                case PtzMode.ManualCenter:
                case PtzMode.PanoramicCenter:
                    Children.Add(new CenterPtzModeHandler());
                    break;
                case PtzMode.ManualScaleZoom:
                    Children.Add(new ScaleZoomPtzModeHandler());
                    break;
            }

            // The buttons are added after the handler, so they sit above it in the Grid and
            // receive clicks first where they overlap.
            if (Model.PtzModel.Mode != PtzMode.Off)
            {
                _ptzButtonsControl = new PtzButtonsControl
                {
                    VerticalAlignment = VerticalAlignment.Bottom,
                    HorizontalAlignment = HorizontalAlignment.Left,
                    Margin = Model.BehaviourModel.ControlsMargin
                };
                _ptzButtonsControl.SetScale(CalculatePtzButtonsScale());
                Children.Add(_ptzButtonsControl);
            }
        }

        private void ClearControls()
        {
            // Children.Clear removes the handler and the buttons control together.
            _ptzButtonsControl = null;
            Children.Clear();
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// Convert a point in control coordinates to relative image coordinates (0..1),
        /// taking an active digital zoom into account.
        /// </summary>
        internal static Point PointToRelative(MainModel model, Point point)
        {
            // Without zoom, the point is normalized against the image viewport. With zoom, it is
            // normalized from the full window rectangle into the zoom rectangle.
            if (model.DigitalZoomModel.ActualZoomRectangle == Rect.Empty)
                return Normalization.NormalizeValue(point, model.VideoFeedModel.ImageInfo.ImageViewport.ToRect());
            return Normalization.NormalizeValue(point, new Rect(0, 0, model.VideoFeedModel.ImageInfo.WindowSize.Width, model.VideoFeedModel.ImageInfo.WindowSize.Height), model.DigitalZoomModel.ActualZoomRectangle);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Return true if the point is inside the image area.
        /// </summary>
        internal static bool IsPointOverImageArea(MainModel model, Point point)
        {
            bool result = false;

            // While the image status is NoData or BlankFiller, no point counts as over the image.
            if (model.VideoFeedModel.ImageInfo.ImageAvailabilityStatus != ImageAvailabilityStatus.NoData &&
                model.VideoFeedModel.ImageInfo.ImageAvailabilityStatus != ImageAvailabilityStatus.BlankFiller)
            {
                // Without zoom, the point is truncated to whole pixels before the viewport
                // Contains test. With zoom, the normalized point must lie within 0..1 on both
                // axes, edges included.
                if (model.DigitalZoomModel.ActualZoomRectangle == Rect.Empty)
                    result = model.VideoFeedModel.ImageInfo.ImageViewport.ToRect().Contains(new Point((int)point.X, (int)point.Y));
                else
                {
                    var relPoint = Normalization.NormalizeValue(point, new Rect(0, 0, model.VideoFeedModel.ImageInfo.WindowSize.Width, model.VideoFeedModel.ImageInfo.WindowSize.Height), model.DigitalZoomModel.ActualZoomRectangle);
                    if (relPoint.X >= 0 && relPoint.Y >= 0 && relPoint.X <= 1 && relPoint.Y <= 1)
                        result = true;
                }
            }

            return result;
        }

        /// <summary>Calculate PTZ button scale.</summary>
        private double CalculatePtzButtonsScale()
        {
            // The smaller side drives the scale. For example, a control 400 by 240 uses 240,
            // giving 0.25 * 30 / 60 + 0.75 = 0.875.
            var size = System.Math.Min(ActualWidth, ActualHeight);
            if (size < PtzButtonsHideSize)
                return 0;
            if (size < PtzButtonsStartScaleSize)
                return 0.25 * (size - PtzButtonsHideSize) / 60 + PtzButtonsMinScale;
            return 1;
        }

        #endregion
    }
}
