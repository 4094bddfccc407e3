/*
 * A button built in code from a ToggleButton and a Popup over a ListBox. Checking the button opens
 * the list, and the popup closing for any reason unchecks it. Picking an entry sets SelectedItem
 * and closes the list. SelectedItem changes from any side are copied into the list's selection and
 * into the button's content. ItemsSource is forwarded to the list by its change callback.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace VideoOS.UI.Common.WPF.SplitButton
{
    /// <summary>
    /// A button that shows the selected one of its items and opens a list of them to choose another.
    /// </summary>
    public class SplitButton : ContentControl
    {
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(
            nameof(ItemsSource), typeof(IEnumerable), typeof(SplitButton), new PropertyMetadata(null, (d, e) => ((SplitButton)d)._list.ItemsSource = (IEnumerable)e.NewValue));

        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(
            nameof(SelectedItem), typeof(object), typeof(SplitButton), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedItemChanged));

        private readonly ToggleButton _button = new ToggleButton();
        private readonly ListBox _list = new ListBox();
        private readonly Popup _popup = new Popup { StaysOpen = false };

        public SplitButton()
        {
            _popup.PlacementTarget = _button;
            _popup.Child = _list;
            // A null IsChecked counts as unchecked and closes the popup.
            _button.Click += (sender, e) => _popup.IsOpen = _button.IsChecked.GetValueOrDefault();
            // Unchecking here after an outside click means the next click checks the button and
            // opens the list again.
            _popup.Closed += (sender, e) => _button.IsChecked = false;
            _list.SelectionChanged += (sender, e) =>
            {
                // Also runs when the change callback sets the list's selection from code. Storing
                // the same value again raises no second change callback, so the two stop after one
                // round, and the popup closes.
                SelectedItem = _list.SelectedItem;
                ClosePopup();
            };
            var panel = new Grid();
            panel.Children.Add(_button);
            panel.Children.Add(_popup);
            Content = panel;
        }

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public void ClosePopup()
        {
            _popup.IsOpen = false;
        }

        private static void OnSelectedItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var splitButton = (SplitButton)d;
            // Keeps the list and the button content in step with SelectedItem, whether it was set
            // by binding, by code or by a pick in the list.
            splitButton._list.SelectedItem = e.NewValue;
            splitButton._button.Content = e.NewValue;
        }
    }
}
