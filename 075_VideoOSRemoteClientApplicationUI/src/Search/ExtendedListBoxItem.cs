/*
 * A list container whose selection is controlled by the nearest ExtendedListBox ancestor. It
 * forwards left-button presses and focus changes to that list, toggles its own selection on
 * left-button release through the list's Select, and turns Up and Down into focus moves, which in
 * turn report focus back to the list. CanSelect and CanMultiSelect both default to true. When no
 * parent list is found, the item sets IsSelected itself.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VideoOS.UI.Common.WPF.Utils;

namespace VideoOS.RemoteClient.Application.UI.Search
{
    public class ExtendedListBoxItem : ListBoxItem
    {
        public static readonly DependencyProperty CanSelectProperty = DependencyProperty.Register("CanSelect", typeof(bool), typeof(ExtendedListBoxItem), new FrameworkPropertyMetadata(true));
        public static readonly DependencyProperty CanMultiSelectProperty = DependencyProperty.Register("CanMultiSelect", typeof(bool), typeof(ExtendedListBoxItem), new FrameworkPropertyMetadata(true));

        public bool CanSelect
        {
            get { return (bool)GetValue(CanSelectProperty); }
            set { SetValue(CanSelectProperty, value); }
        }

        public bool CanMultiSelect
        {
            get { return (bool)GetValue(CanMultiSelectProperty); }
            set { SetValue(CanMultiSelectProperty, value); }
        }

        protected ExtendedListBox ParentListBox
        {
            // The ancestor lookup runs on every access rather than being cached.
            get { return this.GetAncestors<ExtendedListBox>().FirstOrDefault(); }
        }

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);

            // The press is reported after base handling so the list can record the drag start
            // point.
            ParentListBox?.NotifyItemPreviewMouseLeftButtonDown(this, e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            switch (e.Key)
            {
                case Key.Up:
                    // Moving focus raises OnGotFocus on the next item, which updates the list's
                    // focused index and extends a Shift range.
                    MoveFocus(new TraversalRequest(FocusNavigationDirection.Up));
                    e.Handled = true;
                    break;
                case Key.Down:
                    MoveFocus(new TraversalRequest(FocusNavigationDirection.Down));
                    e.Handled = true;
                    break;
            }
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);

            // Selection toggles on release, not on press. This lets a press-and-drag start a drag
            // without toggling first.
            Select(!IsSelected);
        }

        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);

            ParentListBox?.NotifyItemGotFocus(this);
        }

        private void Select(bool value)
        {
            var parent = ParentListBox;
            if (parent != null)
            {
                parent.Select(this, value);
            }
            else
            {
                // Without an ExtendedListBox parent, the flags and modifiers are not applied and
                // the value is set directly.
                IsSelected = value;
            }
        }
    }
}
