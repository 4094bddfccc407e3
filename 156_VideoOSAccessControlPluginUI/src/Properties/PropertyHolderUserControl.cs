/*
 * Lays out one property row as a two-column grid, with a wrapping name label in a fixed 150-unit
 * column and the assigned editor filling the rest. Setting PropertyUserControl swaps the editor in
 * the grid and refreshes the label's text and tooltip from the editor's property definition.
 */
using System.Windows;
using System.Windows.Controls;

namespace VideoOS.AccessControl.Plugin.UI.Properties
{
    /// <summary>
    /// One row of the property list: the property's display name (with its tooltip) beside its
    /// editor.
    /// </summary>
    public class PropertyHolderUserControl : UserControl
    {
        private readonly Grid _grid = new Grid();
        private readonly TextBlock _nameTextBlock = new TextBlock { VerticalAlignment = VerticalAlignment.Center, TextWrapping = TextWrapping.Wrap };
        private IPropertyUserControl _propertyUserControl;

        public PropertyHolderUserControl()
        {
            // Column 0 has the same fixed width in every row, so editors start at the same offset.
            _grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(150) });
            _grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            _grid.Children.Add(_nameTextBlock);
            Content = _grid;
        }

        public IPropertyUserControl PropertyUserControl
        {
            get { return _propertyUserControl; }
            set
            {
                // Only a UIElement value was ever added to the grid, so a null or non-visual old
                // value needs no removal.
                if (_propertyUserControl is UIElement oldElement)
                {
                    _grid.Children.Remove(oldElement);
                }
                _propertyUserControl = value;
                _nameTextBlock.Text = value?.AccessControlPropertyDefinition?.DisplayName;
                // An empty tooltip becomes null, so the label gets no tooltip rather than an empty
                // one.
                _nameTextBlock.ToolTip = string.IsNullOrEmpty(value?.AccessControlPropertyDefinition?.ToolTip) ? null : value.AccessControlPropertyDefinition.ToolTip;
                if (value is UIElement newElement)
                {
                    // The editor goes into the star column. The label stays in column 0 by
                    // default.
                    Grid.SetColumn(newElement, 1);
                    _grid.Children.Add(newElement);
                }
            }
        }
    }
}
