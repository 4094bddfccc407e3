using System.Windows;
using System.Windows.Controls;

namespace VideoOS.Administration.WpfControls
{
    /// <summary>
    /// Decide the type of the threshold for resource usage
    /// </summary>
    public class ThresholdTemplateSelector : DataTemplateSelector
    {
        public DataTemplate MultiThresholdTabTemplate { get; set; }

        /// <summary>
        /// Pick the Template based on the item type
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var element = container as FrameworkElement;
            // Other items get null, which leaves WPF's default template choice.
            if (element != null && item != null && item is IMultipleThresholdViewModel)
            {
                // Searches the element's resource chain; FindResource throws if no resource by
                // this key exists.
                return element.FindResource("MultiThresholdDataTemplate") as DataTemplate;
            }
            return null;
        }
    }
}
