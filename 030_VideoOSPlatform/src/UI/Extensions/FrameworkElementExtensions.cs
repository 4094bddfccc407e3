using System.Windows;

namespace VideoOS.Platform.UI.Extensions
{
    /// <summary>
    /// Layout questions about an element.
    /// </summary>
    public static class FrameworkElementExtensions
    {
        /// <summary>
        /// True when the whole laid-out area of the element lies inside the container's, that is,
        /// nothing of the element is clipped by the container's edges. False when the element is not
        /// inside the container.
        /// </summary>
        public static bool IsCompletelyVisibleWithin(this FrameworkElement element, FrameworkElement container)
        {
            if (element == null || container == null || !container.IsAncestorOf(element))
            {
                return false;
            }

            var bounds = element.TransformToAncestor(container).TransformBounds(new Rect(0, 0, element.ActualWidth, element.ActualHeight));
            return new Rect(0, 0, container.ActualWidth, container.ActualHeight).Contains(bounds);
        }
    }
}
