/*
 * Picks the row template for a layer entry. Geographic layers get the "RadioButtonTemplate"
 * resource and all others "CheckBoxTemplate", found from the container upward. Any other item or
 * container type yields null, which leaves the choice to WPF's default.
 */
using System.Windows.Controls;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels;

namespace VideoOS.RemoteClient.Plugin.GisMap.View.LayersFlyout
{
    public class ButtonTemplateSelector : System.Windows.Controls.DataTemplateSelector
    {
        public override System.Windows.DataTemplate SelectTemplate(object item, System.Windows.DependencyObject container)
        {
            if (container is System.Windows.FrameworkElement wnd && item is LayerVisibilityItemData itemData)
            {
                if (itemData.IsGeographic)
                {
                    return wnd.FindResource("RadioButtonTemplate") as System.Windows.DataTemplate;
                }
                else
                {
                    return wnd.FindResource("CheckBoxTemplate") as System.Windows.DataTemplate;
                }
            }

            return null;
        }
    }
}
