using Microsoft.Xaml.Behaviors;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using VideoOS.RemoteClient.Application.UI.Panels.Controls;
using ClientApplication = VideoOS.RemoteClient.Application.Application;

namespace VideoOS.RemoteClient.GisMapData.resources.ContextMenu
{
    /// <summary>
    /// Hack to be able to show the destination screen when the user hover the "Send to" submenu.
    /// </summary>
    public class SendToScreenMenuItemBehavior : Behavior<MenuItem>
    {
        private SendToScreenMarker _sendToScreenMarkerWindow;

        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.MouseEnter += AssociatedObject_MouseEnter;
            AssociatedObject.MouseLeave += AssociatedObject_MouseLeave;
        }

        private void AssociatedObject_MouseEnter(object sender, MouseEventArgs e)
        {
            MenuItem controlledMenuItem = sender as MenuItem;
            // The unboxing cast requires CommandParameter to hold an int. It throws when the item
            // has none or holds another type.
            int numberSelected = (int)controlledMenuItem.CommandParameter;

            // The number is read as a SendToTargets value. Secondary screen numbers from
            // DynamicContextMenuBuilder start at 1, and ShowMarker subtracts 1 to get the
            // secondary screen index.
            SendToTargets targetDestination = (SendToTargets)numberSelected;
            switch (targetDestination)
            {
                // Note that we deliberately show no marker for the MainWindow, SelectedView and FloatingWindow targets,
                // as the user can already see these screens if they select them.
                case SendToTargets.FloatingWindow:
                case SendToTargets.SelectedView:
                case SendToTargets.MainWindow:
                    break;
                default:
                    ShowMarker(targetDestination);
                    break;
            }
        }

        private void ShowMarker(SendToTargets target)
        {
            // FullScreen marks the primary screen. Any other value N picks secondary screen N-1,
            // and a number past the end gives null, so no marker is shown.
            var screen = target == SendToTargets.FullScreen ? ClientApplication.ControllerManager.MultiWindowController.PrimaryScreen.Screen : ClientApplication.ControllerManager.MultiWindowController.SecondaryScreens.ElementAtOrDefault((int)target - 1)?.Screen;

            if (screen != null)
            {
                // A new marker replaces the field without closing any earlier one. Enter and leave
                // are expected to alternate.
                _sendToScreenMarkerWindow = new SendToScreenMarker(screen);
                _sendToScreenMarkerWindow.Show();
            }
        }

        private void AssociatedObject_MouseLeave(object sender, MouseEventArgs e)
        {
            _sendToScreenMarkerWindow?.Close();
            // Clearing the field makes a repeated leave do nothing.
            _sendToScreenMarkerWindow = null;
        }
    }
}
