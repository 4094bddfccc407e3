/*
 * Lists layer visibility entries under a header. ItemsSource and Header are dependency properties,
 * so both can be bound from XAML. When a Border loads with a LayerVisibilityAndMapTypeData as its
 * data context, a styled map-type combo box is created inside it and bound straight to that item.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using VideoOS.RemoteClient.Plugin.GisMap.View.LayersFlyout;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels;
using System.Windows.Data;

namespace VideoOS.RemoteClient.Plugin.GisMap.View.LayersFlyout
{
    /// <summary>
    /// Interaction logic for LayersVisibilityControl.xaml
    /// </summary>
    public partial class LayersVisibilityControl : UserControl
    {
        /// <summary>
        /// Bindable list of layer entries; the property defaults to null.
        /// </summary>
        public System.Collections.IEnumerable ItemsSource
        {
            get
            {
                return (System.Collections.IEnumerable)GetValue(ItemsSourceProperty);
            }
            set
            {
                SetValue(ItemsSourceProperty, value);
            }
        }

        public static readonly DependencyProperty ItemsSourceProperty =
           DependencyProperty.Register("ItemsSource", typeof(System.Collections.IEnumerable),
               typeof(LayersVisibilityControl), new PropertyMetadata(null));

        /// <summary>
        /// Bindable header text, also null by default.
        /// </summary>
        public string Header
        {
            get
            {
                return (string)GetValue(HeaderProperty);
            }
            set
            {
                SetValue(HeaderProperty, value);
            }
        }

        public static readonly DependencyProperty HeaderProperty =
          DependencyProperty.Register("Header", typeof(string),
              typeof(LayersVisibilityControl), new PropertyMetadata(null));
        public LayersVisibilityControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Loaded can fire again when the border re-enters the visual tree; the Child check keeps
        /// each border to a single combo box.
        /// </summary>
        private void Border_Loaded(object sender, RoutedEventArgs e)
        {
            var border = (Border)sender;
            if (border.Child != null)
            {
                return;
            }

            // Only map-type items get a combo box; borders of other entries stay empty and keep
            // their margin.
            if (border.DataContext is LayerVisibilityAndMapTypeData item)
            {
                // Each MapTypes entry shows its Value, and the chosen entry's Key becomes the
                // selected value.
                var comboBox = new ComboBox
                {
                    HorizontalAlignment = HorizontalAlignment.Stretch,
                    SelectedValuePath = "Key",
                    DisplayMemberPath = "Value"
                };

                // A resource reference rather than a direct lookup, so the combo box takes the
                // "ScComboBox" style when it resolves and follows later changes to that resource.
                comboBox.SetResourceReference(FrameworkElement.StyleProperty, "ScComboBox");

                SetMapTypeBindings(item, comboBox);

                border.Margin = new Thickness(16, 5, 0, 0);
                border.Child = comboBox;
            }
        }

        /// <summary>
        /// Each binding names data as its Source instead of using DataContext, so the combo box
        /// stays tied to this item.
        /// </summary>
        private void SetMapTypeBindings(LayerVisibilityItemData data, ComboBox comboBox)
        {
            var enabledBind = new Binding()
            {
                Source = data,
                Path = new PropertyPath("Visible")
            };
            // The combo box is enabled only while the layer's Visible is true.
            BindingOperations.SetBinding(comboBox, ComboBox.IsEnabledProperty, enabledBind);

            var bind = new Binding()
            {
                Source = data,
                Path = new PropertyPath("SelectedMapType"),
                Mode = BindingMode.TwoWay
            };
            // Two-way, so picking an entry writes its Key back to SelectedMapType, and outside
            // changes to SelectedMapType move the selection.
            BindingOperations.SetBinding(comboBox, ComboBox.SelectedValueProperty, bind);

            var itemsSourceBind = new Binding()
            {
                Source = data,
                Path = new PropertyPath("MapTypes")
            };
            // The list of choices follows the item's MapTypes.
            BindingOperations.SetBinding(comboBox, ComboBox.ItemsSourceProperty, itemsSourceBind);
        }
    }
}
