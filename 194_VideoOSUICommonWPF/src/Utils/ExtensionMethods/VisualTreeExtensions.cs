using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace VideoOS.UI.Common.WPF.Utils.ExtensionMethods
{
    /// <summary>
    /// Walks the visual tree: the nearest ancestor of a type, and all descendants of a type.
    /// </summary>
    public static class VisualTreeExtensions
    {
        /// <summary>
        /// The nearest visual ancestor of the type, or null when there is none.
        /// </summary>
        public static T GetVisualParent<T>(this DependencyObject child) where T : DependencyObject
        {
            var parent = child == null ? null : VisualTreeHelper.GetParent(child);
            while (parent != null && !(parent is T))
            {
                parent = VisualTreeHelper.GetParent(parent);
            }
            return (T)parent;
        }

        /// <summary>
        /// Every visual descendant of the type, depth first.
        /// </summary>
        public static IEnumerable<T> GetChildren<T>(this DependencyObject parent) where T : DependencyObject
        {
            var count = VisualTreeHelper.GetChildrenCount(parent);
            for (var i = 0; i < count; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                if (child is T match)
                {
                    yield return match;
                }
                foreach (var descendant in child.GetChildren<T>())
                {
                    yield return descendant;
                }
            }
        }
    }
}
