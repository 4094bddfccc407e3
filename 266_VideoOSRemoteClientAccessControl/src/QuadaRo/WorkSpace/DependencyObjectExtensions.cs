/*
 * Extension that reports whether keyboard focus lies inside the first MainUserControl ancestor,
 * returning false when no such ancestor exists.
 */
using System.Linq;
using System.Windows;

namespace VideoOS.RemoteClient.AccessControl.QuadaRo.WorkSpace
{
    internal static class DependencyObjectExtensions
    {
        public static bool IsKeyboardFocusWithinAccessControlWorkroom(this DependencyObject dependencyObject)
        {
            return dependencyObject.GetAncestors<MainUserControl>().FirstOrDefault()?.IsKeyboardFocusWithin ?? false;
        }
    }
}
