/*
 * Carries a hidden-by-parent flag down a WPF element tree: setting it on one element lets property
 * inheritance pass it to descendants, and each element whose value changes and implements
 * INestedViewHiddenTarget is handed the new value.
 */
using System.Windows;
namespace VideoOS.RemoteClient.Application.DRARIVEL
{
    internal static class NestedViewHiddenState
    {
        internal static readonly DependencyProperty HiddenByParentProperty =
            DependencyProperty.RegisterAttached(
                "HiddenByParent",
                typeof(bool),
                typeof(NestedViewHiddenState),
                new FrameworkPropertyMetadata(false,
                    FrameworkPropertyMetadataOptions.Inherits,
                    OnHiddenByParentChanged));

        internal static void SetHiddenByParent(DependencyObject element, bool value) =>
            element.SetValue(HiddenByParentProperty, value);

        private static void OnHiddenByParentChanged(DependencyObject element, DependencyPropertyChangedEventArgs args)
        {
            // Elements that do not implement the interface are skipped, but they still pass the
            // inherited value on to their children.
            if (element is INestedViewHiddenTarget target)
            {
                target.SetHiddenByParent((bool)args.NewValue);
            }
        }
    }
}
