/*
 * Hosts the slide editor dialog, taking its slides and read-only flag from the view model in its
 * DataContext when it loads.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace VideoOS.UI.Common.WPF.VideoText
{
    /// <summary>
    /// The dialog that edits the texts shown before and after an exported video (its DataContext a
    /// VideoTextWindowViewModel): the two slide lists with the selected slide's preview and editor.
    /// </summary>
    public partial class VideoTextWindow : Window
    {
        public VideoTextWindow()
        {
            InitializeComponent();
            // This runs on Loaded because the second constructor sets DataContext only after this
            // one returns.
            Loaded += (sender, e) =>
            {
                // DataContext must be a VideoTextWindowViewModel by the time the window loads, or
                // this cast fails.
                var viewModel = (VideoTextWindowViewModel)DataContext;
                _slides.Initialize(viewModel.PreSlides, viewModel.PostSlides);
                _slides.SlidesAreReadOnly = viewModel.IsReadOnly;
            };
        }

        public VideoTextWindow(IList<SlideViewModel> preSlides, IList<SlideViewModel> postSlides, bool readOnly)
            : this()
        {
            DataContext = new VideoTextWindowViewModel(preSlides, postSlides, readOnly);
        }

        public event EventHandler HelpButtonClickedEvent;

        public bool HelpButtonVisible
        {
            get { return _helpButton.Visibility == Visibility.Visible; }
            set { _helpButton.Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
        }

        public IList<SlideViewModel> PreSlides
        {
            // These are the same collections the slide list was given on load, so edits made in
            // the dialog show here.
            get { return ((VideoTextWindowViewModel)DataContext).PreSlides; }
        }

        public IList<SlideViewModel> PostSlides
        {
            get { return ((VideoTextWindowViewModel)DataContext).PostSlides; }
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a window shown with ShowDialog and makes ShowDialog
            // return true.
            DialogResult = true;
        }

        private void HelpButton_Click(object sender, RoutedEventArgs e)
        {
            HelpButtonClickedEvent?.Invoke(this, EventArgs.Empty);
        }
    }
}
