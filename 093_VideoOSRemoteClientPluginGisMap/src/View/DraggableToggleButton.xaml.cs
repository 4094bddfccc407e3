/*
 * A toggle button that reacts on mouse press, marks the left-button press as handled without
 * calling the base handler, raises its click, and then forces the button to checked unless it was
 * already checked before the press.
 */
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace VideoOS.RemoteClient.Plugin.GisMap.View
{
    internal class DraggableToggleButton : ToggleButton
    {
        public DraggableToggleButton()
        {
            ClickMode = ClickMode.Press;
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            if (ClickMode == ClickMode.Hover)
                return;

            e.Handled = true;

            if (e.ButtonState == MouseButtonState.Pressed)
            {
                var checkState = IsChecked;

                OnClick();

                // If the button was unchecked or indeterminate before the press, it ends up
                // checked whatever OnClick did. If it was checked, it keeps whatever state OnClick
                // left.
                if (checkState != true)
                    IsChecked = true;
            }
        }
    }
}
