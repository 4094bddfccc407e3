/*
 * Maps an interaction state to the cursor to show, for one-way use in XAML bindings. As a markup
 * extension that returns itself, it can be written inline without declaring a resource.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;
using VideoOS.RemoteClient.GisMapData.Common;

namespace VideoOS.RemoteClient.Plugin.GisMap.Utils
{
    public class CursorConverter : MarkupExtension, IValueConverter
    {
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return CursorHelper.GetDefaultCursor();
            }

            // Parses the value's text as an InteractionState member name or number; text that
            // matches neither makes Enum.Parse throw.
            var state =
                (InteractionState) Enum.Parse(typeof(InteractionState), value.ToString());

            return CursorHelper.GetInteractionCursor(state);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new InvalidOperationException();
        }
    }
}
