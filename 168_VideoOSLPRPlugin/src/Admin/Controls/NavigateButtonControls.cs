using System.Windows.Controls;

namespace VideoOS.LPR.Plugin.Admin.Controls
{
    /// <summary>
    /// The button that steps back to the previous snapshot.
    /// </summary>
    public class NavigateLeftButtonControl : Button
    {
        public NavigateLeftButtonControl()
        {
            Content = "\u25C0";
            MinWidth = 24;
        }
    }

    /// <summary>
    /// The button that steps on to the next snapshot.
    /// </summary>
    public class NavigateRightButtonControl : Button
    {
        public NavigateRightButtonControl()
        {
            Content = "\u25B6";
            MinWidth = 24;
        }
    }
}
