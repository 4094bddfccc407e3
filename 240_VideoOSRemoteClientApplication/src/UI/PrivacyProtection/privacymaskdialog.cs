/*
 * Code-behind for the privacy mask dialog that hands a bound command on to the view model's help
 * command.
 */
namespace VideoOS.RemoteClient.Application.UI.PrivacyProtection
{
    using System.Windows.Input;

    /// <summary>
    /// Interaction logic for PrivacyMaskDialog.xaml
    /// </summary>
    public partial class PrivacyMaskDialog 
    {
       public PrivacyMaskDialog()
       {
           InitializeComponent();
       }

       private void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
       {
            // With any other or null DataContext, the command does nothing.
            if (DataContext is PrivacyMaskViewModel viewModel)
            {
                viewModel.HelpCommand.Execute(null);
            }
        }
    }
}
