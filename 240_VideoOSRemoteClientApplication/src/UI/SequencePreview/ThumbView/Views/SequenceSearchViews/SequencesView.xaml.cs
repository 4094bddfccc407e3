/*
 * Code-behind that registers the view with the theme controller before loading its markup, and
 * fills the custom time picker from the view model's custom slicing interval whenever the picker's
 * visibility changes.
 */
using System.Windows;
using Application = VideoOS.RemoteClient.Application.Application;
using ViewModel = VideoOS.RemoteClient.Application.UI.SequencePreview.ThumbView.ViewModels.SequenceSearchViewModels.SequencesViewModel;

namespace VideoOS.RemoteClient.Application.UI.SequencePreview.ThumbView.Views.SequenceSearchViews
{
    /// <summary>
    /// Interaction logic for SequencesView.xaml
    /// </summary>
    public partial class SequencesView
    {
        public SequencesView()
        {
            Application.ControllerManager.ThemeController.AddWpfControl(this, false);
            InitializeComponent();
        }

        private void CustomTimerPickerIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // A null DataContext or one of another type leaves the picker unchanged.
            ViewModel vm = DataContext as ViewModel;
            if (vm != null)
            {
                foreach (var item in vm.SlicingIntervals)
                {
                    if (item.IsCustom)
                    {
                        CustomTimerPicker.Time = item.SlicingTimeSpan;
                        // Stops at the first custom interval, so any later custom entries are
                        // ignored.
                        return;
                    }
                }
            }

        }
    }
}
