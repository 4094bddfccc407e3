using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace VideoOS.Platform.UI.Extensions
{
    /// <summary>
    /// Tree searches and resource lookups for any dependency object.
    /// </summary>
    public static class DependencyObjectExtensions
    {
        /// <summary>
        /// Returns the nearest ancestor of type T, or null. The search climbs the visual tree; with
        /// <paramref name="includeLogicalParents"/> set, an element without a visual parent (the root
        /// of a popup or a context menu, or an element not yet shown) goes on through its logical
        /// parent.
        /// </summary>
        public static T FindAncestor<T>(this DependencyObject element, bool includeLogicalParents = false)
            where T : DependencyObject
        {
            var current = GetParent(element, includeLogicalParents);
            while (current != null)
            {
                if (current is T found)
                {
                    return found;
                }

                current = GetParent(current, includeLogicalParents);
            }

            return null;
        }

        /// <summary>
        /// Returns the first descendant of type T in the visual tree, breadth first, or null.
        /// </summary>
        public static T FindDescendant<T>(this DependencyObject element)
            where T : DependencyObject
        {
            if (element == null)
            {
                return null;
            }

            var queue = new Queue<DependencyObject>();
            queue.Enqueue(element);
            while (queue.Count > 0)
            {
                var current = queue.Dequeue();
                if (!(current is Visual) && !(current is Visual3D))
                {
                    continue;
                }

                var count = VisualTreeHelper.GetChildrenCount(current);
                for (var i = 0; i < count; i++)
                {
                    var child = VisualTreeHelper.GetChild(current, i);
                    if (child is T found)
                    {
                        return found;
                    }

                    queue.Enqueue(child);
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the first descendant in the visual tree, breadth first, that is a T named
        /// <paramref name="name"/>, or null.
        /// </summary>
        public static T GetDescendant<T>(this DependencyObject element, string name)
            where T : FrameworkElement
        {
            if (element == null)
            {
                return null;
            }

            var queue = new Queue<DependencyObject>();
            queue.Enqueue(element);
            while (queue.Count > 0)
            {
                var current = queue.Dequeue();
                if (!(current is Visual) && !(current is Visual3D))
                {
                    continue;
                }

                var count = VisualTreeHelper.GetChildrenCount(current);
                for (var i = 0; i < count; i++)
                {
                    var child = VisualTreeHelper.GetChild(current, i);
                    if (child is T found && found.Name == name)
                    {
                        return found;
                    }

                    queue.Enqueue(child);
                }
            }

            return null;
        }

        /// <summary>
        /// True when nothing (local value, style, binding, inheritance...) sets the property, so it
        /// has its default value.
        /// </summary>
        public static bool IsDefaultValueApplied(this DependencyObject element, DependencyProperty property)
        {
            return DependencyPropertyHelper.GetValueSource(element, property).BaseValueSource == BaseValueSource.Default;
        }

        /// <summary>
        /// Looks the key up from this element outwards, through the theme manager, as
        /// FrameworkElement.FindResource does, also for objects that are no FrameworkElement.
        /// Throws <see cref="ResourceReferenceKeyNotFoundException"/> when the key is not found.
        /// </summary>
        public static object FindResource(this DependencyObject element, object resourceKey)
        {
            var resource = ThemeManager.Instance.FindResource(element, resourceKey);
            if (resource == null)
            {
                throw new ResourceReferenceKeyNotFoundException($"'{resourceKey}' resource not found", resourceKey);
            }

            return resource;
        }

        private static DependencyObject GetParent(DependencyObject element, bool includeLogicalParents)
        {
            if (element == null)
            {
                return null;
            }

            DependencyObject parent = null;
            if (element is Visual || element is Visual3D)
            {
                parent = VisualTreeHelper.GetParent(element);
            }

            if (parent == null && (includeLogicalParents || !(element is Visual || element is Visual3D)))
            {
                parent = LogicalTreeHelper.GetParent(element);
            }

            return parent;
        }
    }
}
