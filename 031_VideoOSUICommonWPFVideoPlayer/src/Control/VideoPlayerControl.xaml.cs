using System;
using System.Windows;
using System.Windows.Controls;
using VideoOS.UI.Common.WPF.VideoPlayer.Model;

namespace VideoOS.UI.Common.WPF.VideoPlayer.Control
{
    /// <summary>
    /// This is the single interaction point for integration with the VideoPlayer.
    /// </summary>
    // ReSharper disable once PartialTypeWithSinglePart
    public partial class VideoPlayerControl : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VideoPlayerControl" /> class.
        /// </summary>
        public VideoPlayerControl()
        {
            InitializeComponent();
            // WPF has no IsMouseOverChanged event, so a property descriptor watches it; the
            // descriptor holds a strong reference to this control until Close removes the handler.
            System.ComponentModel.DependencyPropertyDescriptor.FromProperty(UIElement.IsMouseOverProperty, typeof(VideoPlayerControl)).AddValueChanged(this, IsMouseOverPropertyChangedHandler);
        }

        internal void Close()
        {
            // remove IsMouseOver property changer
            System.ComponentModel.DependencyPropertyDescriptor.FromProperty(UIElement.IsMouseOverProperty, typeof(VideoPlayerControl)).RemoveValueChanged(this, IsMouseOverPropertyChangedHandler);
        }

        /// <summary>
        /// The element drawn last, above the video and every overlay; null for none.
        /// </summary>
        internal FrameworkElement TopMostOverlay
        {
            get => _topMostOverlayHolder.Content as FrameworkElement;
            set => _topMostOverlayHolder.Content = value;
        }

        /// <summary>
        /// While true the video element is not drawn (the player shows black behind its overlays).
        /// </summary>
        internal bool IsVideoHidden
        {
            get => _videoElementHolder.Visibility != Visibility.Visible;
            set => _videoElementHolder.Visibility = value ? Visibility.Hidden : Visibility.Visible;
        }

        private MainModel Model
        {
            get
            {
                return DataContext as MainModel;
            }
        }

        // hooks up the XAML to the model
        private void VideoPlayerControl_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Unsubscribe from the old model first, otherwise a replaced model keeps raising
            // VideoElementChanged into this control and swaps its video.
            var oldModel = e.OldValue as MainModel;
            if (oldModel != null)
                oldModel.VideoFeedModel.VideoElementChanged -= Model_VideoElementChanged;
            // A null or non-MainModel DataContext leaves the overlay containers bound to the
            // previous model's collections.
            if (Model == null)
                return;

            _imageOverlayFollowDigitalZoomContainer.ImageOverlayItems = Model.ImageOverlayModel.ImageOverlaysFollowDigitalZoom;
            _imageOverlayFixedContainer.ImageOverlayItems = Model.ImageOverlayModel.ImageOverlaysFixed;

            _shapesOverlayFollowDigitalZoomContainer.ShapesOverlayItems = Model.ShapesOverlayModel.ShapesOverlaysFollowDigitalZoom;
            _shapesOverlayFixedContainer.ShapesOverlayItems = Model.ShapesOverlayModel.ShapesOverlaysFixed;

            _frameworkElementsOverlayFollowDigitalZoomContainer.FrameworkElementsOverlayItems = Model.FrameworkElementsOverlayModel.FrameworkElementsOverlaysFollowDigitalZoom;
            _frameworkElementsOverlayFixedContainer.FrameworkElementsOverlayItems = Model.FrameworkElementsOverlayModel.FrameworkElementsOverlaysFixed;

            Model.VideoFeedModel.VideoElementChanged += Model_VideoElementChanged;
            // Called once here because the event only reports later changes; the current element
            // must be shown now.
            UpdateVideoElementHolder();
        }

        private void IsMouseOverPropertyChangedHandler(object sender, EventArgs eventArgs)
        {
            // Ignored while no MainModel is set, so a hover before binding is never reported.
            if (Model != null)
                Model.BehaviourModel.IsMouseOver = IsMouseOver;
        }

        private void Model_VideoElementChanged(object sender, EventArgs e)
        {
            UpdateVideoElementHolder();
        }

        private void UpdateVideoElementHolder()
        {
            // Clear before adding, since a WPF element can have only one parent and this grid
            // holds at most one video control.
            _videoElementHolder.Children.Clear();
            if (Model.VideoFeedModel.VideoElement != null)
                _videoElementHolder.Children.Add(Model.VideoFeedModel.VideoElement.Control);
        }
    }
}
