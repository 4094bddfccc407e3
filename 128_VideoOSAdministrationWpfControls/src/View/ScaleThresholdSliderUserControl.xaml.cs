/*
 * Loads the scale threshold slider markup and filters typed text so only digits reach the text box
 * using this handler.
 */
using System.Text.RegularExpressions;
using System.Windows.Input;

namespace VideoOS.Administration.WpfControls.View
{
    /// <summary>
    /// Interaction logic for ScaleThresholdSliderUserControl.xaml
    /// </summary>
    public partial class ScaleThresholdSliderUserControl
    {
        public ScaleThresholdSliderUserControl()
        {
            InitializeComponent();
        }

        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Handling the event cancels input containing any non-digit: "12" passes, "1a" or "-"
            // is blocked.
            var regex = new Regex("[^0-9]+");
            e.Handled = regex.IsMatch(e.Text);
        }
    }
}
