/*
 * Wraps the timeline's setup button and turns its click into a plain event for the owner.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace VideoOS.UI.Common.WPF.Timeline.Control.ControlsArea.Controls
{
    /// <summary>
    /// The button that opens the timeline's setup.
    /// </summary>
    public partial class SetupControl : UserControl
    {
        public event EventHandler SetupButtonClicked;

        public SetupControl()
        {
            InitializeComponent();
        }

        private void _setupButton_Click(object sender, RoutedEventArgs e)
        {
            // The sender is this control, not the inner button, and no click data is passed on.
            SetupButtonClicked?.Invoke(this, EventArgs.Empty);
        }
    }
}
