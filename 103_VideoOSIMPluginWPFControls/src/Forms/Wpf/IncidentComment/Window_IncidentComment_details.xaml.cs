/*
 * Runs a modal details dialog for a DtoIncidentComment. The constructor substitutes an empty
 * comment when none is given and hands the purpose and the comment to the hosted detail control.
 * It then subscribes to the control's user actions and picks the title from the purpose. OK
 * records the AddIncidentComment telemetry event and closes with true. Cancel closes with false.
 * OnClosing unsubscribes the handler so the control no longer reaches this window.
 */
using System.Diagnostics.Eventing.Reader;

using System.Windows;

using VideoOS.IM.Common.Dto.DtoModels.Implementations.IncidentComment;
using VideoOS.IM.Common.GlobalDefinitions.Telemetry;
using VideoOS.IM.Plugin.Localization.Resources;
using VideoOS.IM.Plugin.WPFControls.CommonCode;
using VideoOS.IM.Plugin.WPFControls.SmartClient.IncidentComment;
using VideoOS.Platform;

namespace VideoOS.IM.Plugin.WPFControls.Forms.Wpf.IncidentComment
{
    /// <summary>
    /// Interaction logic for Window_IncidentComment_details.xaml
    /// </summary>
    public partial class Window_IncidentComment_details : Window
    {
        #region Constructor
        /// <summary>
        /// Initiates the <see cref="Window_IncidentComment_details"/> class.
        /// </summary>
        public Window_IncidentComment_details(Common.GlobalDefinitions.GeneralForms.EDetailDialogPurpose dialogPurpose,
                            DtoIncidentComment inComment = null)
        {
            InitializeComponent();
            // A null comment becomes a new empty DtoIncidentComment, so the control never receives
            // null.
            if (inComment == null)
            {
                inComment = new DtoIncidentComment();
            }
            GlobalFunctionsWPFControls.UpdateWindowToCalbeviaTheme(this);
            incidentComment_detail_mainControl.SetTargetObjectAndPurpose(dialogPurpose, inComment);
            // This subscription is undone in OnClosing.
            incidentComment_detail_mainControl.UserActionExecuted += IncidentComment_detail_mainControl_UserActionExecuted;
            SetTitle(dialogPurpose);
        }
        #endregion

        #region Event Handlers
        private void IncidentComment_detail_mainControl_UserActionExecuted(object sender, UserActionEventArguments<DtoIncidentComment, EDetailsIncidentCommentActionId> e)
        {
            // Events with null arguments or no selected object do nothing, and other action IDs
            // fall through without closing.
            if (e != null && e.SelectedObjectInstance != null)
            {
                if (e.ActionId == EDetailsIncidentCommentActionId.OK)
                {
                    // The same telemetry event is tracked on OK for any purpose, including
                    // ShowChanged and Delete.
                    ClientControl.Instance.TelemetryClient.TrackEvent(TelemetryStringConstants.AddIncidentComment);
                    DialogResult = true;
                    Close();
                }
                else if (e.ActionId == EDetailsIncidentCommentActionId.Cancel)
                {
                    DialogResult = false;
                    Close();
                }
            }
        }
        #endregion

        #region Private methods
        private void SetTitle(Common.GlobalDefinitions.GeneralForms.EDetailDialogPurpose dialogPurpose)
        {
            // Add, ShowChanged and Delete each get their own localized title. Any other purpose
            // matches no case and leaves Title unchanged.
            switch (dialogPurpose)
            {
                case Common.GlobalDefinitions.GeneralForms.EDetailDialogPurpose.Add:
                    Title = Strings.AddComment;
                    break;
                case Common.GlobalDefinitions.GeneralForms.EDetailDialogPurpose.ShowChanged:
                    Title = Strings.EditComment;
                    break;
                case Common.GlobalDefinitions.GeneralForms.EDetailDialogPurpose.Delete:
                    Title = Strings.DeleteComment;
                    break;
            }
        }
        #endregion

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // The handler is detached before base.OnClosing runs, which pairs it with the
            // subscription made in the constructor.
            incidentComment_detail_mainControl.UserActionExecuted -= IncidentComment_detail_mainControl_UserActionExecuted;
            base.OnClosing(e);
        }
    }
}
