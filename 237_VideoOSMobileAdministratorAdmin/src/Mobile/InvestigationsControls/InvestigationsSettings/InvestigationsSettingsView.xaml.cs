/*
 * Code-behind for the investigations settings view, which filters keystrokes typed into numeric
 * text boxes.
 */
using System.Windows;
using System.Windows.Controls;
using VideoOS.Mobile.Administrator.Admin.Mobile.Validators;

namespace VideoOS.Mobile.Administrator.Admin.Mobile.InvestigationsControls.InvestigationsSettings
{
    /// <summary>
    /// Interaction logic for InvestigationsSettingsView.xaml
    /// </summary>
    public partial class InvestigationsSettingsView : UserControl
    {
        public InvestigationsSettingsView()
        {
            InitializeComponent();
        }

        private void txtNumeric_PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            // Setting Handled blocks the typed text, so input is kept only when Validate returns
            // false.
            e.Handled = NumericWpfValidator.Validate(e.Text);
        }
    }
}
