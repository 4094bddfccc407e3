using System.Collections.Generic;

using JetBrains.Annotations;

namespace System.Windows
{
    /// <summary>
    /// Extension to retrieve parent(s) of a given element.
    /// </summary>
    [PublicAPI]
    public static class DependencyObjectExtension
    {
        /// <summary>
        /// Returns visual and logical ancestors of given object that fit the given criteria.
        /// </summary>
        [PublicAPI]
        public static IEnumerable<T> GetAncestors<T>(this DependencyObject self, Func<T, bool> predicate, bool includeSelf)
            where T : DependencyObject
        {
            // The starting object is only yielded when includeSelf is true, but it is always used
            // as the first step of the walk.
            bool first = true;
            var current = self;
            while (current != null)
            {
                if (!first || includeSelf)
                {
                    switch (current)
                    {
                        case T t:
                            // A null predicate accepts every ancestor of type T.
                            if (predicate == null || predicate(t))
                            {
                                yield return t;
                            }

                            break;
                    }
                }

                // Visuals climb the visual tree; only non-visual framework elements fall back to
                // the logical tree. The walk ends at the first object that is neither, or when a
                // parent is null.
                switch (current)
                {
                    case Media.Visual _:
                    case Media.Media3D.Visual3D _:
                        current = Media.VisualTreeHelper.GetParent(current);
                        break;
                    case FrameworkContentElement _:
                        current = LogicalTreeHelper.GetParent(current);
                        break;
                    default:
                        current = null;
                        break;
                }

                first = false;
            }
        }

        /// <summary>
        /// Returns visual and logical ancestors of given object.
        /// </summary>
        [PublicAPI]
        public static IEnumerable<T> GetAncestors<T>(this DependencyObject self) where T : DependencyObject
        {
            // This excludes the object itself and applies no filter.
            return GetAncestors<T>(self, null, false);
        }

        /// <summary>
        /// Returns visual and logical ancestors of given object that fit the given criteria.
        /// </summary>
        [PublicAPI]
        public static IEnumerable<DependencyObject> GetAncestors(this DependencyObject self, Func<DependencyObject, bool> predicate, bool includeSelf)
        {
            return GetAncestors<DependencyObject>(self, predicate, includeSelf);
        }

        /// <summary>
        /// Returns visual and logical ancestors of given object.
        /// </summary>
        [PublicAPI]
        public static IEnumerable<DependencyObject> GetAncestors(this DependencyObject self)
        {
            return GetAncestors<DependencyObject>(self, null, false);
        }

        /// <summary>
        /// Returns a list of descendants of given type.
        /// </summary>
        [PublicAPI]
        public static IEnumerable<T> GetDescendants<T>(this DependencyObject self) where T : DependencyObject
        {
            // This is a depth-first, pre-order walk of the visual tree only, so each match is
            // yielded before its own descendants. Logical-only children are not visited.
            for (var i = 0; i < Media.VisualTreeHelper.GetChildrenCount(self); i++)
            {
                var child = Media.VisualTreeHelper.GetChild(self, i);

                if (child is T t)
                {
                    yield return t;
                }

                // The recursion depth equals the visual tree depth, and every nested level
                // re-yields through each enclosing iterator.
                foreach (var descendant in GetDescendants<T>(child))
                {
                    yield return descendant;
                }
            }
        }
    }
}
