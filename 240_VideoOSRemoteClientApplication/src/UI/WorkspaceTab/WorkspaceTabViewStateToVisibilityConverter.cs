/*
 * Turns a WorkspaceTabViewState into a Visibility for one-way bindings. MainWindow maps to
 * MainWindowState (Visible by default) and every other state maps to FloatingWindowState
 * (Collapsed by default); both can be set in XAML to invert or change the mapping.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace VideoOS.RemoteClient.Application.UI.WorkspaceTab
{
    public class WorkspaceTabViewStateToVisibilityConverter : IValueConverter
    {
        public WorkspaceTabViewStateToVisibilityConverter()
        {
            MainWindowState = Visibility.Visible;
            FloatingWindowState = Visibility.Collapsed;
        }

        public Visibility MainWindowState { get; set; }
        public Visibility FloatingWindowState { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is WorkspaceTabViewState))
            {
                // UnsetValue makes the binding fall back to its FallbackValue or the property
                // default.
                return DependencyProperty.UnsetValue;
            }

            WorkspaceTabViewState state = (WorkspaceTabViewState)value;
            return state == WorkspaceTabViewState.MainWindow ? MainWindowState : FloatingWindowState;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Conversion back is not supported.
            return DependencyProperty.UnsetValue;
        }
    }
}
