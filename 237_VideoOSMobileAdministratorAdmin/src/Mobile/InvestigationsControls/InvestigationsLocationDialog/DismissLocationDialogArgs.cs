/*
 * Carries the result of the investigations location dialog: the chosen folder path and the
 * selected action for old exports, with the base built from null.
 */
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.UI.Dialogs;
using VideoOS.Mobile.UI.ViewModel.MVVM;

namespace VideoOS.Mobile.Administrator.Admin.Mobile.InvestigationsControls.InvestigationsLocationDialog
{
    public class DismissLocationDialogArgs : DialogDismissEventArgs
    {
        public DismissLocationDialogArgs()
            : base(null)
        {
        }

        public string LocationPath { get; set; }
        public OldExportsConfig OldInvestigationsAction { get; set; }
    }
}
