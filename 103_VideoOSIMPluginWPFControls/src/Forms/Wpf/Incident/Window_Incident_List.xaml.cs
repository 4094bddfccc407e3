namespace VideoOS.IM.Plugin.WPFControls.Forms.Wpf.Incident
{
    using System;
    using System.Windows;
    using VideoOS.IM.Common.Dto.DtoModels.Implementations.Incident;
    using VideoOS.IM.Common.GlobalDefinitions.GeneralForms;
    using VideoOS.IM.Plugin.WPFControls.CommonCode;
    using VideoOS.IM.Plugin.WPFControls.SmartClient;

    /// <summary>
    ///     Represents the Window_Incident_List class.
    /// </summary>
    public partial class Window_Incident_List : Window
    {
        /// <summary>
        ///     Represents the MyFormActions enum.
        /// </summary>
        public enum MyFormActions
        {
            SelectIncident = 0,

            Cancel = 1, 
        }

        /// <summary>
        /// Set once in the constructor; the window only relays the view model's actions.
        /// </summary>
        public ViewIncidentManagerContents_WPFControl_ViewModel IncidentManagerContentsViewModel
        {
            get;
        }

        /// <summary>
        ///     Event to notify other objects that the process has finished along with the chosen action as argument.
        /// </summary>
        public event MyActionChosenEventHandler MyActionChosen;

        /// <summary>
        ///     Defines the method signature for handling the "MyActionChosenEventHandler" event.
        /// </summary>
        /// <param name="inMyFormAction"> Action associated with the current event.</param>
        public delegate void MyActionChosenEventHandler(MyFormActions inMyFormAction, DtoIncident inSelectedObject = null);

        /// <summary>
        ///     Signals that the action has been chosen  and passes it as argument if listeners are attached.
        /// </summary>
        /// <param name="inMyFormAction"> Action to be signaled.</param>
        /// <param name="inSelectedObject">Selected object to be passed as argument.</param>
        public void NotifyMyActionChosen(MyFormActions inMyFormAction, DtoIncident inSelectedObject = null)
        {
            // fire event to notify all subscribers that the task was completed and pass the result as argument
            this.MyActionChosen?.Invoke(inMyFormAction, inSelectedObject);
        }

        /// <summary>
        ///     Constructor for the window.
        /// </summary>
        public Window_Incident_List(EListDialogPurpose inPurpose)
        {
            // Created and subscribed before InitializeComponent, so the property is already set
            // while the markup loads.
            this.IncidentManagerContentsViewModel = new ViewIncidentManagerContents_WPFControl_ViewModel(inPurpose);
            this.IncidentManagerContentsViewModel.UserActionExecuted += this.IncidentManagerContentsViewModelOnUserActionExecuted;
            this.InitializeComponent();
            // Apply the client UI theme stylings and configs to the process window.
            GlobalFunctionsWPFControls.UpdateWindowToCalbeviaTheme(this);
        }

        /// <summary>
        /// Action ids other than Cancel and SelectIncident are ignored and leave the window open.
        /// </summary>
        private void IncidentManagerContentsViewModelOnUserActionExecuted(object sender, UserActionEventArguments<DtoIncident, SmartClient.Enums.IncidentContentActionId> e)
        {
            if (e.ActionId == SmartClient.Enums.IncidentContentActionId.Cancel)
            {
                // Cancel passes no incident, so subscribers receive null.
                NotifyMyActionChosen(MyFormActions.Cancel);
                this.Close();
            }
            else if (e.ActionId == SmartClient.Enums.IncidentContentActionId.SelectIncident)
            {
                NotifyMyActionChosen(MyFormActions.SelectIncident, e.SelectedObjectInstance);
                this.Close();
            }
        }

        private void Window_Incident_List_Closed(object sender, EventArgs e)
        {
            // Detaching ensures the view model no longer holds a reference to this closed window.
            this.IncidentManagerContentsViewModel.UserActionExecuted -= this.IncidentManagerContentsViewModelOnUserActionExecuted;
        }
    }
}
