/*
 * Picks the cell template for a setting model by its type: a combo box for choosing from a list, a
 * text box for integers and strings, and a password box for secret strings.
 */
using System.Windows;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Application.UI.Settings
{
    public class SettingDataTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {

            // A null item, or a container that is not a FrameworkElement, falls through to null,
            // and WPF then uses its default template.
            if (container is FrameworkElement element && item != null)
            {
                // These three models each expose an Outcome list to choose from.
                if (item is SettingModelEnum || item is SettingModelTimeZone || item is SettingModelCustom)
                    return element.FindResource("comboBoxTemplate") as DataTemplate;

                // FindResource throws if the key is not found from the element, so these templates
                // must be reachable from it.
                if (item is SettingModelInteger || item is SettingModelString)
                    return element.FindResource("textboxTemplate") as DataTemplate;

                if (item is SettingModelSecretString)
                    return element.FindResource("passwordBoxTemplate") as DataTemplate;
            }
            // Any other model type gets no template here.
            return null;
        }
    }
}
