using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using VideoOS.IM.Common.Dto.DtoModels.Implementations.IncidentCall;
using VideoOS.IM.Common.GlobalDefinitions.GeneralForms;
using VideoOS.IM.Plugin.Localization.Resources;
using VideoOS.IM.Plugin.WPFControls.CommonCode;

namespace VideoOS.IM.Plugin.WPFControls.SmartClient.IncidentCall
{
    /// <summary>
    /// Interaction logic for IncidentCall_Detail.xaml
    /// </summary>
    public partial class IncidentCall_Detail : UserControl
    {
        //****************************************************************************************
        #region Backing fields for properties

        private DtoIncidentCall _currentSelectedIncidentCall = null;
        private CollectionViewSource _myCollectionViewSource = null;
        private EDetailDialogPurpose _dialogPurpose;

        #endregion Backing fields for properties

        //****************************************************************************************
        #region Public properties
        public DtoIncidentCall CurrentSelectedIncidentCall
        {
            get => _currentSelectedIncidentCall;
            set
            {
                if (_currentSelectedIncidentCall != value)
                {
                    _currentSelectedIncidentCall = value;
                    if (_myCollectionViewSource != null)
                    {
                        _myCollectionViewSource.Source = new List<DtoIncidentCall> { _currentSelectedIncidentCall };
                    }
                    UpdateUI();
                    NotifyPropertyChanged();
                }
            }
        }

        public EDetailDialogPurpose DialogPurpose
        {
            get => _dialogPurpose;
            set
            {
                if (_dialogPurpose != value)
                {
                    _dialogPurpose = value;
                    UpdateUI();
                    NotifyPropertyChanged();
                }
            }
        }

        #endregion Public properties

        //****************************************************************************************
        #region Constructor, Loaded etc

        /// <summary>
        /// Public constructor that creates the UI.
        /// </summary>
        public IncidentCall_Detail()
        {
            // InitializeComponent must run first. UpdateUI, reached through the next call, sets
            // grid_incidentCall, label_title and button_ok, and those are only created here.
            InitializeComponent();

            // Starts with an empty call so the control holds a call object before any caller sets
            // one.
            SetTargetObjectAndPurpose(EDetailDialogPurpose.ViewDetails, new DtoIncidentCall());
        }

        /// <summary>
        /// Updates all content that is dependent on a selected  <see cref="DtoIncidentCall"/> instance and <see cref="EDetailDialogPurpose">purpose</see>
        /// </summary>
        /// <param name="inPurpose"></param>
        /// <param name="inAction"></param>
        public void SetTargetObjectAndPurpose(EDetailDialogPurpose inPurpose, DtoIncidentCall inAction)
        {
            // The setters call UpdateUI only when a value changes. This final call covers the case
            // where neither value changed, such as setting ViewDetails again, so the title and
            // button text are always applied.
            DialogPurpose = inPurpose;
            CurrentSelectedIncidentCall = inAction;

            UpdateUI();
        }

        //****************************************************************************************
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                // Needed for the WPF expressions to access the CollectionViewSource instances in the XAML.
                _myCollectionViewSource = (CollectionViewSource)Resources[@"dtoIncidentCallViewSource"];
                // Notes binds through this one-item list, which is built on Loaded and rebuilt
                // whenever the current call changes.
                _myCollectionViewSource.Source = new List<DtoIncidentCall> { CurrentSelectedIncidentCall };
            }
        }
        #endregion Constructor, Loaded etc

        //****************************************************************************************
        #region EventHandler triggered by XAML user actions
        //****************************************************************************************
        /// <summary>
        /// Event fired whenever user executes a actions on the user control.
        /// </summary>
        public event EventHandler<UserActionEventArguments<DtoIncidentCall, EDetailsIncidentCallActionId>> UserActionExecuted;

        private void NotifyUserActionExecuted(object inControlSender, DtoIncidentCall inSelectedObjectInstance, EDetailsIncidentCallActionId inCallActionId)
        {
            UserActionExecuted?.Invoke(this, new UserActionEventArguments<DtoIncidentCall, EDetailsIncidentCallActionId>(inControlSender, inSelectedObjectInstance, inCallActionId));
        }
        #endregion EventHandler triggered by XAML user actions
        //****************************************************************************************

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Event raised when setting via a property.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Call to raise the <see cref="PropertyChanged" />-event.
        /// </summary>
        /// <param name="propertyName">The name of the Property will be passed to listeners.</param>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }


        #endregion INotifyPropertyChanged Members

        /// <summary>
        /// Updates whether the fields can be edited, the title and the text of the ok button depending on the purpose.
        /// </summary>
        private void UpdateUI()
        {
            // Any purpose other than Edit or ViewDetails disables every input field.
            if (DialogPurpose == EDetailDialogPurpose.Edit || DialogPurpose == EDetailDialogPurpose.ViewDetails)
            {
                grid_incidentCall.IsEnabled = true;
            }
            else
            {
                grid_incidentCall.IsEnabled = false;
            }

            // ViewDetails is the purpose that shows the add title and the Add button. For any
            // other purpose than these two, the title and button text keep their last values.
            if (DialogPurpose == EDetailDialogPurpose.ViewDetails)
            {
                label_title.Content = Strings.AddInformationAboutCall;
                button_ok.Content = Strings.Add;
            }
            if (DialogPurpose == EDetailDialogPurpose.Edit)
            {
                label_title.Content = Strings.EditInformationAboutCall;
                button_ok.Content = Strings.Save;
            }

        }

        /// <summary>
        /// Both buttons only raise UserActionExecuted with the current call. Nothing is saved or
        /// closed here.
        /// </summary>
        private void Button_ok_Click(object sender, RoutedEventArgs e)
        {
            NotifyUserActionExecuted(sender, CurrentSelectedIncidentCall, EDetailsIncidentCallActionId.OK);
        }

        private void Button_cancel_Click(object sender, RoutedEventArgs e)
        {
            NotifyUserActionExecuted(sender, CurrentSelectedIncidentCall, EDetailsIncidentCallActionId.Cancel);
        }
    }
}
