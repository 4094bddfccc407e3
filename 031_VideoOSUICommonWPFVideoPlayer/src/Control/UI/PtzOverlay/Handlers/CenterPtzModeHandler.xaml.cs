/*
 * A PTZ overlay handler that sends a centre command when the user left-clicks on the visible video
 * image. On mouse down, the point is converted to relative image coordinates through
 * PtzOverlayControl and passed to the PTZ model. Mouse move and mouse up only refresh the cursor:
 * a shared centre cursor is shown over the image and no cursor of its own elsewhere. The handler
 * reads its MainModel from the inherited DataContext and does nothing until one is set.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VideoOS.UI.Common.WPF.VideoPlayer.Control.UI.PtzOverlay;
using VideoOS.UI.Common.WPF.VideoPlayer.Model;
using VideoOS.UI.Common.WPF.VideoPlayer.Util;

namespace VideoOS.UI.Common.WPF.VideoPlayer.Control.UI.PTZOverlay.Handlers
{
    /// <summary>
    /// Interaction logic for CenterPtzModeHandler.xaml
    /// </summary>
    public partial class CenterPtzModeHandler
    {
        #region Members

        /// <summary>
        /// Loaded once from an embedded resource in the static constructor and shared by every
        /// instance of the handler.
        /// </summary>
        private static readonly Cursor _centerCursor;
        /// <summary>
        /// Stays false until the left button has been seen released at least once. While it is
        /// false, a button that was already held down when the handler appeared leaves the cursor
        /// unchanged.
        /// </summary>
        private bool _mouseHasBeenUpAfterInitialization;
        private Cursor _currentCursor;

        #endregion

        #region Static Constructors

        /// <summary>
        /// Static constructor.
        /// </summary>
        static CenterPtzModeHandler()
        {
            _centerCursor = new Cursor(Application.GetResourceStream(new Uri("pack://application:,,,/VideoOS.UI.Common.WPF.VideoPlayer;component/Resources/PTZ/Center.cur")).Stream);
        }

        #endregion

        #region Properties

        /// <summary>
        /// The MainModel data context.
        /// </summary>
        private MainModel Model => DataContext as MainModel;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public CenterPtzModeHandler()
        {
            InitializeComponent();
        }

        #endregion

        #region Mouse events

        /// <summary>
        /// The command fires on press, not on release. Clicks outside the image area, or while no
        /// image data is shown, are dropped before any conversion.
        /// </summary>
        private void CenterPtzModeHandler_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (Model == null)
                return;

            var mousePos = e.GetPosition(this);
            if (!PtzOverlayControl.IsPointOverImageArea(Model, mousePos))
                return;

            var relativePoint = PtzOverlayControl.PointToRelative(Model, mousePos);

            Model.PtzModel.HandleCenterOperation(relativePoint);
        }

        private void CenterPtzModeHandler_OnMouseMove(object sender, MouseEventArgs e)
        {
            if (Model == null)
                return;

            Point mousePos = e.GetPosition(this);
            UpdateCursor(mousePos);
        }

        private void CenterPtzModeHandler_OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (Model == null)
                return;

            Point mousePos = e.GetPosition(this);
            UpdateCursor(mousePos);
        }

        #endregion

        #region Private methods

        private void UpdateCursor(Point mousePosition)
        {
            // The flag only changes from false to true. Once set, later presses no longer block
            // cursor updates.
            if (!_mouseHasBeenUpAfterInitialization)
            {
                if (Mouse.LeftButton == MouseButtonState.Pressed)
                    return;
                _mouseHasBeenUpAfterInitialization = true;
            }

            // Outside the image, null is assigned, so the element sets no cursor of its own.
            Cursor newCursor = null;
            if (PtzOverlayControl.IsPointOverImageArea(Model, mousePosition))
                newCursor = _centerCursor;

            // Comparing with the last cursor set avoids writing the Cursor property again on every
            // mouse move.
            if (_currentCursor != newCursor)
            {
                _currentCursor = newCursor;
                Cursor = _currentCursor;
            }
        }

        #endregion
    }
}
