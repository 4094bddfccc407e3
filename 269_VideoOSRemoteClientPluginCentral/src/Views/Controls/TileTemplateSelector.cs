using System.Windows;
using System.Windows.Controls;

using VideoOS.Platform.UI.Extensions;
using VideoOS.UI.Common.WPF.Utils.ExtensionMethods;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Views.Controls
{
    /// <summary>
    /// A template selector for search results depending on whether they are displayed in one column or multiple ones
    /// </summary>
    /// <seealso cref="DataTemplateSelector"/>
    internal class TileTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Without a FrameworkElement no resources can be looked up, so the base selection is
            // used.
            if (!(container is FrameworkElement element))
            {
                return base.SelectTemplate(item, container);
            }

            // When no ScrollViewer ancestor exists, the comparison is false and the single column
            // template is used.
            var parent = element.FindAncestor<ScrollViewer>();
            return element.FindResource(parent?.ActualWidth > SearchResultDetailsControl._tileWidth ? "MultiColumnTemplate" : "SingleColumnTemplate") as DataTemplate;
        }
    }
}
