/*
 * Shows a D3DImage-backed video frame in a Canvas, cropped to a chosen region of the surface and
 * fitted into the window, with black bars over any unused margin. Setting SurfaceImageViewport,
 * KeepAspectRatio or WindowSize to a new value reruns PerformLayout. PerformLayout asks
 * CalculateImageViewport where the image goes, then positions the Image, sets its translate and
 * scale transforms and sizes the two black Rectangles. Setting D3DImage assigns the Image source,
 * moving to the control's dispatcher thread when needed. Layout does nothing until WindowSize is
 * non-empty.
 */
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Interop;
using System.Windows.Threading;

namespace VideoOS.UI.Common.WPF.VideoPlayer.Toolkit.VideoImage
{
    //
    // Summary:
    //     VideoImageCore is a Canvas that can display an image and black bars.
    //     Uses WPF D3DImage as the image source.
    internal class VideoImageCore : Canvas
    {
        private Image _image;

        /// <summary>
        /// Moves the top-left corner of the chosen surface region to the Image origin;
        /// PerformLayout sets it to the negated SurfaceImageViewport offset.
        /// </summary>
        private TranslateTransform _imageTranslateTransform;

        /// <summary>
        /// Scales surface-region pixels to window pixels; PerformLayout computes a separate factor
        /// for each axis.
        /// </summary>
        private ScaleTransform _imageScaleTransform;

        /// <summary>
        /// Covers the left margin when pillarboxing or the top margin when letterboxing; it is
        /// never positioned, so it stays at the canvas origin.
        /// </summary>
        private Rectangle _leftTopBlackBarRectangle;

        private Rectangle _rightBottomBlackBarRectangle;

        private D3DImage __d3DImage;

        /// <summary>
        /// Region of the surface to show, in surface pixels; starts as Int32Rect.Empty until a
        /// caller sets it.
        /// </summary>
        private System.Windows.Int32Rect __surfaceImageViewport = Int32Rect.Empty;

        private bool __keepAspectRatio = true;

        /// <summary>
        /// While this equals Size.Empty, PerformLayout returns without touching the transforms or
        /// bars.
        /// </summary>
        private System.Drawing.Size __windowSize = System.Drawing.Size.Empty;

        public VideoImageCore()
        {
            // The group applies its children in order, so the region offset is removed in surface
            // pixels before scaling.
            _imageTranslateTransform = new TranslateTransform(0.0, 0.0);
            _imageScaleTransform = new ScaleTransform(1.0, 1.0);
            TransformGroup renderTransform = new TransformGroup();
            renderTransform.Children.Add(_imageTranslateTransform);
            renderTransform.Children.Add(_imageScaleTransform);
            _image = new Image();
            // With no stretching, the Image keeps the surface's native size, so only the scale
            // transform sets its on-screen size.
            _image.Stretch = Stretch.None;
            _image.RenderTransform = renderTransform;
            _leftTopBlackBarRectangle = new Rectangle
            {
                Fill = Brushes.Black
            };
            _rightBottomBlackBarRectangle = new Rectangle
            {
                Fill = Brushes.Black
            };
            // The bars are added after the image, so they draw on top of it.
            base.Children.Add(_image);
            base.Children.Add(_leftTopBlackBarRectangle);
            base.Children.Add(_rightBottomBlackBarRectangle);
        }

        //
        // Summary:
        //     Sets the image drawn by the ImageVideo.
        public D3DImage D3DImage
        {
            get
            {
                return __d3DImage;
            }
            set
            {
                // Assigning the same instance again does not reset the Image source.
                if (__d3DImage != value)
                {
                    __d3DImage = value;
                    UpdateImageSource();
                }
            }
        }

        public void Close()
        {
        }

        //
        // Summary:
        //     Gets or sets the region of the surface image drawn by ImageVideo.
        public Int32Rect SurfaceImageViewport
        {
            get
            {
                return __surfaceImageViewport;
            }
            set
            {
                if (__surfaceImageViewport != value)
                {
                    __surfaceImageViewport = value;
                    PerformLayout();
                }
            }
        }

        //
        // Summary:
        //     Gets or sets a value indicating whether aspect ratio of image is kept.
        public bool KeepAspectRatio
        {
            get
            {
                return __keepAspectRatio;
            }
            set
            {
                if (__keepAspectRatio != value)
                {
                    __keepAspectRatio = value;
                    PerformLayout();
                }
            }
        }

        //
        // Summary:
        //     Gets or sets the size of the display window.
        public System.Drawing.Size WindowSize
        {
            get
            {
                return __windowSize;
            }
            set
            {
                if (__windowSize != value)
                {
                    __windowSize = value;
                    PerformLayout();
                }
            }
        }

