/*
 * Walks the Parent chain upward, starting with the element itself, and returns the first Window
 * found. It returns null for a null element or when no Window is found.
 */
using System.Windows;

namespace VideoOS.RemoteClient.Application.UI.Common
{
    static internal class WindowHelper
    {
        internal static Window GetParentWindow(FrameworkElement element)
        {
            for (FrameworkElement current = element; current != null; current = current.Parent as FrameworkElement)
            {
                if (current is Window window)
                {
                    return window;
                }
            }

            return null;
        }
    }
}
