using System.Windows;
using System.Windows.Input;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// Attached state that templates read to show an element pressed. IsMouseLeftButtonDown, once
    /// set to true, goes back to false by itself when the left button is released over the element
    /// or the element loses the mouse capture.
    /// </summary>
    internal static class DependencyObjectAttachedProperties
    {
        public static readonly DependencyProperty IsMouseLeftButtonDownProperty = DependencyProperty.RegisterAttached(
            "IsMouseLeftButtonDown",
            typeof(bool),
            typeof(DependencyObjectAttachedProperties),
            new PropertyMetadata(false, IsMouseLeftButtonDownChanged));

        public static bool GetIsMouseLeftButtonDown(DependencyObject element)
        {
            return (bool)element.GetValue(IsMouseLeftButtonDownProperty);
        }

        public static void SetIsMouseLeftButtonDown(DependencyObject element, bool value)
        {
            element.SetValue(IsMouseLeftButtonDownProperty, value);
        }

        private static void IsMouseLeftButtonDownChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is UIElement element))
            {
                return;
            }

            element.PreviewMouseLeftButtonUp -= Element_Released;
            element.LostMouseCapture -= Element_Released;
            if ((bool)e.NewValue)
            {
                element.PreviewMouseLeftButtonUp += Element_Released;
                element.LostMouseCapture += Element_Released;
            }
        }

        private static void Element_Released(object sender, MouseEventArgs e)
        {
            ((UIElement)sender).SetCurrentValue(IsMouseLeftButtonDownProperty, false);
        }
    }
}
