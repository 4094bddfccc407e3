/*
 * Edits a text filter value through a text box with a watermark and a clear command. Init applies
 * MaxLength and Watermark from the text box filter configuration and loads the StringFilterValue's
 * text. From then on box and value stay in step both ways: typing writes into the value, and value
 * changes rewrite the box. The watermark shows only while the box is empty.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VideoOS.Platform;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.FilterConfigurations;
using VideoOS.Platform.Search.FilterValues;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.DRARIVELPlugin.Criteria
{
    internal partial class TextBoxAttributeEditControl
    {
        /// <summary>
        /// Defaults are a null watermark and a MaxLength of 0; Init overwrites both from the
        /// configuration.
        /// </summary>
        public static readonly DependencyProperty WatermarkProperty = DependencyProperty.Register("Watermark", typeof(string), typeof(TextBoxAttributeEditControl), new PropertyMetadata(null));

        public static readonly DependencyProperty MaxLengthProperty = DependencyProperty.Register("MaxLength", typeof(int), typeof(TextBoxAttributeEditControl), new PropertyMetadata(0));

        public string Watermark
        {
            get { return (string)GetValue(WatermarkProperty); }
            set { SetValue(WatermarkProperty, value); }
        }

        public int MaxLength
        {
            get { return (int)GetValue(MaxLengthProperty); }
            set { SetValue(MaxLengthProperty, value); }
        }

        public ICommand ClearCommand { get; }

        public TextBoxAttributeEditControl()
        {
            // ClearCommand is created before InitializeComponent. Clearing goes through the text
            // box, so after Init it also empties the filter value.
            ClearCommand = new DelegateCommand(o => _textBox.Text = string.Empty);
            InitializeComponent();
        }

        public override void Init()
        {
            TextBoxFilterConfiguration textBoxAttribute = (TextBoxFilterConfiguration)FilterConfiguration;
            MaxLength = textBoxAttribute.MaxLength;
            Watermark = textBoxAttribute.Watermark;
            FilterValue.Changed += FilterValue_Changed;
            // The box is filled before TextChanged is hooked, so loading the stored text neither
            // writes it back nor updates the watermark; OnLoaded handles the watermark.
            _textBox.Text = ((StringFilterValue)FilterValue).Text;
            _textBox.TextChanged += OnTextChanged;
        }

        public override void Close()
        {
            FilterValue.Changed -= FilterValue_Changed;
        }

        private void FilterValue_Changed(object sender, EventArgs e)
        {
            _textBox.Text = ((StringFilterValue)FilterValue).Text;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            UpdateWatermarkVisibility();
        }

        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            StringFilterValue textAttribute = (StringFilterValue)FilterValue;
            textAttribute.Text = _textBox.Text;
            UpdateWatermarkVisibility();
        }

        private void UpdateWatermarkVisibility()
        {
            // Hidden, unlike Collapsed, keeps the watermark's layout space, so the control does
            // not resize as text comes and goes.
            _watermark.Visibility = string.IsNullOrEmpty(_textBox.Text) ? Visibility.Visible : Visibility.Hidden;
        }
    }
}
