using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using VideoOS.Platform.UI.Converters;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// This is used to introduce a separator line inside a context menu. Using this implies that the VideoOSActionGroup is followed inside the VideoOSActionBuilder by something, otherwise the group will not show up.
    /// </summary>
    public sealed class VideoOSActionSeparator : VideoOSActionBase
    {
        /// <summary>
        /// Locked on the instance, so concurrent calls on the same separator build their Separator
        /// items one at a time.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        internal override object AsContextMenuItem()
        {
            Separator item = new Separator();
            // Each call makes a new Separator whose visibility tracks this action's IsVisible one
            // way, so hiding the action hides the line.
            item.SetBinding(UIElement.VisibilityProperty, new Binding("IsVisible") { Mode = BindingMode.OneWay, Source = this, Converter = new BoolToVisibilityConverter() });
            return item;
        }
    }
}
