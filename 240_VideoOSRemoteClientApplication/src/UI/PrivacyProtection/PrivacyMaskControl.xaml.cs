using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace VideoOS.RemoteClient.Application.UI.PrivacyProtection
{
    /// <summary>
    /// Interaction logic for PrivacyMaskControl.xaml
    /// </summary>
    public partial class PrivacyMaskControl : UserControl
    {
        private bool _loaded;
        private bool _clickOutsideDetectionEnabled;

        public PrivacyMaskControl()
        {
            InitializeComponent();
            RootGrid.Loaded += RootGrid_Loaded;
        }

        private void RootGrid_Loaded(object sender, RoutedEventArgs e)
        {
            // Check only once, as the control is loaded every time the tab is selected:
            if (DataContext is PrivacyMaskControlViewModel vm)
            {
                // The view model is read on every load, so a later change to OnClickOutsideAction
                // takes effect the next time the tab is shown.
                _clickOutsideDetectionEnabled = vm.OnClickOutsideAction != null;
            }
            if (_clickOutsideDetectionEnabled)
            {
                // Make sure clicks outside this control are detected, even if they are not on top of another element
                if (!_loaded)
                {
                    RootGrid.AddHandler(Mouse.PreviewMouseDownOutsideCapturedElementEvent, new MouseButtonEventHandler(RootGrid_OnClickOutside), true);
                    RootGrid.LostMouseCapture += RootGrid_LostMouseCapture;
                }

                // SubTree capture keeps mouse events for the canvas while also reporting clicks
                // outside the grid.
                Mouse.Capture(RootGrid, CaptureMode.SubTree);
            }
            _loaded = true;
        }

        private void RootGrid_OnClickOutside(object sender, MouseButtonEventArgs e)
        {
            // Stop capturing the mouse:
            RootGrid.ReleaseMouseCapture();

            if (DataContext is PrivacyMaskControlViewModel vm)
            {
                vm.OnClickOutsideAction?.Invoke();
            }
        }

        private void RootGrid_LostMouseCapture(object sender, MouseEventArgs e)
        {
            // When capture is lost, no outside click reaches this control until EditCompleted or
            // the next load captures again.
            RootGrid.ReleaseMouseCapture();
        }

        private void PrivacyMaskSettingBehavior_OnEditCompleted(object sender, EventArgs e)
        {
            // The canvas takes capture while dragging, so the grid's capture is restored only
            // after the drag ends.
            if (_clickOutsideDetectionEnabled)
            {
                Mouse.Capture(RootGrid, CaptureMode.SubTree);
            }
        }
    }
}
