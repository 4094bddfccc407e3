using System;
using System.Windows;
using VideoOS.UI.Common.WPF.VideoPlayer.Util;

namespace VideoOS.UI.Common.WPF.VideoPlayer.Model
{
    /// <summary>
    /// The digital zoom: the rectangle asked for (relative to the image, Rect.Empty for no zoom)
    /// and the one actually shown, which is widened to the window's aspect ratio around the same
    /// center so that the zoomed image fills the window undistorted.
    /// </summary>
    public class DigitalZoomModel
    {
        /// <summary>A move step pans by this part of the zoomed area.</summary>
        internal const double PanStep = 0.25;

        /// <summary>A zoom step in keeps this part of the zoomed area's size.</summary>
        internal const double ZoomStep = 0.8;

        private static readonly Rect WholeImage = new Rect(0, 0, 1, 1);

        private readonly VideoFeedModel _videoFeedModel;
        private Rect _zoomRectangle = Rect.Empty;
        private Rect _actualZoomRectangle = Rect.Empty;

        public event EventHandler ZoomRectangleChanged = delegate { };
        public event EventHandler ActualZoomRectangleChanged = delegate { };

        public DigitalZoomModel(VideoFeedModel videoFeedModel)
        {
            _videoFeedModel = videoFeedModel;
            _videoFeedModel.ImageInfoChanged += VideoFeedModel_ImageInfoChanged;
        }

        public bool IsAnimationEnabled { get; set; } = true;

        public Rect ZoomRectangle
        {
            get => _zoomRectangle;
            set
            {
                if (_zoomRectangle != value)
                {
                    _zoomRectangle = value;
                    ZoomRectangleChanged(this, EventArgs.Empty);
                    UpdateActualZoomRectangle();
                }
            }
        }

        public Rect ActualZoomRectangle
        {
            get => _actualZoomRectangle;
            private set
            {
                if (_actualZoomRectangle != value)
                {
                    _actualZoomRectangle = value;
                    ActualZoomRectangleChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Pans the zoomed area by a step (kept inside the image), zooms in or out around its center,
        /// or (Home) ends the zoom. Zooming out to the whole image ends the zoom too.
        /// </summary>
        public void DigitalZoomMove(PtzMoveAction moveAction)
        {
            Rect area = ZoomRectangle == Rect.Empty ? WholeImage : ZoomRectangle;
            double dx = 0;
            double dy = 0;
            switch (moveAction)
            {
                case PtzMoveAction.Home:
                    ZoomRectangle = Rect.Empty;
                    return;
                case PtzMoveAction.In:
                case PtzMoveAction.Out:
                    double scale = moveAction == PtzMoveAction.In ? ZoomStep : 1 / ZoomStep;
                    double width = Math.Min(1, area.Width * scale);
                    double height = Math.Min(1, area.Height * scale);
                    area = new Rect(area.X + (area.Width - width) / 2, area.Y + (area.Height - height) / 2, width, height);
                    break;
                default:
                    if (moveAction == PtzMoveAction.UpLeft || moveAction == PtzMoveAction.Left || moveAction == PtzMoveAction.DownLeft) dx = -area.Width * PanStep;
                    if (moveAction == PtzMoveAction.UpRight || moveAction == PtzMoveAction.Right || moveAction == PtzMoveAction.DownRight) dx = area.Width * PanStep;
                    if (moveAction == PtzMoveAction.UpLeft || moveAction == PtzMoveAction.Up || moveAction == PtzMoveAction.UpRight) dy = -area.Height * PanStep;
                    if (moveAction == PtzMoveAction.DownLeft || moveAction == PtzMoveAction.Down || moveAction == PtzMoveAction.DownRight) dy = area.Height * PanStep;
                    break;
            }
            area = new Rect((area.X + dx).AdjustToBounds(0, 1 - area.Width), (area.Y + dy).AdjustToBounds(0, 1 - area.Height), area.Width, area.Height);
            ZoomRectangle = area == WholeImage ? Rect.Empty : area;
        }

        /// <summary>
        /// Centers the zoomed area on point (relative to the image), kept inside the image.
        /// </summary>
        public void CenterOn(Point point)
        {
            if (ZoomRectangle != Rect.Empty)
            {
                Rect area = ZoomRectangle;
                ZoomRectangle = new Rect((point.X - area.Width / 2).AdjustToBounds(0, 1 - area.Width), (point.Y - area.Height / 2).AdjustToBounds(0, 1 - area.Height), area.Width, area.Height);
            }
        }

        internal void Close()
        {
            _videoFeedModel.ImageInfoChanged -= VideoFeedModel_ImageInfoChanged;
        }

        private void VideoFeedModel_ImageInfoChanged(object sender, EventArgs e)
        {
            UpdateActualZoomRectangle();
        }

        private void UpdateActualZoomRectangle()
        {
            ImageInfo imageInfo = _videoFeedModel.ImageInfo;
            ActualZoomRectangle = CalculateActualZoomRectangle(ZoomRectangle, imageInfo.ImageViewport, imageInfo.WindowSize);
        }

        /// <summary>
        /// The zoom rectangle widened (or heightened) to the window's aspect ratio around its center.
        /// Without a known viewport and window the rectangle is taken as it is.
        /// </summary>
        internal static Rect CalculateActualZoomRectangle(Rect zoomRectangle, Int32Rect imageViewport, System.Drawing.Size windowSize)
        {
            if (zoomRectangle == Rect.Empty || zoomRectangle.Width <= 0 || zoomRectangle.Height <= 0 ||
                imageViewport.Width <= 0 || imageViewport.Height <= 0 || windowSize.Width <= 0 || windowSize.Height <= 0)
            {
                return zoomRectangle;
            }
            double zoomWidth = zoomRectangle.Width * imageViewport.Width;
            double zoomHeight = zoomRectangle.Height * imageViewport.Height;
            double windowAspectRatio = (double)windowSize.Width / windowSize.Height;
            if (zoomWidth / zoomHeight < windowAspectRatio)
            {
                zoomWidth = zoomHeight * windowAspectRatio;
            }
            else
            {
                zoomHeight = zoomWidth / windowAspectRatio;
            }
            double width = zoomWidth / imageViewport.Width;
            double height = zoomHeight / imageViewport.Height;
            return new Rect(zoomRectangle.X + (zoomRectangle.Width - width) / 2, zoomRectangle.Y + (zoomRectangle.Height - height) / 2, width, height);
        }
    }
}
