/*
 * Shows one incident sequence in a WPF detail control and reports the user's OK or Cancel choice
 * to whoever subscribes. The constructor disables the evidence video grid, sets the purpose to
 * Select and supplies an empty incident. When the control loads at run time, the current incident
 * is wrapped in a one-item list and handed to the XAML view source that the bindings read from.
 * The two button handlers raise UserActionExecuted with that incident and the matching action id.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using VideoOS.IM.Common.Dto.DtoModels.Implementations.IncidentSequence;
using VideoOS.IM.Common.GlobalDefinitions.GeneralForms;
using VideoOS.IM.Plugin.WPFControls.CommonCode;

namespace VideoOS.IM.Plugin.WPFControls.SmartClient.IncidentSequence
{
    /// <summary>
    /// Interaction logic for IncidentSequence_Detail.xaml
    /// </summary>
    public partial class IncidentSequence_Detail : UserControl
    {
        #region Private fields

        private DtoIncidentSequence _currentSelectedIncident;
        /// <summary>
        /// Stays null until UserControl_Loaded runs, and is read from the control's resources
        /// rather than created here.
        /// </summary>
        private CollectionViewSource myCollectionViewSource;
        
        private EDetailDialogPurpose _dialogPurpose;
        #endregion

        #region Public properties
               
        public DtoIncidentSequence CurrentSelectedIncident 
        {
            get
            {
                return _currentSelectedIncident;
            }
            set
            {
                // Assigning the value already held raises no PropertyChanged event.
                if (_currentSelectedIncident != value)
                {
                    _currentSelectedIncident = value;
                    NotifyPropertyChanged();
                }
            }
        }
        public EDetailDialogPurpose DialogPurpose
        {
            get
            {
                return _dialogPurpose;
            }
            set
            {
                if (_dialogPurpose != value)
                {
                    _dialogPurpose = value;
                    NotifyPropertyChanged();
                }
            }
        }
        

        #endregion

        #region CTor
        
        public IncidentSequence_Detail()
        {
            InitializeComponent();

            // The evidence video grid starts disabled no matter which purpose is set afterwards.
            grid_incidentcameraevidencevideo.IsEnabled = false;
            DialogPurpose = EDetailDialogPurpose.Select;
            // Supplies a non-null default, so OK and Cancel have an instance to report even if no
            // incident is assigned.
            CurrentSelectedIncident = new DtoIncidentSequence();
        }
        
        #endregion

        #region Window Event Handlers
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // In the designer this step is skipped, so the view source gets no data there.
            if (!System.ComponentModel.DesignerProperties.GetIsInDesignMode(this))
            {
                myCollectionViewSource = (CollectionViewSource)this.Resources["dtoIncidentSequenceViewSource"];
                // The list holds whichever instance is current at load time, so an incident
                // assigned later is not in this list.
                myCollectionViewSource.Source = new List<DtoIncidentSequence>() { CurrentSelectedIncident };
            }
        }
        #endregion
        #region Public events
        public event EventHandler<UserActionEventArguments<DtoIncidentSequence, EDetailsIncidentSequenceActionId>> UserActionExecuted;
        private void NotifyUserActionExecuted(object inControlSender, DtoIncidentSequence inSelectedObjectInstance, EDetailsIncidentSequenceActionId inActionId)
        {
            // With no subscribers nothing is raised; the last event argument is always passed as
            // null.
            if (UserActionExecuted != null)
                UserActionExecuted(this, new UserActionEventArguments<DtoIncidentSequence, EDetailsIncidentSequenceActionId>(inControlSender, inSelectedObjectInstance, inActionId, null));
        }

        #endregion

        #region INotifyPropertyChanged support
        public event PropertyChangedEventHandler PropertyChanged;
                
        /// <summary>
        /// CallerMemberName fills in the calling property's name, such as DialogPurpose.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region Button Click Handlers
        private void Button_ok_Click(object sender, RoutedEventArgs e)
        {
            // Reports the incident as it stands now, with any edits made through the bindings.
            NotifyUserActionExecuted(sender, CurrentSelectedIncident, EDetailsIncidentSequenceActionId.Ok);
        }

        private void Button_cancel_Click(object sender, RoutedEventArgs e)
        {
            NotifyUserActionExecuted(sender, CurrentSelectedIncident, EDetailsIncidentSequenceActionId.Cancel);
        }
        #endregion
    }
}
