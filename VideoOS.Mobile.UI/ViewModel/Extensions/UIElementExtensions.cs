using System.Windows;

namespace VideoOS.Mobile.UI.ViewModel.Extensions
{
    public static class UIElementExtensions
    {
        /// <summary>
        /// Lays the element out and draws it again, so hosted content shows a changed state.
        /// </summary>
        public static void ForceRefresh(this UIElement element)
        {
            element.InvalidateMeasure();
            element.InvalidateVisual();
        }
    }
}
