using System.Windows;
using System.Windows.Controls;

namespace VideoOS.Platform.UI.Extensions
{
    /// <summary>
    /// Access to the named parts of a control's template from outside the control.
    /// </summary>
    public static class ControlExtensions
    {
        /// <summary>
        /// Returns the element named <paramref name="childName"/> in the applied template of the
        /// control, or null when the template has no such element of type T.
        /// </summary>
        public static T GetTemplateChild<T>(this Control control, string childName)
            where T : class
        {
            return control?.Template?.FindName(childName, control) as T;
        }
    }
}
