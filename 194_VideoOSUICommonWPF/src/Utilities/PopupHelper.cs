using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;

namespace VideoOS.UI.Common.WPF.Utilities
{
    /// <summary>
    /// The application's popups: each open popup shows in a window of its own, whose root's parent is the popup.
    /// </summary>
    public static class PopupHelper
    {
        /// <summary>
        /// The popups that are open now.
        /// </summary>
        public static IEnumerable<Popup> GetOpenPopups()
        {
            return PresentationSource.CurrentSources.OfType<HwndSource>()
                .Select(source => source.RootVisual)
                .OfType<FrameworkElement>()
                .Select(root => root.Parent)
                .OfType<Popup>()
                .Where(popup => popup.IsOpen)
                .ToList();
        }
    }
}
