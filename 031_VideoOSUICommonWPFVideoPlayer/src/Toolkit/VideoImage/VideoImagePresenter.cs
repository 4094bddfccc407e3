/*
 * Shows a region of a Direct3D surface scaled into the control, with black bars filling any space
 * outside the video. The D3DImage setter makes that image the source of an inner Image.
 * SurfaceImageViewport selects the part of the surface to show. Each change to WindowSize,
 * SurfaceImageViewport or KeepAspectRatio calls PerformLayout. PerformLayout calls
 * CalculateImageViewport to find the target rectangle, then sets the image transforms and the two
 * bar rectangles from it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Shapes;
using Size = System.Drawing.Size;

namespace VideoOS.UI.Common.WPF.VideoPlayer.Toolkit.VideoImage
{
    public class VideoImagePresenter : Canvas
	{
        private Image _image;
        private Canvas _imageCanvas;
        private TranslateTransform _imageTranslateTransform;
        private ScaleTransform _imageScaleTransform;
        private Rectangle _leftTopBlackBarRectangle;
        private Rectangle _rightBottomBlackBarRectangle;

		public VideoImagePresenter()
		{
            // The group applies its children in order: the translate first moves the viewport's
            // top-left corner to the origin, then the scale stretches the viewport's size to the
            // target size.
            _imageTranslateTransform = new TranslateTransform(0.0, 0.0);
            _imageScaleTransform = new ScaleTransform(1.0, 1.0);
            var imageTransformGroup = new TransformGroup();
            imageTransformGroup.Children.Add(_imageTranslateTransform);
            imageTransformGroup.Children.Add(_imageScaleTransform);

            _image = new Image();
            // With Stretch.None the image keeps its source pixel size, so all sizing comes from
            // the scale transform.
            _image.Stretch = Stretch.None;
            _image.RenderTransform = imageTransformGroup;

            _leftTopBlackBarRectangle = new Rectangle { Fill = Brushes.Black };
            _rightBottomBlackBarRectangle = new Rectangle { Fill = Brushes.Black };

            // The image sits in its own canvas, so VideoEffect applies to the video only and not
            // to the bars.
            _imageCanvas = new Canvas();
			_imageCanvas.Children.Add(_image);

            Children.Add(_imageCanvas);
            
            // The bars are added after the image canvas, so they are drawn on top of it.
            Children.Add(_leftTopBlackBarRectangle);
            Children.Add(_rightBottomBlackBarRectangle);

            this.SizeChanged += VideoImagePresenter_SizeChanged;
		}

		/// <summary>
		/// Event that is raised when the size of the videoImagePresenter changes.
		/// </summary>
		public event EventHandler WindowSizeChanged = delegate { };

        /// <summary>
        /// This uses integer System.Drawing.Size. Size.Empty (0x0) means no usable size yet, and
        /// PerformLayout skips it.
        /// </summary>
        private Size __windowSize = Size.Empty;
        public Size WindowSize
        {
            get { return __windowSize; }
            private set
            {
                if (__windowSize != value)
                {
                    __windowSize = value;
                    
                    // Handlers run before PerformLayout, so they see the new size while the old
                    // layout is still in place.
                    WindowSizeChanged(this, EventArgs.Empty);
                        
                    PerformLayout();
                }
            }
        }
        
        private D3DImage __d3DImage = null;
        public D3DImage D3DImage
        {
            get { return __d3DImage; }
            set
            {
                if (__d3DImage != value)
                {
                    __d3DImage = value;

                    // Setting the source to null clears the displayed image.
                    _image.Source = D3DImage;
                }
            }
        }

		/// <summary>
		/// This is the surface region in pixels: X and Y become the negative translate offsets,
		/// while Width and Height give the source size for the aspect ratio and scale.
		/// </summary>
		private Int32Rect __surfaceImageViewport = Int32Rect.Empty;
		public Int32Rect SurfaceImageViewport
		{
		    get { return __surfaceImageViewport; } 
            set 
            {
                if (__surfaceImageViewport != value)
                {
                    __surfaceImageViewport = value;
                    PerformLayout();
                }
            }
        }

        private bool __keepAspectRatio = true;
        public bool KeepAspectRatio 
        {
            get { return __keepAspectRatio; }
			set
			{
                if (__keepAspectRatio != value)
                {
                    __keepAspectRatio = value;
                    PerformLayout();
                }
            }
        }

        private Effect __videoEffect = null;
        public Effect VideoEffect
        {
            get { return __videoEffect; }
            set
            {
                if (__videoEffect != value)
                {
                    __videoEffect = value;
                    // The effect is set on the inner canvas, not on the image, so it also covers
                    // any later children of that canvas.
                    _imageCanvas.Effect = __videoEffect;
                }
            }
        }

		public void Close()
		{
		}

        private void VideoImagePresenter_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Sizes of 1 or less count as 0. Fractional sizes round up, so 640.3 becomes 641.
            double width = e.NewSize.Width > 1 ? e.NewSize.Width : 0;
            double height = e.NewSize.Height > 1 ? e.NewSize.Height : 0;

            WindowSize = new Size((int)Math.Ceiling(width), (int)Math.Ceiling(height));
        }

        private void PerformLayout()
        {
            // If size of window is empty then layout is undefined so return
            if (WindowSize == Size.Empty)
                return;
            // Scale maps surface pixels to window pixels. For example, a 640-wide viewport drawn
            // 667 wide gives ScaleX of about 1.042.
            Int32Rect imageViewport = CalculateImageViewport(WindowSize, new Size(SurfaceImageViewport.Width, SurfaceImageViewport.Height), KeepAspectRatio);
            Canvas.SetLeft(_image, imageViewport.X);
            Canvas.SetTop(_image, imageViewport.Y);
            _imageTranslateTransform.X = -SurfaceImageViewport.X;
            _imageTranslateTransform.Y = -SurfaceImageViewport.Y;
            _imageScaleTransform.ScaleX = (double)imageViewport.Width / (double)SurfaceImageViewport.Width;
            _imageScaleTransform.ScaleY = (double)imageViewport.Height / (double)SurfaceImageViewport.Height;
            // X > 0 means bars at left and right. Otherwise the bars go at top and bottom, or are
            // zero-sized when the video fills the window. The left/top bar is never moved and
            // stays at the canvas origin.
            if (imageViewport.X > 0)
            {
                _leftTopBlackBarRectangle.Width = imageViewport.X;
                _leftTopBlackBarRectangle.Height = WindowSize.Height;
                // For a 1000x500 window and a rectangle of (166,0,667,500), the left bar is 166
                // wide and the right bar is 1000-833 = 167 wide.
                _rightBottomBlackBarRectangle.Width = (WindowSize.Width) - (imageViewport.X + imageViewport.Width);
                _rightBottomBlackBarRectangle.Height = imageViewport.Height;
                Canvas.SetLeft(_rightBottomBlackBarRectangle, (imageViewport.X + imageViewport.Width));
                Canvas.SetTop(_rightBottomBlackBarRectangle, 0.0);
            }
            else
            {
                // When the image fills the window, Y is 0 and both bar heights come out as 0.
                _leftTopBlackBarRectangle.Width = WindowSize.Width;
                _leftTopBlackBarRectangle.Height = imageViewport.Y;
                _rightBottomBlackBarRectangle.Width = WindowSize.Width;
                _rightBottomBlackBarRectangle.Height = (WindowSize.Height) - (imageViewport.Y + imageViewport.Height);
                Canvas.SetLeft(_rightBottomBlackBarRectangle, 0.0);
                Canvas.SetTop(_rightBottomBlackBarRectangle, (imageViewport.Y + imageViewport.Height));
            }
        }
        
        /// <summary>
        /// This is a pure static calculation that returns the centered target rectangle in window
        /// pixels for an image of imageSize.
        /// </summary>
        public static Int32Rect CalculateImageViewport(Size windowSize, Size imageSize, bool keepAspectRatio )
		{
		    Int32Rect imageViewport;
		    
            // An empty image size or a zero window side yields a zero rectangle instead of
            // dividing by zero.
            if ((imageSize == Size.Empty) ||
                (windowSize.Width == 0) ||
                (windowSize.Height == 0))
            {
                imageViewport = new Int32Rect(0, 0, 0, 0);
            }
            else
            {
                if (keepAspectRatio)
                {
                    // A window wider than the image's aspect ratio gets the full height and side
                    // bars. Equal ratios take the else branch and fill the window exactly.
                    if ((double)windowSize.Width / (double)windowSize.Height > (double)imageSize.Width / (double)imageSize.Height)
                    {
                        int imageWidth = (int)Math.Round(windowSize.Height * ((double)imageSize.Width / (double)imageSize.Height));
                        // For a 1000x500 window and a 640x480 image, imageWidth = round(500*1.333)
                        // = 667 and X = 333/2 = 166. Integer division gives the odd pixel to the
                        // right bar.
                        imageViewport = new Int32Rect((windowSize.Width - imageWidth) / 2, 0, imageWidth, windowSize.Height);
                    }
                    else
                    {
                        // For an 800x800 window and a 1920x1080 image, imageHeight =
                        // round(800*0.5625) = 450 and Y = 175.
                        int imageHeight = (int)Math.Round(windowSize.Width * ((double)imageSize.Height / (double)imageSize.Width));
                        imageViewport = new Int32Rect(0, (windowSize.Height - imageHeight) / 2, windowSize.Width, imageHeight);
                    }
                }
                else
                {
                    // Without aspect ratio the image stretches to the whole window.
                    imageViewport = new Int32Rect(0, 0, windowSize.Width, windowSize.Height);
                }
            }
            
            return imageViewport;
        }

    }
}
