/*
 * Shows the details of one incident sequence in a dialog, using a new empty sequence when none is
 * given. The window closes once the embedded control reports an action on a non-null sequence.
 * DialogResult is true only for Ok, so the caller reads the outcome from ShowDialog.
 */
using System.Windows;
using VideoOS.IM.Common.Dto.DtoModels.Implementations.IncidentSequence;
using VideoOS.IM.Plugin.WPFControls.CommonCode;
using VideoOS.IM.Plugin.WPFControls.SmartClient.IncidentSequence;
using VideoOS.UI.Common.WPF.Converters;
using VideoOS.UI.Common.WPF.MessageBox;

namespace VideoOS.IM.Plugin.WPFControls.Forms.Wpf.IncidentSequence
{
    public partial class Window_IncidentSequence_details : Window
    {
        public Window_IncidentSequence_details(DtoIncidentSequence inEvidenceVideo = null)
        {
            InitializeComponent();

            if (inEvidenceVideo is null)
                inEvidenceVideo = new DtoIncidentSequence();
            
            GlobalFunctionsWPFControls.UpdateWindowToCalbeviaTheme(this);
            incidentSequence_detail_mainControl.CurrentSelectedIncident = inEvidenceVideo;
            incidentSequence_detail_mainControl.UserActionExecuted += IncidentSequence_detail_mainControl_UserActionExecuted;
        }

        private void IncidentSequence_detail_mainControl_UserActionExecuted(object sender, UserActionEventArguments<DtoIncidentSequence, EDetailsIncidentSequenceActionId> e)
        {
            // Events without an event object or without a selected sequence are ignored and the
            // window stays open.
            if (e?.SelectedObjectInstance is null)
                return;
            
            // In WPF, setting DialogResult requires the window to have been opened with
            // ShowDialog.
            this.DialogResult = e.ActionId == EDetailsIncidentSequenceActionId.Ok;
            this.Close();
        }
    }
}
