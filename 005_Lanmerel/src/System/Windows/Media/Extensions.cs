/*
 * Walks up the WPF visual tree from an element to its nearest ancestor of the requested type.
 */
using System.Windows;

namespace System.Windows.Media
{
    public static class Extensions
    {
        public static T FindVisualParent<T>(DependencyObject child) where T : DependencyObject
        {
            var parent = VisualTreeHelper.GetParent(child);

            // Reaching the root without a match returns null.
            if (parent == null)
            {
                return null;
            }

            if (parent is T TParent)
            {
                return TParent;
            }
            else
            {
                return FindVisualParent<T>(parent);
            }
        }
    }
}
