// Stand-in for WPF's PresentationFramework (System.Windows), which Mono lacks: the types that the desktop
// client's text view item (040) and keyboard shortcut plug-in (019) name in the base lists and fields of
// their views (the XAML connectors, the value converters, the flow document and the controls their XAML
// names), so that the plug-ins' classes load when the client's plug-in loading lists them; no view is
// shown here. The flow document keeps the alignment that the text view item gives a new document.
namespace System.Windows.Markup
{
    public interface IStyleConnector
    {
        void Connect(int connectionId, object target);
    }
}

namespace System.Windows.Data
{
    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture);

        object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture);
    }

    public interface IMultiValueConverter
    {
        object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture);

        object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture);
    }
}

namespace System.Windows.Documents
{
    public class FlowDocument
    {
        public TextAlignment TextAlignment { get; set; }
    }
}

namespace System.Windows.Controls
{
    public class ListView
    {
    }

    public class Viewbox
    {
    }

    public class RichTextBox
    {
    }

    public class Border
    {
    }

    public class Button
    {
    }
}

namespace System.Windows.Controls.Primitives
{
    public class ToggleButton
    {
    }

    public class Popup
    {
    }
}
