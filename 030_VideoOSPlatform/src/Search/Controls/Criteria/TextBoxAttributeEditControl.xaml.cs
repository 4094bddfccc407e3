using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform.Search.AttributeValues;

namespace VideoOS.Platform.Search.Controls.Criteria
{
    /// <summary>
    /// Interaction logic for TextBoxAttributeEditControl.xaml
    /// </summary>
    public partial class TextBoxAttributeEditControl
    {
        public static readonly DependencyProperty TextBoxStyleProperty = DependencyProperty.Register(
            "TextBoxStyle", typeof(Style), typeof(TextBoxAttributeEditControl), new PropertyMetadata(null));
        public static readonly DependencyProperty WatermarkProperty = DependencyProperty.Register(
            "Watermark", typeof(string), typeof(TextBoxAttributeEditControl), new PropertyMetadata(null));
        public static readonly DependencyProperty WatermarkStyleProperty = DependencyProperty.Register(
            "WatermarkStyle", typeof(Style), typeof(TextBoxAttributeEditControl), new PropertyMetadata(null));
        public static readonly DependencyProperty ClearButtonStyleProperty = DependencyProperty.Register(
            "ClearButtonStyle", typeof(Style), typeof(TextBoxAttributeEditControl), new PropertyMetadata(null));
        private bool _suppressValueChanges;

        /// <summary>
        /// Gets or sets the text box style.
        /// </summary>
        /// <value>The text box style.</value>
        public Style TextBoxStyle
        {
            get { return (Style)GetValue(TextBoxStyleProperty); }
            set { SetValue(TextBoxStyleProperty, value); }
        }
        
        /// <summary>
        /// Gets or sets the watermark.
        /// </summary>
        /// <value>The watermark.</value>
        public string Watermark
        {
            get { return (string)GetValue(WatermarkProperty); }
            set { SetValue(WatermarkProperty, value); }
        }

        /// <summary>
        /// Gets or sets the watermark style.
        /// </summary>
        /// <value>The watermark style.</value>
        public Style WatermarkStyle
        {
            get { return (Style)GetValue(WatermarkStyleProperty); }
            set { SetValue(WatermarkStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the clear button style.
        /// </summary>
        /// <value>The clear button style.</value>
        public Style ClearButtonStyle
        {
            get { return (Style)GetValue(ClearButtonStyleProperty); }
            set { SetValue(ClearButtonStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the attribute value.
        /// </summary>
        /// <value>The attribute value.</value>
        public override SearchAttributeValue AttributeValue
        {
            get
            {
                return new StringAttributeValue { Text = _textBox.Text };
            }
            set
            {
                _suppressValueChanges = true;
                // A non-null value of a type other than StringAttributeValue throws
                // InvalidCastException here.
                _textBox.Text = value == null ? string.Empty : ((StringAttributeValue)value).Text;
                _suppressValueChanges = false;
            }
        }

        /// <summary>
        /// Gets the clear command.
        /// </summary>
        public ICommand ClearCommand { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="TextBoxAttributeEditControl"/> class.
        /// </summary>
        public TextBoxAttributeEditControl()
        {
            // Created before InitializeComponent so the clear button's binding finds the command
            // on first evaluation. Clearing goes through TextChanged and so raises the changed
            // event.
            ClearCommand = new BaseCommand((o => _textBox.Text = string.Empty));
            InitializeComponent();
            
            // Keeps any style already set and otherwise falls back to the defaults in the
            // control's resources; FindResource throws if a key is missing.
            TextBoxStyle = TextBoxStyle ?? (Style) FindResource("DefaultTextBoxStyle");
            WatermarkStyle = WatermarkStyle ?? (Style) FindResource("DefaultWatermarkStyle");
            ClearButtonStyle = ClearButtonStyle ?? (Style) FindResource("DefaultClearButtonStyle");
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Focuses and selects the existing text on load so typing replaces it.
            _textBox.Focus();
            _textBox.SelectAll();
        }

        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // The watermark is updated even during programmatic assignment, so it always matches
            // whether the text is empty.
            if (!_suppressValueChanges) FireChangedEvent();
            _watermark.Visibility = string.IsNullOrEmpty(_textBox.Text) ? Visibility.Visible : Visibility.Hidden;
        }
    }
}
