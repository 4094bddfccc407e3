/*
 * Shows a small copy of the player's video with a white rectangle marking the part of the image
 * the digital zoom currently shows. Init takes the shared model, adds a secondary view of the
 * video element when there is one, puts a canvas holding the frame on top, and subscribes to
 * image-info and zoom-rectangle changes. Close must be called to unsubscribe those handlers and
 * close the secondary view. Every change runs Update, which resizes the control to the image's
 * aspect ratio and moves and resizes the frame.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using VideoOS.UI.Common.WPF.VideoPlayer.Model;
using VideoOS.UI.Common.WPF.VideoPlayer.Util;

namespace VideoOS.UI.Common.WPF.VideoPlayer.Control.UI.DigitalZoom
{
    /// <summary>
    /// The whole image in small, over a secondary view of the player's video, with a frame around
    /// the digitally zoomed area. PreviewImageReady is raised once the video shows an image.
    /// </summary>
    internal class DigitalZoomPreviewImage : Grid
    {
        /// <summary>
        /// Only the width is fixed; the height is derived from it, 160 * 9 / 16 = 90 until the
        /// first image size is known.
        /// </summary>
        private const double PreviewWidth = 160;

        private MainModel _model;
        private SecondaryVideoPlayerView _secondaryVideoPlayerView;
        private readonly Canvas _frameCanvas = new Canvas();
        private readonly Rectangle _zoomFrame = new Rectangle { Stroke = Brushes.White, StrokeThickness = 1 };
        /// <summary>
        /// Set by the first Update that gets past its checks, so PreviewImageReady fires at most
        /// once per instance.
        /// </summary>
        private bool _ready;

        public event EventHandler PreviewImageReady = delegate { };

        public DigitalZoomPreviewImage()
        {
            Width = PreviewWidth;
            Height = PreviewWidth * 9 / 16;
            Background = Brushes.Black;
            _frameCanvas.Children.Add(_zoomFrame);
        }

        public void Init(MainModel model)
        {
            _model = model;
            // Null when the video feed has no video element; the preview then shows only the frame
            // over the black background.
            _secondaryVideoPlayerView = _model.VideoFeedModel.VideoElement?.CreateSecondaryVideoPlayerView();
            if (_secondaryVideoPlayerView != null)
            {
                Children.Add(_secondaryVideoPlayerView);
            }
            // Added after the video view so the frame draws on top of it.
            Children.Add(_frameCanvas);
            _model.VideoFeedModel.ImageInfoChanged += Model_Changed;
            _model.DigitalZoomModel.ActualZoomRectangleChanged += Model_Changed;
            // Runs once now so a preview opened on a feed that already shows an image is sized and
            // framed without waiting for a change event.
            Update();
        }

        public void Close()
        {
            _model.VideoFeedModel.ImageInfoChanged -= Model_Changed;
            _model.DigitalZoomModel.ActualZoomRectangleChanged -= Model_Changed;
            _secondaryVideoPlayerView?.Close();
        }

        private void Model_Changed(object sender, EventArgs e)
        {
            Update();
        }

        private void Update()
        {
            ImageInfo imageInfo = _model.VideoFeedModel.ImageInfo;
            // Nothing is drawn, and the ready event waits, until both an image size and a zoom
            // rectangle are known.
            if (imageInfo == ImageInfo.Empty || imageInfo.OriginalImageSize.IsEmpty || _model.DigitalZoomModel.ActualZoomRectangle == Rect.Empty)
            {
                return;
            }
            // Keeps the image's aspect ratio at the fixed width: a 1920x1080 image gives 160 *
            // 1080 / 1920 = 90, a 4:3 image gives 120.
            Height = Width * imageInfo.OriginalImageSize.Height / imageInfo.OriginalImageSize.Width;
            // The zoom rectangle is in image-relative units, so it is fitted to the unit rectangle
            // and then scaled onto the preview; (0.25, 0.25, 0.5, 0.5) on a 160x90 preview becomes
            // a frame at 40, 22.5 sized 80x45.
            Rect frame = _model.DigitalZoomModel.ActualZoomRectangle.AdjustToBounds(new Rect(0, 0, 1, 1)).DeNormalizeValue(new Rect(0, 0, Width, Height));
            Canvas.SetLeft(_zoomFrame, frame.X);
            Canvas.SetTop(_zoomFrame, frame.Y);
            _zoomFrame.Width = frame.Width;
            _zoomFrame.Height = frame.Height;
            // Raised only after the height and frame are set, so a listener sees a sized preview.
            if (!_ready)
            {
                _ready = true;
                PreviewImageReady(this, EventArgs.Empty);
            }
        }
    }
}
