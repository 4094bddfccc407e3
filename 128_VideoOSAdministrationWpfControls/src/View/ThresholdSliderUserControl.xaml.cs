/*
 * Loads the threshold slider markup and filters typed text so only digits reach the text box using
 * this handler.
 */
using System.Text.RegularExpressions;
using System.Windows.Input;

namespace VideoOS.Administration.WpfControls.View
{
    /// <summary>
    /// Interaction logic for ThresholdSliderUserControl.xaml
    /// </summary>
    public partial class ThresholdSliderUserControl
    {
        public ThresholdSliderUserControl()
        {
            InitializeComponent();
        }

        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Handling the event cancels input containing any non-digit: "7" passes, "7." is
            // blocked.
            var regex = new Regex("[^0-9]+");
            e.Handled = regex.IsMatch(e.Text);
        }
    }
}
