/*
 * Shows a marker window on the display that a context-menu item targets while the pointer hovers
 * over that item, and closes it when the pointer leaves. The item's CommandParameter is unboxed as
 * an int and cast to SendToTargets. Primary resolves to the primary screen; any other value
 * indexes the secondary screen list at value minus one. The enter and leave handlers share the
 * single window field, so the window opened on entering is the one closed on leaving.
 */
using System.Linq;
using System.Windows.Controls;
using System.Windows.Interactivity;
using VideoOS.RemoteClient.Application.UI.Panels.Controls;
using VideoOS.RemoteClient.GisMapData;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.ContextMenu
{
    internal class SendToScreenMarkerBehavior : Behavior<MenuItem>
    {
        private SendToScreenMarker _sendToScreenMarkerWindow;

        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.MouseEnter += AssociatedObject_MouseEnter;
            AssociatedObject.MouseLeave += AssociatedObject_MouseLeave;
        }

        private void AssociatedObject_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // CommandParameter must hold a boxed int, such as the ordinals set by
            // DynamicContextMenuBuilder; any other boxed type makes the unboxing cast throw.
            var target = (SendToTargets)(int)((MenuItem)sender).CommandParameter;
            switch (target)
            {
                case SendToTargets.Primary:
                    ShowMarker(SendToTargets.Primary);
                    break;
                case SendToTargets.Secondary1:
                    ShowMarker(SendToTargets.Secondary1);
                    break;
                case SendToTargets.Secondary2:
                    ShowMarker(SendToTargets.Secondary2);
                    break;
                case SendToTargets.Secondary3:
                    ShowMarker(SendToTargets.Secondary3);
                    break;
                case SendToTargets.Secondary4:
                    ShowMarker(SendToTargets.Secondary4);
                    break;
                case SendToTargets.Secondary5:
                    ShowMarker(SendToTargets.Secondary5);
                    break;
                default:
                    // Values outside the Primary to Secondary5 range also reach ShowMarker, where
                    // they are looked up by index like the named secondary targets.
                    if (target < SendToTargets.Primary || target > SendToTargets.Secondary5)
                        ShowMarker(target);
                    break;
            }
        }

        private void ShowMarker(SendToTargets target)
        {
            // For a non-primary target the index is (int)target - 1, so a value of 3 reads the
            // third secondary screen. ElementAtOrDefault yields null past the end of the list, and
            // ?. then gives a null screen.
            var screen =
                target == SendToTargets.Primary
                ? Application.Application.ControllerManager.MultiWindowController.PrimaryScreen.Screen
                : Application.Application.ControllerManager.MultiWindowController.SecondaryScreens.ElementAtOrDefault((int)target - 1)?.Screen;

            // When no screen matches, no window is created and the field keeps its previous value.
            if (screen != null)
            {
                _sendToScreenMarkerWindow = new SendToScreenMarker(screen);
                _sendToScreenMarkerWindow.Show();
            }
        }

        private void AssociatedObject_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // The null-conditional call lets a leave without a matching enter pass. Clearing the
            // field means a second leave does nothing.
            _sendToScreenMarkerWindow?.Close();
            _sendToScreenMarkerWindow = null;
        }
    }
}
