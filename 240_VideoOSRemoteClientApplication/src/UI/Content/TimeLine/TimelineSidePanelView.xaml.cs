/*
 * Code-behind for the timeline side panel. It binds the given view model and registers the control
 * with the theme controller. It also opens and closes the evidence lock and export popups, moving
 * keyboard focus to each popup's main button when that popup opens.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace VideoOS.RemoteClient.Application.UI.Content.TimeLine
{
    /// <summary>
    /// Interaction logic for TimelineSidePanelView.xaml
    /// </summary>
    internal partial class TimelineSidePanelView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TimelineSidePanelView"/> class.
        /// </summary>
        /// <param name="viewModel">View model.</param>
        public TimelineSidePanelView(TimelineSidePanelViewModel viewModel)
        {
            // DataContext is set before InitializeComponent, so the bindings in the markup find
            // the view model as soon as they are created.
            this.DataContext = viewModel;
            Application.ControllerManager.ThemeController.AddWpfControl(this, false);
            this.InitializeComponent();
        }

        private void evidenceLockButton_Click(object sender, RoutedEventArgs e)
        {
            // In code, the popup is closed again either by the create button's handler or by the
            // key handler below.
            evidenceLockButtonPopup.IsOpen = true;
        }

        private void createEvidenceLockButton_Click(object sender, RoutedEventArgs e)
        {
            evidenceLockButtonPopup.IsOpen = false;
        }

        private void exportButton_Click(object sender, RoutedEventArgs e)
        {
            exportButtonPopup.IsOpen = true;
        }

        private void addToExportListButton_Click(object sender, RoutedEventArgs e)
        {
            // Adding to the export list only closes the popup here.
            exportButtonPopup.IsOpen = false;
        }

        private void exportButtonPopup_Opened(object sender, EventArgs e)
        {
            // Focus moves into the popup so keyboard users can act on its button straight away.
            Keyboard.Focus(this.OpenExportDialogButton);
        }

        private void exportButtonPopup_KeyDown(object sender, KeyEventArgs e)
        {
            // A held Alt, Ctrl or Shift, or any key from F2 to F12, closes the popup. F1 and plain
            // keys such as Tab, Enter or the arrows leave it open, so they can still move through
            // it.
            if (((Keyboard.Modifiers & ModifierKeys.Alt) != 0) || ((Keyboard.Modifiers & ModifierKeys.Control) != 0) ||
                ((Keyboard.Modifiers & ModifierKeys.Shift) != 0) || ((Key.F2 <= e.Key) && (e.Key <= Key.F12)))
            {
                exportButtonPopup.IsOpen = false;
            }
        }

        private void evidenceLockButtonPopup_Opened(object sender, EventArgs e)
        {
            Keyboard.Focus(this.CreateEvidenceLockButton);
        }

        private void evidenceLockButtonPopup_KeyDown(object sender, KeyEventArgs e)
        {
            if (((Keyboard.Modifiers & ModifierKeys.Alt) != 0) || ((Keyboard.Modifiers & ModifierKeys.Control) != 0) ||
                ((Keyboard.Modifiers & ModifierKeys.Shift) != 0) || ((Key.F2 <= e.Key) && (e.Key <= Key.F12)))
            {
                evidenceLockButtonPopup.IsOpen = false;
            }
        }
    }
}
