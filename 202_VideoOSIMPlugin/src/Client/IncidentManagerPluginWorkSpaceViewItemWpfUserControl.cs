/*
 * View item that hosts the incident list. It builds the contents view model, listens for its user
 * actions, and opens either an incident report dialog or the incident details window for the
 * selected incident. A telemetry event is sent each time an instance is constructed, and Close
 * removes the view model subscription.
 */
using System;
using VideoOS.IM.Common.Dto.DtoModels.Implementations.Incident;
using VideoOS.IM.Common.GlobalDefinitions.Telemetry;
using VideoOS.IM.Plugin.WPFControls.CommonCode;
using VideoOS.IM.Plugin.WPFControls.Forms.Wpf.IncidentReport;
using VideoOS.IM.Plugin.WPFControls.SmartClient;
using VideoOS.IM.Plugin.WPFControls.SmartClient.Enums;
using VideoOS.Platform;
using VideoOS.Platform.Client;

namespace VideoOS.IM.Plugin.Client
{
    /// <summary>
    /// Interaction logic for IncidentManagerPluginWorkSpaceViewItemWpfUserControl.xaml
    /// </summary>
    public partial class IncidentManagerPluginWorkSpaceViewItemWpfUserControl : ViewItemWpfUserControl
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public IncidentManagerPluginWorkSpaceViewItemWpfUserControl()
        {
            // create contentsViewModel
            IncidentManagerContentsViewModel = new ViewIncidentManagerContents_WPFControl_ViewModel();

            //init
            IncidentManagerContentsViewModel.UserActionExecuted += IncidentManagerContentsViewModelOnUserActionExecuted;

            //telemetry event
            ClientControl.Instance.TelemetryClient.TrackEvent(TelemetryStringConstants.OpensIncidentsTab);
            // The view model is assigned before InitializeComponent, so anything that reads the
            // property while the XAML loads finds it set.
            InitializeComponent();
        }

        public ViewIncidentManagerContents_WPFControl_ViewModel IncidentManagerContentsViewModel { get; }

        /// <summary>
        /// Callback action for all UserActions - the communication between actions and view is handled via ViewObjects
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void IncidentManagerContentsViewModelOnUserActionExecuted(object sender,
            UserActionEventArguments<DtoIncident,IncidentContentActionId> e)
        {
            // Only the report and select actions are handled; any other action id, or a null
            // selected incident, does nothing.
            if (e.ActionId == IncidentContentActionId.IncidentReport)
            {
                if (e.SelectedObjectInstance != null)
                {
                    var window = new Window_IncidentReport_details(e.SelectedObjectInstance);
                    // ShowDialog blocks here until the report window closes.
                    window.ShowDialog();
                }
            }
            else if (e.ActionId == IncidentContentActionId.SelectIncident)
            {
                if (e.SelectedObjectInstance != null)
                {
                    // The details window's callback is left empty, so actions taken there have no
                    // effect on this view.
                    VideoOS.IM.Plugin.Common.GlobalFunctions.OpenWindow_IncidentDetails(e.SelectedObjectInstance, (inAction, inActualObjcet) =>
                    {
                        //doesn't matter, not handled here.
                    });
                }
            }
        }

        /// <summary>
        /// Unsubscribing stops the view model's event from keeping a reference to this control
        /// after the view item closes.
        /// </summary>
        public override void Close()
        {
            IncidentManagerContentsViewModel.UserActionExecuted -= IncidentManagerContentsViewModelOnUserActionExecuted;
        }

        public override bool ShowToolbar
        {
            get { return false; }
        }

        /// <summary>
        /// Forwards the XAML click to the base class, as the double-click handler below does with
        /// FireDoubleClickEvent.
        /// </summary>
        private void ViewItemWpfUserControl_ClickEvent(object sender, EventArgs e)
        {
            FireClickEvent();
        }

        private void ViewItemWpfUserControl_DoubleClickEvent(object sender, EventArgs e)
        {
            FireDoubleClickEvent();
        }

    }
}
