/*
 * Hosts the FrameworkElements of one overlay item model in an inner canvas. That canvas is sized
 * either to the whole window or to the image viewport, according to the placement. Child elements
 * with a local alignment are positioned by hand, because Canvas ignores alignment. The canvas is
 * shown always, or only while the mouse is over the player, as ShowAlways decides. Position
 * updates come from ImageInfo changes and from size changes of the inner canvas or its children.
 * Close unhooks everything and empties the canvas.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace VideoOS.UI.Common.WPF.VideoPlayer.Control.UI.FrameworkElementsOverlay
{
    public partial class FrameworkElementsOverlayItem : Canvas
    {
        /// <summary>
        /// The subscriptions made here are removed only by Close, so the owner must call Close
        /// before discarding the item. The inner canvas is sized before any child is added.
        /// Children are positioned later, when their own SizeChanged events fire.
        /// </summary>
        public FrameworkElementsOverlayItem(Model.FrameworkElementsOverlayItemModel frameworkElementsOverlayItemModel, ImageInfo imageInfo, Model.BehaviourModel behaviourModel)
        {
            InitializeComponent();

            _frameworkElementsOverlayItemModel = frameworkElementsOverlayItemModel;
            _imageInfo = imageInfo;
            _behaviourModel = behaviourModel;

            _frameworkElementsOverlayItemModel.OverlayFrameworkElementsChanged += FrameworkElementsOverlayItemModel_OverlayFrameworkElementsChanged;
            _frameworkElementsOverlayItemModel.RenderParametersChanged += FrameworkElementsOverlayItemModel_RenderParametersChanged;
            _behaviourModel.IsMouseOverChanged += BehaviourModel_IsMouseOverChanged;
            UpdateFrameworkElementsCanvas();
            UpdateFrameworkElements();
        }
        private Model.FrameworkElementsOverlayItemModel _frameworkElementsOverlayItemModel;
        private Model.BehaviourModel _behaviourModel;
        /// <summary>
        /// The viewport used by the last layout. The ImageInfo setter compares against it, so a new
        /// ImageInfo with the same viewport triggers no relayout.
        /// </summary>
        Int32Rect _lastImageViewport = Int32Rect.Empty;
        ImageInfo _imageInfo = ImageInfo.Empty;

        internal ImageInfo ImageInfo
        {
            get => _imageInfo;
            set
            {
                if (_imageInfo != value)
                {
                    _imageInfo = value;
                    if (_imageInfo.ImageViewport != _lastImageViewport)
                        UpdateFrameworkElementsCanvas();
                }
            }
        }

        /// <summary>
        /// Close nulls the item model first, so the call to UpdateFrameworkElements only unhooks
        /// and clears the children. This frees the elements, which belong to the model, to be
        /// placed in another parent later.
        /// </summary>
        public void Close()
        {
            _behaviourModel.IsMouseOverChanged -= BehaviourModel_IsMouseOverChanged;
            _behaviourModel = null;
            _frameworkElementsOverlayItemModel.OverlayFrameworkElementsChanged -= FrameworkElementsOverlayItemModel_OverlayFrameworkElementsChanged;
            _frameworkElementsOverlayItemModel.RenderParametersChanged -= FrameworkElementsOverlayItemModel_RenderParametersChanged;
            _frameworkElementsOverlayItemModel = null;
            UpdateFrameworkElements();

        }

        private void FrameworkElementsOverlayItemModel_OverlayFrameworkElementsChanged(object sender, EventArgs e)
        {
            UpdateFrameworkElements();
        }

        private void FrameworkElementsOverlayItemModel_RenderParametersChanged(object sender, EventArgs e)
        {
        }

        private void BehaviourModel_IsMouseOverChanged(object sender, EventArgs e)
        {
            // This toggles visibility only when ShowAlways is off. Hidden rather than Collapsed
            // keeps the canvas's layout size, so child positions stay valid.
            if (!_frameworkElementsOverlayItemModel.RenderParameters.ShowAlways)
            {
                _frameworkElementsCanvas.Visibility = _behaviourModel.IsMouseOver ? Visibility.Visible : Visibility.Hidden;
            }
        }

        private void UpdateFrameworkElements()
        {
            // Old children are unhooked before the canvas is cleared, so removed elements no
            // longer trigger repositioning here.
            foreach (FrameworkElement item in _frameworkElementsCanvas.Children)
            {
                item.SizeChanged -= OverlayFrameworkElement_SizeChanged;
            }
            _frameworkElementsCanvas.Children.Clear();
            if (_frameworkElementsOverlayItemModel != null)
            {
                foreach (FrameworkElement item in _frameworkElementsOverlayItemModel.OverlayFrameworkElements)
                {
                    item.SizeChanged += OverlayFrameworkElement_SizeChanged;
                    _frameworkElementsCanvas.Children.Add(item);
                }
            }
        }

        private void OverlayFrameworkElement_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateElementPosition(sender as FrameworkElement);
        }
        
        private void UpdateFrameworkElementsCanvas()
        {
            // Without a viewport or an original image size there is nothing to lay out.
            // _lastImageViewport is left unchanged, so a later ImageInfo with a real viewport
            // still triggers layout.
            if (ImageInfo == ImageInfo.Empty
                || ImageInfo.ImageViewport == Int32Rect.Empty
                || ImageInfo.OriginalImageSize == System.Drawing.Size.Empty)
                return;

            _lastImageViewport = ImageInfo.ImageViewport;
            // FollowWindow covers the whole window from (0,0). Any other placement covers only the
            // image viewport. Example: a viewport at (80,0) sized 640x480 gives a canvas at left
            // 80 that is 640 wide.
            if (_frameworkElementsOverlayItemModel.RenderParameters.Placement == OverlayPlacement.FollowWindow)
            {
                Canvas.SetLeft(_frameworkElementsCanvas, 0);
                Canvas.SetTop(_frameworkElementsCanvas, 0);
                _frameworkElementsCanvas.Width = ImageInfo.WindowSize.Width;
                _frameworkElementsCanvas.Height = ImageInfo.WindowSize.Height;
            }
            else
            {
                Canvas.SetLeft(_frameworkElementsCanvas, _lastImageViewport.X);
                Canvas.SetTop(_frameworkElementsCanvas, _lastImageViewport.Y);
                _frameworkElementsCanvas.Width = _lastImageViewport.Width;
                _frameworkElementsCanvas.Height = _lastImageViewport.Height;                
            }

            foreach (FrameworkElement item in _frameworkElementsCanvas.Children)
            {
                UpdateElementPosition(item);
            }

            _frameworkElementsCanvas.Visibility = _frameworkElementsOverlayItemModel.RenderParameters.ShowAlways ? 
                                                    Visibility.Visible : 
                                                    (_behaviourModel.IsMouseOver ? Visibility.Visible : Visibility.Hidden);
        }

        private void UpdateElementPosition(FrameworkElement overlayFrameworkElement)
        {
            // Only elements whose alignment was set locally are moved; others keep their own
            // Canvas.Left and Canvas.Top. The positions use ActualWidth and ActualHeight, which
            // reflect a new Width only after layout. The canvas SizeChanged handler therefore runs
            // this again.
            if (overlayFrameworkElement.ReadLocalValue(FrameworkElement.HorizontalAlignmentProperty) != DependencyProperty.UnsetValue)
            {
                double left = 0;
                switch (overlayFrameworkElement.HorizontalAlignment)
                {
                    case HorizontalAlignment.Left:
                        break;
                    case HorizontalAlignment.Center:
                        // Example: a canvas 640 wide and an element 100 wide give left 270.
                        left = (_frameworkElementsCanvas.ActualWidth - overlayFrameworkElement.ActualWidth) / 2;
                        break;
                    case HorizontalAlignment.Right:
                        // Both margins are subtracted from the element's left edge. Example:
                        // canvas 640, element 100, margin left 10 and right 5 give left 525.
                        left = _frameworkElementsCanvas.ActualWidth - overlayFrameworkElement.ActualWidth - overlayFrameworkElement.Margin.Right - overlayFrameworkElement.Margin.Left;
                        break;
                    case HorizontalAlignment.Stretch:
                        // Stretch sets the width to the canvas width minus both margins, floored
                        // at 0, and leaves left at 0.
                        overlayFrameworkElement.Width = Math.Max(0, _frameworkElementsCanvas.ActualWidth - overlayFrameworkElement.Margin.Right - overlayFrameworkElement.Margin.Left);
                        break;
                }
                Canvas.SetLeft(overlayFrameworkElement, left);
            }
            if (overlayFrameworkElement.ReadLocalValue(FrameworkElement.VerticalAlignmentProperty) != DependencyProperty.UnsetValue)
            {
                double top = 0;
                switch (overlayFrameworkElement.VerticalAlignment)
                {
                    case VerticalAlignment.Top:
                        break;
                    case VerticalAlignment.Center:
                        top = (_frameworkElementsCanvas.ActualHeight - overlayFrameworkElement.ActualHeight) / 2;
                        break;
                    case VerticalAlignment.Bottom:
                        top = _frameworkElementsCanvas.ActualHeight - overlayFrameworkElement.ActualHeight - overlayFrameworkElement.Margin.Bottom - overlayFrameworkElement.Margin.Top;
                        break;
                    case VerticalAlignment.Stretch:
                        overlayFrameworkElement.Height = Math.Max(0, _frameworkElementsCanvas.ActualHeight - overlayFrameworkElement.Margin.Bottom - overlayFrameworkElement.Margin.Top);
                        break;
                }
                Canvas.SetTop(overlayFrameworkElement, top);
            }

        }

        /// <summary>
        /// Runs once the inner canvas has its new actual size after layout, so centre, right,
        /// bottom and stretch placements use the final dimensions.
        /// </summary>
        private void _frameworkElementsCanvas_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            foreach (FrameworkElement item in _frameworkElementsCanvas.Children)
            {
                UpdateElementPosition(item);
            }
        }
    }
}
