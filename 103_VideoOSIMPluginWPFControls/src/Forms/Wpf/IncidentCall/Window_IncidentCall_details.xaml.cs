/*
 * Runs a modal details dialog for a DtoIncidentCall. The constructor passes the purpose and the
 * call object to the hosted detail control and subscribes to its user actions. It then sets the
 * window title from the purpose. OK records a telemetry event and closes with true, and Cancel
 * closes with false. OnClosing detaches the handler that the constructor attached.
 */
using System.Diagnostics.Eventing.Reader;
using System.Windows;
using System.Windows.Controls;

using VideoOS.IM.Common.Dto.DtoModels.Implementations.IncidentCall;
using VideoOS.IM.Common.GlobalDefinitions.Telemetry;
using VideoOS.IM.Plugin.Localization.Resources;
using VideoOS.IM.Plugin.WPFControls.CommonCode;
using VideoOS.IM.Plugin.WPFControls.SmartClient.IncidentCall;
using VideoOS.Platform;

namespace VideoOS.IM.Plugin.WPFControls.Forms.Wpf.IncidentCall
{
    /// <summary>
    /// Interaction logic for Window_IncidentCall_details.xaml
    /// </summary>
    public partial class Window_IncidentCall_details : Window
    {
        #region Constructor
        /// <summary>
        /// Initiates the <see cref="Window_IncidentCall_details"/> class.
        /// </summary>
        public Window_IncidentCall_details(Common.GlobalDefinitions.GeneralForms.EDetailDialogPurpose dialogPurpose,
                            DtoIncidentCall inAction = null)
        {
            InitializeComponent();
            // A missing call object is replaced by a new empty DtoIncidentCall before it reaches
            // the control.
            if (inAction == null)
            {
                inAction = new DtoIncidentCall();
            }
            GlobalFunctionsWPFControls.UpdateWindowToCalbeviaTheme(this);
            incidentCall_detail_mainControl.SetTargetObjectAndPurpose(dialogPurpose, inAction);
            // The handler attached here is removed again in OnClosing.
            incidentCall_detail_mainControl.UserActionExecuted += AccessPolice_detail_mainControl_UserActionExecuted;
            SetTitle(dialogPurpose);
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Unsubscribing before base.OnClosing stops the detail control from calling this window's
        /// handler once closing starts.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            incidentCall_detail_mainControl.UserActionExecuted -= AccessPolice_detail_mainControl_UserActionExecuted;
            base.OnClosing(e);
        }

        private void AccessPolice_detail_mainControl_UserActionExecuted(object sender, UserActionEventArguments<DtoIncidentCall, EDetailsIncidentCallActionId> e)
        {
            // A null argument or a missing selected object is ignored, and so are action IDs other
            // than OK and Cancel.
            if (e != null && e.SelectedObjectInstance != null)
            {
                if (e.ActionId == EDetailsIncidentCallActionId.OK)
                {
                    // The AddIncidentCall telemetry event is tracked on every OK, whatever purpose
                    // the dialog was opened with.
                    ClientControl.Instance.TelemetryClient.TrackEvent(TelemetryStringConstants.AddIncidentCall);
                    DialogResult = true;
                    Close();
                }
                else if (e.ActionId == EDetailsIncidentCallActionId.Cancel)
                {
                    DialogResult = false;
                    Close();
                }
            }
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Only Add and ShowChanged change Title. Any other purpose leaves the title unchanged.
        /// </summary>
        private void SetTitle(Common.GlobalDefinitions.GeneralForms.EDetailDialogPurpose dialogPurpose)
        {
            if (dialogPurpose == Common.GlobalDefinitions.GeneralForms.EDetailDialogPurpose.Add)
            {
                Title = Strings.AddCall;
            }
            else if (dialogPurpose == Common.GlobalDefinitions.GeneralForms.EDetailDialogPurpose.ShowChanged)
            {
                Title = Strings.EditCall;
            }
        }
        #endregion
    }
}
