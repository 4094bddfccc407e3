/*
 * A user control for a layer's children that exposes ItemsSource as a dependency property, so a
 * parent can bind a child collection to it. It defaults to null.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace VideoOS.RemoteClient.Plugin.GisMap.View.LayersFlyout
{
    /// <summary>
    /// Interaction logic for LayersVisibilityChildrenControl.xaml
    /// </summary>
    public partial class LayersVisibilityChildrenControl : UserControl
    {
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

        /// <summary>
        /// Registered under this control as owner; the name "ItemsSource" must match the wrapper
        /// property for XAML bindings to find it.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty =
           DependencyProperty.Register("ItemsSource", typeof(System.Collections.IEnumerable),
               typeof(LayersVisibilityChildrenControl), new PropertyMetadata(null));

        public LayersVisibilityChildrenControl()
        {
            InitializeComponent();
        }
    }
}
