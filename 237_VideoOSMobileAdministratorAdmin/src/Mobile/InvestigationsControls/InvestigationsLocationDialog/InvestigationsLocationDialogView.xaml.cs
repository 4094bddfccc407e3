/*
 * Code-behind for the investigations location dialog: it passes the view model and dialog flags to
 * the hosted dialog base, then loads the XAML content.
 */
using System.Windows;
using VideoOS.Mobile.UI.Dialogs;
using VideoOS.Mobile.UI.Interfaces;

namespace VideoOS.Mobile.Administrator.Admin.Mobile.InvestigationsControls.InvestigationsLocationDialog
{
    public partial class InvestigationsLocationDialogView : WinFormsHostedDialog
    {
        public InvestigationsLocationDialogView(IDialogViewModel viewModel, DialogFlags dialogFlags = DialogFlags.None)
            : base(viewModel, dialogFlags)
        {
            InitializeComponent();
        }
    }
}
