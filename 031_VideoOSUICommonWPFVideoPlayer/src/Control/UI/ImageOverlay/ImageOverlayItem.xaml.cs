/*
 * Draws one overlay image on a Canvas on top of the rendered video and keeps its size, position
 * and opacity in line with both the overlay model and the video's ImageInfo. The image source is
 * rebuilt only when the overlay bitmap changes. The layout is recomputed when the bitmap, the
 * render parameters, or the original image size or viewport change. Layout first sizes the overlay
 * with CalculateOverlaySize and then places it with CalculateOverlayPosition inside the viewport
 * rectangle. The constructor subscribes to the model's events, so Close has to be called before
 * the item is discarded.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using VideoOS.UI.Common.WPF.VideoPlayer.Model;
using VideoOS.UI.Common.WPF.VideoPlayer.Util;

namespace VideoOS.UI.Common.WPF.VideoPlayer.Control.UI.ImageOverlay
{
    /// <summary>Interaction logic for ImageOverlayItem.xaml</summary>
    public partial class ImageOverlayItem : UserControl
    {
        private ImageOverlayItemModel _imageOverlayItemModel;
        private Size _overlayImageSize = Size.Empty;
        /// <summary>
        /// Original image size and viewport used by the last layout; the ImageInfo setter compares
        /// against these to skip needless relayouts.
        /// </summary>
        private System.Drawing.Size _lastOrigionalImageSize = System.Drawing.Size.Empty;
        private Int32Rect _lastImageViewport = Int32Rect.Empty;
        private ImageInfo _imageInfo = ImageInfo.Empty;
        internal ImageInfo ImageInfo
        {
            get => _imageInfo;
            set
            {
                if (_imageInfo != value)
                {
                    _imageInfo = value;
                    // Other ImageInfo changes are stored but cause no relayout, because layout
                    // depends only on the original size and the viewport.
                    if (_imageInfo.OriginalImageSize != _lastOrigionalImageSize || _imageInfo.ImageViewport != _lastImageViewport)
                        UpdateImageLayout();
                }
            }
        }

        public ImageOverlayItem(ImageOverlayItemModel imageOverlayItemModel, ImageInfo imageInfo)
        {
            InitializeComponent();
            _imageOverlayItemModel = imageOverlayItemModel;
            // Assigned to the field rather than the property, so no layout runs before the image
            // source and its size are known.
            _imageInfo = imageInfo;
            _imageOverlayItemModel.OverlayImageChanged += ImageOverlayItemModel_OverlayImageChanged;
            _imageOverlayItemModel.RenderParametersChanged += ImageOverlayItemModel_RenderParametersChanged;
            UpdateImageSource();
            UpdateImageLayout();
        }

        public void Close()
        {
            _imageOverlayItemModel.OverlayImageChanged -= ImageOverlayItemModel_OverlayImageChanged;
            _imageOverlayItemModel.RenderParametersChanged -= ImageOverlayItemModel_RenderParametersChanged;
        }

        private void ImageOverlayItemModel_OverlayImageChanged(object sender, EventArgs e)
        {
            UpdateImageSource();
            UpdateImageLayout();
        }

        private void ImageOverlayItemModel_RenderParametersChanged(object sender, EventArgs e)
        {
            UpdateImageLayout();
        }

        private void UpdateImageSource()
        {
            ImageSource imageSource = null;

            if (_imageOverlayItemModel.OverlayImage != null)
            {
                imageSource = _imageOverlayItemModel.OverlayImage.ToBitmapSource();
            }

            if (imageSource != null)
            {
                // The bitmap's size is kept because UpdateImageLayout hides the overlay for as
                // long as this size is empty.
                _overlayImageSize = new Size(imageSource.Width, imageSource.Height);
                _image.Source = imageSource;
            }
            else
            {
                _overlayImageSize = Size.Empty;
                _image.Source = null;
            }
        }

        private void UpdateImageLayout()
        {
            // Recorded before the checks below, so a hidden layout also counts as done for these
            // values and the setter won't retry until they change.
            _lastOrigionalImageSize = ImageInfo.OriginalImageSize;
            _lastImageViewport = ImageInfo.ImageViewport;

            if (_overlayImageSize == Size.Empty || ImageInfo == ImageInfo.Empty || ImageInfo.ImageViewport == Int32Rect.Empty || ImageInfo.OriginalImageSize == System.Drawing.Size.Empty)
            {
                // Opacity 0 hides the overlay without removing it, until a later layout finds both
                // the image and the video geometry valid.
                _image.Opacity = 0;
                return;
            }

            Size overlayImageSize = CalculateOverlaySize(_imageOverlayItemModel, new Size(_lastOrigionalImageSize.Width, _lastOrigionalImageSize.Height), new Size(_lastImageViewport.Width, _lastImageViewport.Height));
            Point overlayPosition = CalculateOverlayPosition(_imageOverlayItemModel, overlayImageSize, _lastImageViewport.ToRect());

            _image.Width = overlayImageSize.Width;
            _image.Height = overlayImageSize.Height;
            _image.Opacity = _imageOverlayItemModel.RenderParameters.Opacity;
            Canvas.SetLeft(_image, overlayPosition.X);
            Canvas.SetTop(_image, overlayPosition.Y);
        }

        internal static Point CalculateOverlayPosition(ImageOverlayItemModel imageOverlayItemModel, Size overlayImageSize, Rect renderedImageArea)
        {
            // Anchor point as a fraction of the viewport; e.g. a viewport at (100,50) of size
            // 800x600 with PositionRelative (0.5,0.5) gives (500,350).
            Point position = new Point(renderedImageArea.X + renderedImageArea.Width * imageOverlayItemModel.RenderParameters.PositionRelative.X, renderedImageArea.Y + renderedImageArea.Height * imageOverlayItemModel.RenderParameters.PositionRelative.Y);
            position = new Point(position.X - overlayImageSize.Width * imageOverlayItemModel.RenderParameters.PositionOriginRelative.X, position.Y - overlayImageSize.Height * imageOverlayItemModel.RenderParameters.PositionOriginRelative.Y); // Adjust the overlay position depending on it's own size / origin
            position = new Point(position.X + imageOverlayItemModel.RenderParameters.PositionOffsetAbsolute.X, position.Y + imageOverlayItemModel.RenderParameters.PositionOffsetAbsolute.Y); // Apply absolute offset
            // Continuing the example, a 200x100 overlay with origin (0.5,0.5) moves to (400,300),
            // and an absolute offset of (10,-5) gives (410,295).
            return position;
        }

        internal static Size CalculateOverlaySize(ImageOverlayItemModel imageOverlayItemModel, Size sourceImageSize, Size renderedImageSize)
        {
            Size size = new Size(0, 0);

            // Negative scale factors are raised to 0 in every mode, and a mode not listed here
            // leaves the size at 0x0.
            switch (imageOverlayItemModel.RenderParameters.ScaleMode)
            {
                case ImageOverlayScaleMode.OverlayImage:
                    // The overlay's own pixel size times the scale; e.g. 200x100 at scale 1.5
                    // gives 300x150.
                    size = new Size(imageOverlayItemModel.OverlayImage.Width * Math.Max(0, imageOverlayItemModel.RenderParameters.ScaleX), imageOverlayItemModel.OverlayImage.Height * Math.Max(0, imageOverlayItemModel.RenderParameters.ScaleY));
                    break;
                case ImageOverlayScaleMode.RenderedImage:
                case ImageOverlayScaleMode.RenderedImageUniform:
                    // Both rendered-image modes start from the viewport size times the scale.
                    size = new Size(renderedImageSize.Width * Math.Max(0, imageOverlayItemModel.RenderParameters.ScaleX), renderedImageSize.Height * Math.Max(0, imageOverlayItemModel.RenderParameters.ScaleY));
                    if (imageOverlayItemModel.RenderParameters.ScaleMode == ImageOverlayScaleMode.RenderedImageUniform)
                    {
                        // Uniform mode shrinks one side so the result keeps the overlay's aspect
                        // ratio inside the scaled box; e.g. an 800x600 viewport at scale 0.5 gives
                        // 400x300 (ratio 1.33), the 200x100 overlay (ratio 2) is wider, so the
                        // height becomes 400 / 2 = 200.
                        if (size.Width / size.Height > (double) imageOverlayItemModel.OverlayImage.Width / (double) imageOverlayItemModel.OverlayImage.Height)
                        {
                            size.Width = (double) imageOverlayItemModel.OverlayImage.Width / (double) imageOverlayItemModel.OverlayImage.Height * size.Height;
                        }
                        else
                        {
                            size.Height = size.Width / ((double) imageOverlayItemModel.OverlayImage.Width / (double) imageOverlayItemModel.OverlayImage.Height);
                        }
                    }
                    break;
                case ImageOverlayScaleMode.SourceImage:
                    // Keeps the overlay at the same share of the shown video as it has of the
                    // source frame; e.g. a 100 px wide overlay on a 1920 px source shown 960 px
                    // wide becomes 50 px at scale 1.
                    var width = imageOverlayItemModel.OverlayImage.Width / sourceImageSize.Width * renderedImageSize.Width * Math.Max(0, imageOverlayItemModel.RenderParameters.ScaleX);
                    var height = imageOverlayItemModel.OverlayImage.Height / sourceImageSize.Height * renderedImageSize.Height * Math.Max(0, imageOverlayItemModel.RenderParameters.ScaleY);
                    size = new Size(width, height);
                    break;
            }
            return size;
        }
    }
}
