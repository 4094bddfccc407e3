using System.Windows;
using System.Windows.Controls;

namespace VideoOS.RemoteClient.Plugin.CameraNavigation.MapSelection
{
    /// <summary>
    /// In IE navigation view mode, the ScrollViewer associated handles the
    /// wheel event. This class just workarounds that.
    /// </summary>
    internal class ForceEnabledScrollViewer : ScrollViewer
    {
        /// <summary>
        /// Runs once per type, before any instance exists, so the override applies to every
        /// ForceEnabledScrollViewer.
        /// </summary>
        static ForceEnabledScrollViewer()
        {
            // Override the default IsEnabled metadata so the property change handler
            // triggers every time it is set, whether it is changed or not.
            IsEnabledProperty.OverrideMetadata(typeof(ForceEnabledScrollViewer), new UIPropertyMetadata(true, IsEnabledPropertyChanged, CoerceIsEnabled));
        }

        private static void IsEnabledPropertyChanged(DependencyObject source, DependencyPropertyChangedEventArgs args)
        {
            // Do nothing, this is just so we trigger the Property Changed callback every time that the IsEnabled
            // value is set, even if it's set to the same value. This property changed can be triggered by the
            // Coerce method.
        }

        /// <summary>
        /// Returns the value unchanged, so coercion never alters IsEnabled; it only hooks into each
        /// set.
        /// </summary>
        private static object CoerceIsEnabled(DependencyObject source, object value)
        {
            // The coerce method gets called every time the IsEnabled property is set.
            // This has to return the desired value of IsEnabled.
            return value;
        }
    }
}
