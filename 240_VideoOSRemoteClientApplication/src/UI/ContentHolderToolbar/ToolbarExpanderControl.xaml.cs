/*
 * User control that reports a mouse click through ExpandRequested. It registers itself with the
 * theme controller before loading its XAML.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace VideoOS.RemoteClient.Application.UI.ContentHolderToolbar
{
    public partial class ToolbarExpanderControl : UserControl
    {
        public ToolbarExpanderControl()
        {
            Application.ControllerManager.ThemeController.AddWpfControl(this, false);
            InitializeComponent();
        }

        public event EventHandler ExpandRequested;

        void OnMouseClicked(object sender, RoutedEventArgs e)
        {
            // Sends null event arguments, so handlers cannot rely on them.
            ExpandRequested(this, null);
        }
    }
}
