/*
 * Code-behind for the WPF two-step verification view. It filters typed text for numeric boxes and
 * for the session timeout box. It also switches the code-composition options between horizontal
 * and vertical layout when its wrapper's width crosses 800.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VideoOS.Mobile.Administrator.Admin.Mobile.Validators;

namespace VideoOS.Mobile.Administrator.Admin.Mobile.TwoStepsVerification
{
    /// <summary>
    /// Interaction logic for TwoStepsVerificationUserControl.xaml
    /// </summary>
    public partial class TwoStepsVerificationWPFUserControl
    {
        private const int CodeCompositionMinWidth = 800;

        public TwoStepsVerificationWPFUserControl()
        {
            InitializeComponent();
        }

        private void txtNumeric_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Setting Handled to Validate's result stops the typed text from reaching the box
            // whenever Validate returns true.
            e.Handled = NumericWpfValidator.Validate(e.Text);
        }

        private void CbSessionTimeout_OnPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            var textIsValidNumberInRange = NumericWpfValidator.Validate(e.Text);
            if (textIsValidNumberInRange)
            {
                if (int.TryParse(e.Text, out var textValue))
                {
                    // Only the current text chunk is tested, not the box's whole text. For
                    // example, "5" gives 5, which is in 1..30, so the result is true. "0", "45" or
                    // an unparsable chunk give false.
                    textIsValidNumberInRange = textValue <= 30 && textValue > 0;
                }
                else
                {
                    textIsValidNumberInRange = false;
                }
            }

            e.Handled = textIsValidNumberInRange;
        }

        private void CodeCompositionOptions_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (e.WidthChanged)
            {
                // Reacts only to width changes. A wrapper width of 799 gives Vertical; 800 and
                // above gives Horizontal.
                CodeCompositionOptions.Orientation = CodeCompositionOptionsWrapper.ActualWidth < CodeCompositionMinWidth
                    ? Orientation.Vertical
                    : Orientation.Horizontal;
            }
        }
    }
}
