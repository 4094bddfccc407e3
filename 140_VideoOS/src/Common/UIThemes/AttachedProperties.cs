/*
 * Declares two WPF attached properties that styles and templates can set on any element and read
 * back. One is an integer named ArrowDirection with a default of 0, and the other is a header
 * Visibility with a default of Visible. Each static field is paired with the Get/Set accessors
 * that XAML uses for attached-property syntax.
 */
using System.Windows;

namespace VideoOS.Common.UIThemes
{
    public class AttachedProperties
    {
        public static readonly DependencyProperty ArrowDirectionProperty = DependencyProperty
            .RegisterAttached("ArrowDirection", typeof(int), typeof(AttachedProperties), new PropertyMetadata(0));

        public static int GetArrowDirection(DependencyObject depObj)
        {
            // The cast holds because the property was registered as int, so values that are not
            // set read back as the boxed default 0.
            return (int)depObj.GetValue(ArrowDirectionProperty);
        }

        public static void SetArrowDirection(DependencyObject depObj, int value)
        {
            depObj.SetValue(ArrowDirectionProperty, value);
        }




        public static readonly DependencyProperty ListViewHeadersVisibilityProperty = DependencyProperty
            .RegisterAttached("ListViewHeadersVisibility", typeof(Visibility), typeof(AttachedProperties), new PropertyMetadata(Visibility.Visible));

        public static Visibility GetListViewHeadersVisibility(DependencyObject depObj)
        {
            return (Visibility)depObj.GetValue(ListViewHeadersVisibilityProperty);
        }

        public static void SetListViewHeadersVisibility(DependencyObject depObj, Visibility value)
        {
            depObj.SetValue(ListViewHeadersVisibilityProperty, value);
        }

    }
}
