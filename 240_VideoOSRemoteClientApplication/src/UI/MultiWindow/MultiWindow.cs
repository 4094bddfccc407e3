using System.Windows;

namespace VideoOS.RemoteClient.Application.UI.MultiWindow
{
    /// <summary>
    /// Marks the client window (the main window or a detached view window) that is selected, so that
    /// its styles can show it; the multi-window controller sets it when the selection moves.
    /// </summary>
    public static class MultiWindow
    {
        public static readonly DependencyProperty IsWindowSelectedProperty = DependencyProperty.RegisterAttached(
            "IsWindowSelected", typeof(bool), typeof(MultiWindow), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.Inherits));

        public static bool GetIsWindowSelected(DependencyObject element)
        {
            return (bool)element.GetValue(IsWindowSelectedProperty);
        }

        public static void SetIsWindowSelected(DependencyObject element, bool value)
        {
            element.SetValue(IsWindowSelectedProperty, value);
        }
    }
}
