using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;

namespace VideoOS.UI.Common.WPF.CustomControls
{
    /// <summary>
    /// The search box of <see cref="SearchBoxPopup"/>: a text box bound to a <see cref="SearchBoxModel"/>'s
    /// SearchText, and a popup that lists its SearchResult while IsPopupOpen. Down, Up and Enter move
    /// and choose the highlighted row.
    /// </summary>
    public class SearchBox : ContentControl
    {
        public SearchBox()
        {
            var textBox = new TextBox();
            textBox.SetBinding(TextBox.TextProperty, new Binding(nameof(SearchBoxModel.SearchText)) { UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            AddKeyBinding(textBox, Key.Down, nameof(SearchBoxModel.CommandDownPressed));
            AddKeyBinding(textBox, Key.Up, nameof(SearchBoxModel.CommandUpPressed));
            AddKeyBinding(textBox, Key.Enter, nameof(SearchBoxModel.CommandEnterPressed));

            var listView = new ListView { DisplayMemberPath = nameof(SearchItem.Name) };
            listView.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(nameof(SearchBoxModel.SearchResult)));
            listView.SetBinding(Selector.SelectedItemProperty, new Binding(nameof(SearchBoxModel.SelectedItem)));

            var popup = new Popup { Child = listView, PlacementTarget = textBox, StaysOpen = false };
            popup.SetBinding(Popup.IsOpenProperty, new Binding(nameof(SearchBoxModel.IsPopupOpen)));

            var panel = new Grid();
            panel.Children.Add(textBox);
            panel.Children.Add(popup);
            Content = panel;
        }

        private static void AddKeyBinding(UIElement element, Key key, string commandPath)
        {
            var keyBinding = new KeyBinding { Key = key };
            BindingOperations.SetBinding(keyBinding, InputBinding.CommandProperty, new Binding(commandPath));
            element.InputBindings.Add(keyBinding);
        }

        /// <summary>
        /// The searched text of a box whose data context is the box itself (not a <see cref="SearchBoxModel"/>):
        /// its text box then edits this property.
        /// </summary>
        public static readonly DependencyProperty SearchTextProperty = DependencyProperty.Register(
            nameof(SearchText), typeof(string), typeof(SearchBox),
            new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSearchTextPropertyChanged));

        public string SearchText
        {
            get { return (string)GetValue(SearchTextProperty); }
            set { SetValue(SearchTextProperty, value); }
        }

        public string Text => SearchText;

        public event System.EventHandler<SearchTextChangedEventArgs> SearchTextChanged;

        private static void OnSearchTextPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((SearchBox)d).SearchTextChanged?.Invoke(d, new SearchTextChangedEventArgs((string)e.OldValue));
        }

        public class SearchTextChangedEventArgs : System.EventArgs
        {
            public SearchTextChangedEventArgs(string oldValue)
            {
                OldValue = oldValue;
            }

            /// <summary>
            /// The text before the change.
            /// </summary>
            public string OldValue { get; }
        }
    }
}
