using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace VideoOS.RemoteClient.Application.Common
{
    /// <summary>
    /// Tells the user that a copy to the clipboard succeeded: a tooltip at the clicked element, open until the mouse
    /// leaves it. Without an element nothing is shown.
    /// </summary>
    public class ClipboardCopyFeedback
    {
        private readonly ToolTip _toolTip = new ToolTip { Placement = PlacementMode.Mouse };

        public void Show(FrameworkElement element, string text)
        {
            if (element == null)
                return;
            _toolTip.Content = text;
            _toolTip.PlacementTarget = element;
            _toolTip.IsOpen = true;
            element.MouseLeave += Element_MouseLeave;
        }

        private void Element_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            ((FrameworkElement)sender).MouseLeave -= Element_MouseLeave;
            _toolTip.IsOpen = false;
        }
    }
}
