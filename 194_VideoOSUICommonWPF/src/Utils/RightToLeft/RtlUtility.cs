using System.Globalization;
using System.Windows;

namespace VideoOS.UI.Common.WPF.Utils.RightToLeft
{
    /// <summary>
    /// The flow direction of the user interface's language.
    /// </summary>
    public static class RtlUtility
    {
        /// <summary>
        /// Right to left when the current UI culture writes right to left, else left to right.
        /// </summary>
        public static FlowDirection SelectedFlowDirection =>
            CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
    }
}
