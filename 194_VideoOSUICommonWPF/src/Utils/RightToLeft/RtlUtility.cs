using System.Globalization;
using System.Windows;

namespace VideoOS.UI.Common.WPF.Utils.RightToLeft
{
    /// <summary>
    /// The flow direction of the user interface's language.
    /// </summary>
    public static class RtlUtility
    {
        private static FlowDirection? _selectedFlowDirection;

        /// <summary>
        /// Right to left when the current UI culture writes right to left, else left to right, until a
        /// host sets it (the SDK's UI sets it from the thread culture when it is initialized).
        /// </summary>
        public static FlowDirection SelectedFlowDirection
        {
            get => _selectedFlowDirection ?? (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? FlowDirection.RightToLeft : FlowDirection.LeftToRight);
            set => _selectedFlowDirection = value;
        }
    }
}
