/*
 * Chooses a row template per setting model: a combo box for enum and time zone settings, and a
 * text box for integer and string settings, found by key in the container's resource scope.
 */
using System.Windows;
using System.Windows.Controls;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Application.UI.Options
{
    public class SettingDataTemplateSelector : VideoOS.UI.Common.WPF.Utils.MvvmHelpers.DataTemplateSelector
    {
        /// <summary>
        /// Returns null for a null item, a container that is not a FrameworkElement, or any other
        /// model type; FindResource throws if the key cannot be found.
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var element = container as FrameworkElement;
            if (element != null && item != null)
            {
                if (item is SettingModelEnum || item is SettingModelTimeZone)
                {
                    return element.FindResource("comboBoxTemplate") as DataTemplate;
                }
                if (item is SettingModelInteger || item is SettingModelString)
                {
                    return element.FindResource("textboxTemplate") as DataTemplate;
                }
            }
            return null;
        }
    }
}
