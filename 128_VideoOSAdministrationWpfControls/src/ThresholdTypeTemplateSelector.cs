using System.Windows;
using System.Windows.Controls;

namespace VideoOS.Administration.WpfControls
{
    /// <summary>
    /// Decide the threshold type based on the template
    /// </summary>
    public class ThresholdTypeTemplateSelector : DataTemplateSelector
    {
        public DataTemplate MultiThresholdTabTemplate { get; set; }

        /// <summary>
        /// Pick the Template based on the item type
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var element = container as FrameworkElement;
            // Other items get null, which leaves WPF's default template choice.
            if (element != null && item != null && item is IScaleThresholdViewModel)
            {
                // FindResource throws if no resource by this key is reachable from the element.
                return element.FindResource("ScaleThresholdTemplate") as DataTemplate;
            }
            return null;
        }
    }
}
