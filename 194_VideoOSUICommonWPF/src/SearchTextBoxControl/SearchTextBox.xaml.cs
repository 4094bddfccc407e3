/*
 * Wraps a text box that raises SearchTextChanged on every edit and SearchTextChangedDelayed once
 * typing pauses for 300 ms. Each edit restarts a DispatcherTimer, and the pending delayed event
 * fires at once when keyboard focus changes or the clear image is clicked. Update swaps the search
 * and clear icons and shows the placeholder text only while the box is empty and unfocused.
 */
using System;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Threading;
using ConditionalAttribute = System.Diagnostics.ConditionalAttribute;

namespace VideoOS.UI.Common.WPF.SearchTextBoxControl
{
    public partial class SearchTextBox
    {
        /// <summary>
        /// The empty delegates let Invoke run without a null check.
        /// </summary>
        public event EventHandler SearchTextChanged = delegate { };
        public event EventHandler SearchTextChangedDelayed = delegate { };

        private readonly DispatcherTimer _dispatcherTimer = new DispatcherTimer();

        public SearchTextBox()
        {
            InitializeComponent();
            _dispatcherTimer.Interval = TimeSpan.FromMilliseconds(300);
            _dispatcherTimer.Tick += _dispatcherTimer_Tick;
        }

        public string SearchTooltip { get; set; }

        public string SearchText
        {
            get { return _searchTextBox.Text; }
            set
            {
                _searchTextBox.Text = value;
                // Setting Text raises TextChanged, which starts the timer; stopping it here means
                // a value set from code raises SearchTextChanged but no delayed event.
                _dispatcherTimer.Stop();
            }
        }

        private void SearchTextBox_OnLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            _searchTooltipTextBlock.Text = SearchTooltip;
            Update();
        }

        private void _textBox_OnTextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            Update();
            SearchTextChanged.Invoke(this, new EventArgs());
            _dispatcherTimer.Stop();
            // Restarting resets the countdown. Typing "abc" with 100 ms gaps gives one delayed
            // event, 300 ms after the "c".
            _dispatcherTimer.Start();
        }

        private void _textBox_OnIsKeyboardFocusedChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            Update();
            // Activate more quickly after pressing Enter/return
            if (_dispatcherTimer.IsEnabled)
            {
                _dispatcherTimer.Stop();
                SearchTextChangedDelayed.Invoke(this, new EventArgs());
            }
        }

        private void _clearImage_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _searchTextBox.Text = string.Empty;
            _dispatcherTimer.Stop();
            SearchTextChangedDelayed.Invoke(this, new EventArgs());
        }

        private void _dispatcherTimer_Tick(object sender, EventArgs e)
        {
            // Stopping makes the delayed event fire once per pause, not every 300 ms.
            _dispatcherTimer.Stop();
            SearchTextChangedDelayed.Invoke(this, new EventArgs());
        }

        private void Update()
        {
            if (string.IsNullOrEmpty(_searchTextBox.Text))
            {
                _searchImage.Visibility = System.Windows.Visibility.Visible;
                _clearImage.Visibility = System.Windows.Visibility.Hidden;
            }
            else
            {
                _searchImage.Visibility = System.Windows.Visibility.Hidden;
                _clearImage.Visibility = System.Windows.Visibility.Visible;
            }

            // Hidden while focused so the placeholder does not cover the caret.
            if (string.IsNullOrEmpty(_searchTextBox.Text) && !_searchTextBox.IsKeyboardFocused)
            {
                _searchTooltipTextBlock.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                _searchTooltipTextBlock.Visibility = System.Windows.Visibility.Hidden;
            }
        }
    }
}
