/*
 * Shows a preview image in a corner of the canvas while a digital zoom is active, and removes it
 * when the zoom ends. The image is created hidden and given the model. It becomes visible only
 * when it raises PreviewImageReady, and is then anchored to the bottom-right by the behaviour
 * model's controls margin. Margin changes reposition it while it exists.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using VideoOS.UI.Common.WPF.VideoPlayer.Model;

namespace VideoOS.UI.Common.WPF.VideoPlayer.Control.UI.DigitalZoom
{
    public partial class DigitalZoomPreviewControl : Canvas
    {
        public DigitalZoomPreviewControl()
        {
            InitializeComponent();
        }

        MainModel Model => DataContext as MainModel;
        /// <summary>
        /// Non-null only while the zoom rectangle is non-empty. Each zoom session gets a new
        /// instance.
        /// </summary>
        DigitalZoomPreviewImage _digitalZoomPreviewImage;

        /// <summary>
        /// Moves the handlers from the previous model to the new one on every DataContext change;
        /// a context that is not a MainModel gets no handlers.
        /// </summary>
        private void DigitalZoomPreviewControl_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is MainModel oldModel)
            {
                oldModel.DigitalZoomModel.ActualZoomRectangleChanged -= DigitalZoomModel_ActualZoomRectangleChanged;
                oldModel.BehaviourModel.ControlsMarginChanged -= BehaviourModel_ControlsMarginChanged;
            }
            if (Model == null)
                return;
            Model.DigitalZoomModel.ActualZoomRectangleChanged += DigitalZoomModel_ActualZoomRectangleChanged;
            Model.BehaviourModel.ControlsMarginChanged += BehaviourModel_ControlsMarginChanged;
        }

        private void DigitalZoomModel_ActualZoomRectangleChanged(object sender, EventArgs e)
        {
            // An empty rectangle ends the zoom. The preview is unhooked, closed, removed from the
            // canvas and cleared, so the next zoom builds a new one.
            if (Model.DigitalZoomModel.ActualZoomRectangle == Rect.Empty)
            {
                if (_digitalZoomPreviewImage != null)
                {
                    _digitalZoomPreviewImage.PreviewImageReady -= _digitalZoomPreviewImage_PreviewImageReady;
                    _digitalZoomPreviewImage.Close();
                    Children.Remove(_digitalZoomPreviewImage);
                    _digitalZoomPreviewImage = null;
                }
                return;
            }
            // The preview is created only on the first non-empty change; later rectangle changes
            // are left to the preview itself, which received the model in Init. It stays Hidden
            // until its ready event fires.
            if (_digitalZoomPreviewImage == null)
            {
                _digitalZoomPreviewImage = new DigitalZoomPreviewImage();
                _digitalZoomPreviewImage.Visibility = Visibility.Hidden;
                _digitalZoomPreviewImage.PreviewImageReady += _digitalZoomPreviewImage_PreviewImageReady;
                _digitalZoomPreviewImage.Init(Model);
                Children.Add(_digitalZoomPreviewImage);
            }
        }

        private void BehaviourModel_ControlsMarginChanged(object sender, EventArgs e)
        {
            // With no preview, there is nothing to move. The ready handler applies the current
            // margin when the preview first appears.
            if (_digitalZoomPreviewImage != null)
            {
                SetRight(_digitalZoomPreviewImage, Model.BehaviourModel.ControlsMargin.Right);
                SetBottom(_digitalZoomPreviewImage, Model.BehaviourModel.ControlsMargin.Bottom);
            }
        }

        private void _digitalZoomPreviewImage_PreviewImageReady(object sender, System.EventArgs e)
        {
            _digitalZoomPreviewImage.Visibility = Visibility.Visible;
            // Bottom and Right anchor the preview by its distance from the canvas's bottom and
            // right edges, so it sits inside the controls margin.
            SetBottom(_digitalZoomPreviewImage, Model.BehaviourModel.ControlsMargin.Bottom);
            SetRight(_digitalZoomPreviewImage, Model.BehaviourModel.ControlsMargin.Right);
        }
    }
}
