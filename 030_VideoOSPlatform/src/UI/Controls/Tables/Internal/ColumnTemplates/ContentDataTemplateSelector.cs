/*
 * Chooses a template by treating the item itself as the template: a DataTemplate item is returned
 * as it is, and any other item gives null.
 */
using System.Windows;
using System.Windows.Controls;

namespace VideoOS.Platform.UI.Controls.Tables.Internal.ColumnTemplates
{
    internal class ContentDataTemplateSelector : DataTemplateSelector
    {
        #region  Methods

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            return item as DataTemplate;
        }

        #endregion
    }
}
