/*
 * Shows two slide lists, pre-slides and post-slides, as one control with a single selection. The
 * constructor subscribes to each list's SlideSelected event. Initialize must then be called to
 * load both lists and start the selection in the pre-slide list. When either list reports a
 * non-null slide, the other list's selection is cleared, so at most one slide appears selected
 * across both lists. SelectedSlide always holds the slide from the most recent report.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace VideoOS.UI.Common.WPF.VideoText  {
    /// <summary>
    /// Interaction logic for SlideListControlContainer.xaml
    /// </summary>
    internal partial class SlideListControlContainer : UserControl {

        public static readonly DependencyProperty SelectedSlideProperty = DependencyProperty.Register("SelectedSlide", typeof(SlideViewModel), typeof(SlideListControlContainer));
        public SlideViewModel SelectedSlide {
            get {
                return (SlideViewModel)GetValue(SelectedSlideProperty);
            }
            set {
                SetValue( SelectedSlideProperty, value );
            }
        }
        public IList<SlideViewModel> PreSlides {
            get {
                return _preSlides.Slides;
            }
        }
        public IList<SlideViewModel> PostSlides {
            get {
                return _postSlides.Slides;
            }
        }
        /// <summary>
        /// The getter returns true if either list is read-only. The setter writes the same value to
        /// both lists, so after a set the two lists agree.
        /// </summary>
        public bool SlidesAreReadOnly {
            get {
                return _preSlides.SlidesAreReadOnly || _postSlides.SlidesAreReadOnly;
            }
            set {
                _preSlides.SlidesAreReadOnly = value;
                _postSlides.SlidesAreReadOnly = value;
            }
        }
        public SlideListControlContainer()
        {
            InitializeComponent();
            _preSlides.SlideSelected += new System.EventHandler<SlideSelectedEventArgs>( _preSlides_SlideSelected );
            _postSlides.SlideSelected += new System.EventHandler<SlideSelectedEventArgs>( _postSlides_SlideSelected );
        }

        public void Initialize( IList<SlideViewModel> preSlides, IList<SlideViewModel> postSlides ) {
            _preSlides.Initialize( SlideType.PreSlide, preSlides );
            _postSlides.Initialize( SlideType.PostSlide, postSlides );
            // The selection starts in the pre-slide list. The post-slide list stays unselected.
            _preSlides.SelectFirstItem();
        }

        private void _postSlides_SlideSelected( object sender, SlideSelectedEventArgs e ) {
            // Only a real selection clears the other list. A null report still passes through to
            // SelectedSlide but leaves the other list alone.
            if(e.Slide != null)
                _preSlides.ClearSelection();
            SelectedSlide = e.Slide;
        }

        private void _preSlides_SlideSelected( object sender, SlideSelectedEventArgs e ) {
            if(e.Slide != null)
                _postSlides.ClearSelection();
            SelectedSlide = e.Slide;
        }

    }
}
