using System;
using System.Windows;
using System.Windows.Controls;
using VideoOS.UI.Common.WPF.VideoPlayer.Model;
namespace VideoOS.UI.Common.WPF.VideoPlayer.Control.UI.ShapesOverlay
{
    /// <summary>
    /// This diplays all shapes for the given shapes overlay model.
    /// </summary>
    public partial class ShapesOverlayItem : VideoOS.UI.Common.WPF.Utils.Automation.AutomationCanvas
    {
        #region Private Fields
        private ShapesOverlayItemModel _shapesOverlayItemModel;

        private System.Windows.Int32Rect _lastImageViewport = System.Windows.Int32Rect.Empty;
        private ImageInfo _imageInfo = ImageInfo.Empty;
        #endregion

        /// <summary>
        /// Constructor that takes a shapesOverlayModel that describes the overlay that is displayed in this control
        /// </summary>
        public ShapesOverlayItem(ShapesOverlayItemModel shapesOverlayItemModel, ImageInfo imageInfo) : base()
        {
            InitializeComponent();

            _shapesOverlayItemModel = shapesOverlayItemModel;
            _imageInfo = imageInfo;

            _shapesOverlayItemModel.OverlayShapesChanged += ShapesOverlayItemModel_OverlayShapesChanged;
            _shapesOverlayItemModel.RenderParametersChanged += ShapesOverlayItemModel_RenderParametersChanged;

            // The model and image info are assigned above, so the first layout and shape fill can
            // run here.
            UpdateShapesCanvas();
            UpdateShapes();
        }

        internal ImageInfo ImageInfo
        {
            get { return _imageInfo; }
            set
            {
                if (_imageInfo != value)
                {
                    _imageInfo = value;
                    // Only a viewport change moves the canvas; other image info changes are just
                    // stored.
                    if (_imageInfo.ImageViewport != _lastImageViewport)
                        UpdateShapesCanvas();
                }
            }
        }

        /// <summary>
        /// Close this control and unsubscribe from any events and update all shapes
        /// </summary>
        public void Close()
        {
            _shapesOverlayItemModel.OverlayShapesChanged -= ShapesOverlayItemModel_OverlayShapesChanged;
            _shapesOverlayItemModel.RenderParametersChanged -= ShapesOverlayItemModel_RenderParametersChanged;
            // With the model gone, the update below only empties the canvas.
            _shapesOverlayItemModel = null;

            UpdateShapes();
        }

        private void ShapesOverlayItemModel_OverlayShapesChanged(object sender, System.EventArgs e)
        {
            UpdateShapes();
        }

        private void ShapesOverlayItemModel_RenderParametersChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Replace the shapes in the control with the shapes of the model
        /// </summary>
        private void UpdateShapes()
        {
            // Clearing first lets the same shape instances be added again, since a WPF element can
            // belong to only one parent panel.
            _shapesCanvas.Children.Clear();

            if (_shapesOverlayItemModel != null)
            {
                foreach (var shape in _shapesOverlayItemModel.OverlayShapes)
                {
                    _shapesCanvas.Children.Add(shape);
                }
            }
        }

        /// <summary>
        /// Update the render position and dimensions of the shape canvas
        /// </summary>
        private void UpdateShapesCanvas()
        {
            // Keep track of what the last image viewport was
            _lastImageViewport = ImageInfo.ImageViewport;

            // The viewport is recorded before this check, so incomplete image info leaves the
            // canvas at its last position and size.
            if (ImageInfo == ImageInfo.Empty ||
                ImageInfo.ImageViewport == Int32Rect.Empty ||
                ImageInfo.OriginalImageSize == System.Drawing.Size.Empty)
            {
                return;
            }

            // The canvas matches the visible image area. For example, viewport (10, 20, 640, 360)
            // puts it at left 10, top 20, sized 640 by 360.
            Canvas.SetLeft(_shapesCanvas, _lastImageViewport.X);
            Canvas.SetTop(_shapesCanvas, _lastImageViewport.Y);

            _shapesCanvas.Width = _lastImageViewport.Width;
            _shapesCanvas.Height = _lastImageViewport.Height;
        }
    }
}