        //
        // Summary:
        //     Updates the image source of the Image element.
        private void UpdateImageSource()
        {
            if (Dispatcher != Dispatcher.CurrentDispatcher)
            {
                // Queues this same method on the owning thread, where the else branch runs; the
                // call is asynchronous, so the source changes later.
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(UpdateImageSource));
            }
            else
            {
                _image.Source = (D3DImage)D3DImage;
            }
        }

        //
        // Summary:
        //     Updates the stretching, translation and black bars.
        private void PerformLayout()
        {
            // Without a window size there is nothing to fit into, so earlier positions and
            // transforms remain.
            if (WindowSize == System.Drawing.Size.Empty)
            {
                return;
            }
            // Example: a 1920x1080 window with a 1280x1024 region and aspect ratio kept gives a
            // viewport of 285,0,1350,1080, so both scale factors are 1350/1280 ≈ 1.055.
            Int32Rect imageViewport = CalculateImageViewport(WindowSize, new System.Drawing.Size(SurfaceImageViewport.Width, SurfaceImageViewport.Height), KeepAspectRatio);
            SetLeft(_image, imageViewport.X);
            SetTop(_image, imageViewport.Y);
            _imageTranslateTransform.X = -SurfaceImageViewport.X;
            _imageTranslateTransform.Y = -SurfaceImageViewport.Y;
            _imageScaleTransform.ScaleX = (double)imageViewport.Width / (double)SurfaceImageViewport.Width;
            _imageScaleTransform.ScaleY = (double)imageViewport.Height / (double)SurfaceImageViewport.Height;
            // A positive left offset means pillarboxing, with bars on the left and right;
            // otherwise the bars go at the top and bottom, and with a zero top offset they have
            // zero height.
            if (imageViewport.X > 0)
            {
                _leftTopBlackBarRectangle.Width = imageViewport.X;
                _leftTopBlackBarRectangle.Height = WindowSize.Height;
                _rightBottomBlackBarRectangle.Width = imageViewport.X;
                _rightBottomBlackBarRectangle.Height = imageViewport.Height;
                SetLeft(_rightBottomBlackBarRectangle, (double)(imageViewport.X + imageViewport.Width));
                SetTop(_rightBottomBlackBarRectangle, 0.0);
            }
            else
            {
                _leftTopBlackBarRectangle.Width = WindowSize.Width;
                _leftTopBlackBarRectangle.Height = imageViewport.Y;
                _rightBottomBlackBarRectangle.Width = WindowSize.Width;
                _rightBottomBlackBarRectangle.Height = imageViewport.Y;
                SetLeft(_rightBottomBlackBarRectangle, 0.0);
                SetTop(_rightBottomBlackBarRectangle, (double)(imageViewport.Y + imageViewport.Height));
            }
        }

        //
        // Summary:
        //     Calculates position and size of image to fit in the window.
        // Parameters:
        //   windowSize:
        //     Size of the window.
        //
        //   imageSize:
        //     Size of the image.
        //
        //   keepAspectRatio:
        //     Set true to keep aspect ratio. False fills the whole window with the image.
        //
        // Returns:
        //     Calculated image position and size. Y-coordinate in this value is measured from
        //     the top.
        public static Int32Rect CalculateImageViewport(System.Drawing.Size windowSize, System.Drawing.Size imageSize, bool keepAspectRatio)
        {
            int left;
            int top;
            int width;
            int height;
            // A zero-sized image or window yields an empty rectangle at the origin.
            if (imageSize == System.Drawing.Size.Empty || windowSize == System.Drawing.Size.Empty)
            {
                left = 0;
                top = left;
                width = 0;
                height = 0;
            }
            else if (!keepAspectRatio)
            {
                left = 0;
                top = left;
                width = windowSize.Width;
                height = windowSize.Height;
            }
            else if ((double)windowSize.Width / (double)windowSize.Height > (double)imageSize.Width / (double)imageSize.Height)
            {
                double num = (double)imageSize.Width / (double)imageSize.Height;
                // The cast truncates, so the width can be up to one pixel smaller than the exact
                // product.
                width = (int)((double)windowSize.Height * num);
                height = windowSize.Height;
                // Integer division puts an odd leftover pixel on the right side.
                left = (windowSize.Width - width) / 2;
                top = 0;
            }
            else
            {
                // Example: a 800x600 window with a 1920x1080 image gives width 800, height
                // (int)(800 × 0.5625) = 450 and top (600 − 450) / 2 = 75.
                width = windowSize.Width;
                double num2 = (double)imageSize.Height / (double)imageSize.Width;
                height = (int)((double)windowSize.Width * num2);
                left = 0;
                top = (windowSize.Height - height) / 2;
            }
            return new Int32Rect(left, top, width, height);
        }
    }
}
