namespace VideoOS.IM.Plugin.WPFControls.Forms.Wpf.Incident
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Windows;

    using VideoOS.IM.Common.Dto.DtoModels.Abstractions.Common;
    using VideoOS.IM.Common.Dto.DtoModels.Implementations.DynamicalDataTypesAndOptions;
    using VideoOS.IM.Common.Dto.DtoModels.Implementations.Incident;
    using VideoOS.IM.Common.Dto.DtoModels.Implementations.IncidentSequence;
    using VideoOS.IM.Plugin.Localization.Resources;
    using VideoOS.IM.Plugin.WPFControls.CommonCode;
    using VideoOS.IM.Plugin.WPFControls.SmartClient;

    /// <summary>
    ///     Represents the Window_Incident_Detail class.
    /// </summary>
    public partial class Window_incidentDetail : Window, INotifyPropertyChanged
    {
        /// <summary>
        ///     Holds the incident presented in the window.
        /// </summary>
        private DtoIncident _currentObject;

        /// <summary>
        /// Snapshot taken at construction. It is compared on close to detect unsaved edits and
        /// copied back to revert them.
        /// </summary>
        private DtoIncident _currentObjectInitialValues;

        /// <summary>
        ///     Represents the MyFormActions enum.
        /// </summary>
        public enum MyFormActions
        {
            Main_Save = 0,

            Main_Report = 1,

            Main_Close = 2,

            Main_Video = 3,

            Incident_Camera_Add = 4, 
        }

        /// <summary>
        ///     Holds the incident presented in the window.
        /// </summary>
        public DtoIncident CurrentObject
        {
            get
            {
                return this._currentObject;
            }
            set
            {
                if (this._currentObject != value)
                {
                    this._currentObject = value;
                    this.NotifyPropertyChanged();
                }
            }
        }

        public DtoIncident CurrentObject_InitialValues
        {
            get
            {
                return this._currentObjectInitialValues;
            }
            set
            {
                if (this._currentObjectInitialValues != value)
                {
                    this._currentObjectInitialValues = value;
                    this.NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        ///     Event to notify other objects that the process has finished along with the chosen action as argument.
        /// </summary>
        public event MyActionChosenEventHandler MyActionChosen;

        /// <summary>
        ///     Defines the method signature for handling the "MyActionChosenEventHandler" event.
        /// </summary>
        /// <param name="inMyFormAction"> Action associated with the current event.</param>
        public delegate void MyActionChosenEventHandler(MyFormActions inMyFormAction, DtoIncident inNewObjectDetails = null);

        /// <summary>
        ///     Signals that the action has been chosen  and passes it as argument if listeners are attached.
        /// </summary>
        /// <param name="inMyFormAction"> Action to be signaled.</param>
        /// <param name="inNewObjectDetails">Additional details to be passed as arguments.</param>
        public void NotifyMyActionChosen(MyFormActions inMyFormAction, DtoIncident inNewObjectDetails = null)
        {
            // fire event to notify all subscribers that the task was completed and pass the result as argument
            this.MyActionChosen?.Invoke(inMyFormAction, inNewObjectDetails);
        }


        /// <summary>
        ///     Constructor for the window.
        /// </summary>
        public Window_incidentDetail(List<DtoDynamicalDataTypesAndOptions> inAllOptions,
            DtoIncident inNewObjectDetails = null)
        {
            this.InitializeComponent();
            // Without an incident, a new empty one is edited, so CurrentObject is non-null after
            // construction.
            this.CurrentObject = inNewObjectDetails ?? new DtoIncident();
            // The snapshot is a separate instance, so edits to CurrentObject leave it untouched.
            // It captures only what CopyMyBasicPropsToObject copies.
            this.CurrentObject_InitialValues = new DtoIncident();
            this.CurrentObject.CopyMyBasicPropsToObject(CurrentObject_InitialValues);

            // Apply the client UI theme stylings and configs to the process window.
            GlobalFunctionsWPFControls.UpdateWindowToCalbeviaTheme(this);
            this.IncidentDetails_WPFControl_mainControl.CurrentSelectedIncident = this.CurrentObject;
            this.IncidentDetails_WPFControl_mainControl.AllDynamicOptions = inAllOptions;
            // Removed again in Window_incidentDetail_OnClosed.
            this.IncidentDetails_WPFControl_mainControl.UserActionExecuted += IncidentDetails_WPFControl_mainControl_UserActionExecuted;
        }

        /// <summary>
        /// Returns a new list, or null when the control has no sequence list. Changing the result
        /// does not change the control's list.
        /// </summary>
        public List<DtoIncidentSequence> GetAllSequences()
        {
            var incidentSequences = this.IncidentDetails_WPFControl_mainControl.IncidentSequenceObservableList;
            return incidentSequences == null ? null : incidentSequences.ToList();
        }

        private void IncidentDetails_WPFControl_mainControl_UserActionExecuted(object sender,
            UserActionEventArguments<ADtoBaseEntity, EIncidentDetailsActionId> e)
        {
            if (e.ActionId == EIncidentDetailsActionId.Main_Close)
            {
                // The prompt appears only when edits exist and the user holds write permission.
                // Otherwise the window closes at once, and any edits remain on CurrentObject,
                // which is the caller's instance when one was passed in.
                if (this.CurrentObject_InitialValues != null && this.CurrentObject != null && 
                    this.CurrentObject_InitialValues.IsChangesExistOnBasicProps(CurrentObject) && 
                    GlobalFunctionsWPFControls.CheckPermission("743C1A10-C864-4F9F-8A56-57F31E42D1DB", "GENERIC_WRITE"))
                {
                    // Yes is the default button. Closing the box returns Cancel, which keeps the
                    // window open.
                    var tmpMsgResult = MessageBox.Show(Strings.SaveChangesConfirmation,
                    Strings.SaveChanges, MessageBoxButton.YesNoCancel,
                    MessageBoxImage.None, MessageBoxResult.Yes);

                    // After saving, the window still reports Main_Close, not Main_Save.
                    if (tmpMsgResult == MessageBoxResult.Yes)
                    {
                        // Save BU
                        IncidentDetails_WPFControl_mainControl.SaveIncident();
                    }
                    else if (tmpMsgResult == MessageBoxResult.No)
                    {
                        // Revert the changes
                        this.CurrentObject_InitialValues.CopyMyBasicPropsToObject(CurrentObject);
                    }
                    else
                    {
                        // Cancel process
                        return;
                    }
                }

                NotifyMyActionChosen(MyFormActions.Main_Close);
                this.Close();
            }
            else if (e.ActionId == EIncidentDetailsActionId.Main_Save)
            {
                // Save closes without the change prompt and hands the edited incident to
                // subscribers.
                NotifyMyActionChosen(MyFormActions.Main_Save, this.CurrentObject);
                this.Close();
            }
            else if (e.ActionId == EIncidentDetailsActionId.Main_Video)
            {
                // Video and camera-add keep the window open and pass the current incident to
                // subscribers.
                NotifyMyActionChosen(MyFormActions.Main_Video, this.CurrentObject);
            }
            else if (e.ActionId == EIncidentDetailsActionId.Main_Report)
            {
                // Subscribers are notified before the report opens. ShowDialog then blocks this
                // handler until the report window closes.
                NotifyMyActionChosen(MyFormActions.Main_Report, this.CurrentObject);
                var IncidentReportDetails = new IncidentReport.Window_IncidentReport_details(this.CurrentObject);
                IncidentReportDetails.ShowDialog();
            }
            else if (e.ActionId == EIncidentDetailsActionId.Incident_Camera_Add)
            {
                NotifyMyActionChosen(MyFormActions.Incident_Camera_Add, this.CurrentObject);
            }
        }

        /// <summary>
        /// Detaching here stops the control from calling into a closed window.
        /// </summary>
        private void Window_incidentDetail_OnClosed(object sender, EventArgs e)
        {
            IncidentDetails_WPFControl_mainControl.UserActionExecuted -=
                IncidentDetails_WPFControl_mainControl_UserActionExecuted;
        }

        /// <summary>
        ///     Property changed event necessary for the ability to update binded values.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        ///     Notifies the subscribers for the "PropertyChanged" event that the value has been changed.
        /// </summary>
        /// <param name="propertyName">
        ///     Optional parameter that specifies the property name that will be passed as argument.
        ///     If it is not specified it will automatically be populated with the name of the method who invoked it.
        /// </param>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
