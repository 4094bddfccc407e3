using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform.Search.AttributeValues;

namespace VideoOS.Platform.Search.Controls.Criteria
{
    /// <summary>
    /// Interaction logic for CheckBoxAttributeEditControl.xaml
    /// </summary>
    public partial class CheckBoxAttributeEditControl
    {
        /// <summary>
        /// Set while the value is assigned from code so that only user edits raise the changed
        /// event.
        /// </summary>
        private bool _suppressValueChanges;

        /// <summary>
        /// Gets or sets the attribute value.
        /// </summary>
        /// <value>The attribute value.</value>
        public override SearchAttributeValue AttributeValue
        {
            get
            {
                // An indeterminate (null) check state reads as false.
                return new BoolAttributeValue { Value = _checkBox.IsChecked.GetValueOrDefault(false) };
            }
            set
            {
                _suppressValueChanges = true;
                // Null or a value of another type clears the check box rather than throwing.
                _checkBox.IsChecked = (value as BoolAttributeValue)?.Value ?? false;
                _suppressValueChanges = false;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CheckBoxAttributeEditControl"/> class.
        /// </summary>
        public CheckBoxAttributeEditControl()
        {
            InitializeComponent();
        }

        private void OnCheckChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            if (!_suppressValueChanges) FireChangedEvent();
        }
    }
}
