/*
 * Pans and zooms the grid's content so the model's current zoom rectangle fills the window. The
 * rectangle is stored in normalized form. It is de-normalized against the image viewport and
 * turned into a scale and an offset, which are applied through a scale-then-translate
 * RenderTransform. The change is animated over 0.2 seconds when the model enables animation, and
 * set at once otherwise. The grid listens for zoom changes only while loaded: it subscribes in
 * Loaded and unsubscribes in Unloaded, and it also applies the current zoom on each load.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using VideoOS.UI.Common.WPF.VideoPlayer.Util;

namespace VideoOS.UI.Common.WPF.VideoPlayer.Control.UI.DigitalZoom
{
    class DigitalZoomGrid : Grid
    {
        /// <summary>
        /// The two transforms are created together on the first update and installed as
        /// RenderTransform. The storyboard and its four animations are built once, on the first
        /// animated update, and are reused after that.
        /// </summary>
        TranslateTransform _translateTransform;
        ScaleTransform _scaleTransform;
        Storyboard _storyBoard;
        DoubleAnimation _scaleXAnimation;
        DoubleAnimation _scaleYAnimation;
        DoubleAnimation _translateXAnimation;
        DoubleAnimation _translateYAnimation;

        public DigitalZoomGrid()
        {
            // Loaded and Unloaded each add or remove one handler, so a grid that is loaded and
            // unloaded repeatedly does not pile up subscriptions.
            Loaded += DigitalZoomGrid_Loaded;
            Unloaded += DigitalZoomGrid_Unloaded;
        }

        private void DigitalZoomGrid_Unloaded(object sender, RoutedEventArgs e)
        {
            Model.DigitalZoomModel.ActualZoomRectangleChanged -= DigitalZoomModel_ActualZoomRectangleChanged;
        }

        /// <summary>
        /// Every handler dereferences this without a null check, so DataContext must be a MainModel
        /// whenever the grid loads, unloads or sees a zoom change.
        /// </summary>
        Model.MainModel Model => DataContext as Model.MainModel;

        private void DigitalZoomGrid_Loaded(object sender, RoutedEventArgs e)
        {
            Model.DigitalZoomModel.ActualZoomRectangleChanged += DigitalZoomModel_ActualZoomRectangleChanged;
            UpdateDigitalZoom(false);
        }

        private void DigitalZoomModel_ActualZoomRectangleChanged(object sender, EventArgs e)
        {
            UpdateDigitalZoom(false);
        }

        /// <summary>
        /// Both callers pass false, so only the transform branch runs. With debug set, the method
        /// instead draws the requested rectangle in red and the actual one in green on an overlay
        /// Canvas.
        /// </summary>
        private void UpdateDigitalZoom(bool debug)
        {
            // Rect.Empty means no zoom is active. The non-debug path then resets the transform to
            // scale 1 with no offset.
            if (Model.DigitalZoomModel.ActualZoomRectangle != Rect.Empty)
            {
                if (debug)
                {
                    // Only the first Canvas is removed. The loop stops right after Remove because
                    // changing Children while enumerating it would throw.
                    foreach (UIElement item in Children)
                    {
                        if (item is Canvas)
                        {
                            Children.Remove(item);
                            break;
                        }
                    }
                    var handleRect = Model.DigitalZoomModel.ZoomRectangle.DeNormalizeValue(Model.VideoFeedModel.ImageInfo.ImageViewport.ToRect());
                    var actualRect = Model.DigitalZoomModel.ActualZoomRectangle.DeNormalizeValue(Model.VideoFeedModel.ImageInfo.ImageViewport.ToRect());
                    Rectangle rect = new Rectangle() { Fill = new SolidColorBrush(Colors.Red), Opacity = 0.5 };
                    Canvas.SetLeft(rect, handleRect.X);
                    Canvas.SetTop(rect, handleRect.Y);
                    rect.Width = handleRect.Width;
                    rect.Height = handleRect.Height;
                    Rectangle actual = new Rectangle() { Fill = new SolidColorBrush(Colors.Green), Opacity = 0.5 };
                    Canvas.SetLeft(actual, actualRect.X);
                    Canvas.SetTop(actual, actualRect.Y);
                    actual.Width = actualRect.Width;
                    actual.Height = actualRect.Height;
                    var canvas = new Canvas();
                    canvas.Children.Add(rect);
                    canvas.Children.Add(actual);
                    Children.Add(canvas);
                }
                else
                {
                    // Example: window 800x600 and a de-normalized rectangle at (100,50) sized
                    // 400x300 give scale 2 on both axes and an offset of (-200,-100). The
                    // rectangle's corner is scaled to (200,100), then translated to (0,0), so the
                    // rectangle fills the window.
                    Rect imageRect = Model.DigitalZoomModel.ActualZoomRectangle.DeNormalizeValue(Model.VideoFeedModel.ImageInfo.ImageViewport.ToRect());
                    double scaleX = Model.VideoFeedModel.ImageInfo.WindowSize.Width / imageRect.Width;
                    double scaleY = Model.VideoFeedModel.ImageInfo.WindowSize.Height / imageRect.Height;
                    UpdateDigitalZoom(scaleX, scaleY, -imageRect.X * scaleX, -imageRect.Y * scaleY);
                }

            }
            else if (debug)
            {
                foreach (UIElement item in Children)
                {
                    if (item is Canvas)
                    {
                        Children.Remove(item);
                        break;
                    }
                }
            }
            else
            {
                UpdateDigitalZoom(1, 1, 0, 0);
            }
        }

        private void UpdateDigitalZoom(double scaleX, double scaleY, double translateX, double translateY)
        {
            // The scale transform must be Children[0] and the translate transform Children[1]. The
            // storyboard's property paths index them by these positions, so reordering the group
            // would make the animations drive the wrong properties.
            if (_translateTransform == null)
            {
                _translateTransform = new TranslateTransform();
                _scaleTransform = new ScaleTransform();
                TransformGroup transformGroup = new TransformGroup();
                transformGroup.Children.Add(_scaleTransform);
                transformGroup.Children.Add(_translateTransform);
                RenderTransform = transformGroup;
            }
            if (Model.DigitalZoomModel.IsAnimationEnabled)
            {
                if (_storyBoard == null)
                {
                    _storyBoard = new Storyboard();
                    _scaleXAnimation = new DoubleAnimation() { Duration = TimeSpan.FromSeconds(0.2) };
                    _scaleYAnimation = new DoubleAnimation() { Duration = TimeSpan.FromSeconds(0.2) };
                    _translateXAnimation = new DoubleAnimation() { Duration = TimeSpan.FromSeconds(0.2) };
                    _translateYAnimation = new DoubleAnimation() { Duration = TimeSpan.FromSeconds(0.2) };
                    Storyboard.SetTarget(_scaleXAnimation, this);
                    Storyboard.SetTargetProperty(_scaleXAnimation, new PropertyPath("RenderTransform.Children[0].ScaleX"));
                    Storyboard.SetTarget(_scaleYAnimation, this);
                    Storyboard.SetTargetProperty(_scaleYAnimation, new PropertyPath("RenderTransform.Children[0].ScaleY"));
                    Storyboard.SetTarget(_translateXAnimation, this);
                    Storyboard.SetTargetProperty(_translateXAnimation, new PropertyPath("RenderTransform.Children[1].X"));
                    Storyboard.SetTarget(_translateYAnimation, this);
                    Storyboard.SetTargetProperty(_translateYAnimation, new PropertyPath("RenderTransform.Children[1].Y"));                    
                    _storyBoard.Children.Add(_scaleXAnimation);
                    _storyBoard.Children.Add(_scaleYAnimation);
                    _storyBoard.Children.Add(_translateXAnimation);
                    _storyBoard.Children.Add(_translateYAnimation);
                }
                // From reads the current effective values, which include a storyboard still
                // running. A zoom change made mid-animation therefore continues from where the
                // view is instead of jumping. Stop and then Begin restarts the storyboard with the
                // new endpoints.
                _scaleXAnimation.From = _scaleTransform.ScaleX;
                _scaleXAnimation.To = scaleX;
                _scaleYAnimation.From = _scaleTransform.ScaleY;
                _scaleYAnimation.To = scaleY;
                _translateXAnimation.From = _translateTransform.X;
                _translateXAnimation.To = translateX;
                _translateYAnimation.From = _translateTransform.Y;
                _translateYAnimation.To = translateY;
                _storyBoard.Stop();
                _storyBoard.Begin();
            }
            else
            {
                // This sets the local values directly. A Storyboard that ran earlier is stopped
                // first so its held end values do not override them.
                _storyBoard?.Stop();
                _scaleTransform.ScaleX = scaleX;
                _scaleTransform.ScaleY = scaleY;
                _translateTransform.X = translateX;
                _translateTransform.Y = translateY;
            }
        }
    }
}
