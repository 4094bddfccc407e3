using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using VideoOS.IM.Common.Dto.DtoModels.Implementations.IncidentComment;
using VideoOS.IM.Common.GlobalDefinitions.GeneralForms;
using VideoOS.IM.Plugin.WPFControls.CommonCode;
using VideoOS.IM.Plugin.Localization.Resources;

namespace VideoOS.IM.Plugin.WPFControls.SmartClient.IncidentComment
{
    /// <summary>
    /// Simple details dialog for IncidentComments
    /// </summary>
    public partial class IncidentComment_Detail : System.Windows.Controls.UserControl
    {
        DtoIncidentComment _currentSelectedIncidentComment = null;
        CollectionViewSource myCollectionViewSource;
        EDetailDialogPurpose _DialogPurpose = EDetailDialogPurpose.Undefined;

        /// <summary>
        /// Set or get the Dto object shown in the details window
        /// </summary>
        public VideoOS.IM.Common.Dto.DtoModels.Implementations.IncidentComment.DtoIncidentComment CurrentSelectedIncidentComment
        {
            get { return _currentSelectedIncidentComment; }
            set
            {
                if (_currentSelectedIncidentComment != value)
                {
                    _currentSelectedIncidentComment = value;
                    if (myCollectionViewSource != null)
                    {
                        myCollectionViewSource.Source = new List<DtoIncidentComment> { value };
                    }
                    UpdateUI();
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// If called from a standalone dialog, the purpose can be set to {Add, Edit, or Delete} to set the UI accordingly
        /// </summary>
        public EDetailDialogPurpose DialogPurpose
        {
            get { return _DialogPurpose; }
            set
            {
                if (_DialogPurpose != value)
                {
                    _DialogPurpose = value;
                    UpdateUI();
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public IncidentComment_Detail()
        {
            InitializeComponent();
            // InitializeComponent must run first, because the purpose and object setters call
            // UpdateUI, which touches named controls. The control therefore always starts as an
            // AddNew dialog around a fresh, empty comment.
            SetTargetObjectAndPurpose(EDetailDialogPurpose.AddNew, new VideoOS.IM.Common.Dto.DtoModels.Implementations.IncidentComment.DtoIncidentComment());
        }

        /// <summary>
        /// Called from standalone dialog.
        /// </summary>
        public void SetTargetObjectAndPurpose(EDetailDialogPurpose inPurpose, VideoOS.IM.Common.Dto.DtoModels.Implementations.IncidentComment.DtoIncidentComment inIncidentComment)
        {
            DialogPurpose = inPurpose;
            // The purpose is set before the object. Each setter refreshes the UI only when its
            // value actually changes.
            CurrentSelectedIncidentComment = inIncidentComment;
            // Explicit refresh for when both values equal the current ones, such as AddNew again
            // after the constructor, so neither setter refreshed the UI.
            UpdateUI();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // In the designer, return before the resource lookup and data access below.
            if (System.ComponentModel.DesignerProperties.GetIsInDesignMode(this))
            {
                //Only run this when not in designer
                return;
            }

            // The grid's DataContext is this CollectionViewSource, so the bindings read the
            // current item of a one-element list. That list is built on Loaded and rebuilt
            // whenever the current comment changes.
            myCollectionViewSource = (System.Windows.Data.CollectionViewSource)this.Resources["dtoIncidentCommentViewSource"];
            myCollectionViewSource.Source = new List<DtoIncidentComment> { CurrentSelectedIncidentComment };
        }

#region UserActionExecuted

        /// <summary>
        /// Allow external handler to capture when the user clicks cancel or ok button
        /// </summary>
        public event EventHandler<UserActionEventArguments<VideoOS.IM.Common.Dto.DtoModels.Implementations.IncidentComment.DtoIncidentComment, EDetailsIncidentCommentActionId>> UserActionExecuted;

        private void NotifyUserActionExecuted(object inControlSender, 
                                              VideoOS.IM.Common.Dto.DtoModels.Implementations.IncidentComment.DtoIncidentComment inSelectedObjectInstance, 
                                              EDetailsIncidentCommentActionId inActionId)
        {
            // With no subscriber, a click has no effect. The last argument is null because this
            // dialog never has a multiple selection.
            UserActionExecuted?.Invoke(this, new UserActionEventArguments<VideoOS.IM.Common.Dto.DtoModels.Implementations.IncidentComment.DtoIncidentComment, EDetailsIncidentCommentActionId>(inControlSender, 
                                                                                                        inSelectedObjectInstance, 
                                                                                                        inActionId,
                                                                                                        null));
        }
#endregion

#region NotifyPropertyChanged
        /// <summary>
        /// PropertyChanged event declaration on which controls can register to get changes to "the bound property value"
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// NotifyPropertyChanged is called when property values are changing.
        /// Bound controls can then fetch the values from the object in the GUI controls
        /// </summary>
        /// <param name="propertyName"></param>
        private void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
        #endregion

        /// <summary>
        /// Update UI controls and behavior based on the {purpose} for which this dialog is called
        /// </summary>
        private void UpdateUI()
        {
            // Reset to visible first, because AddNew hides these. Without the reset, switching
            // from AddNew to Edit or Delete would leave them hidden.
            userTextBox.Visibility = Visibility.Visible;
            timeStampTextBox.Visibility = Visibility.Visible;
            label_user.Visibility = Visibility.Visible;
            label_timestamp.Visibility = Visibility.Visible;

            // Only AddNew and Edit allow typing. Delete and Undefined show the fields disabled.
            if ((DialogPurpose == EDetailDialogPurpose.AddNew) || (DialogPurpose == EDetailDialogPurpose.Edit))
            {
                grid_incidentComment.IsEnabled = true;
            }
            else
            {
                grid_incidentComment.IsEnabled = false;
            }

            // Undefined leaves the title and OK text as they were.
            if (DialogPurpose == EDetailDialogPurpose.AddNew)
            {
                label_title.Content = Strings.NewIncidentComment;
                button_ok.Content = Strings.Add;
                // Hidden keeps the rows' space, so the layout does not shift between purposes.
                userTextBox.Visibility = Visibility.Hidden;
                timeStampTextBox.Visibility = Visibility.Hidden;
                label_user.Visibility = Visibility.Hidden;
                label_timestamp.Visibility = Visibility.Hidden;
            }
            else if (DialogPurpose == EDetailDialogPurpose.Edit)
            {
                label_title.Content = Strings.EditIncidentComment;
                button_ok.Content = Strings.Save;
            }
            else if (DialogPurpose == EDetailDialogPurpose.Delete)
            {
                label_title.Content = Strings.DeleteIncidentComment;
                button_ok.Content = Strings.Delete;
            }
        }

        /// <summary>
        /// In the detail dialog ok button is clicked
        /// </summary>
        private void Button_ok_Click(object sender, RoutedEventArgs e)
        {
            // The comment text box binds two-way on every keystroke, so this object already holds
            // the typed text.
            NotifyUserActionExecuted(sender, CurrentSelectedIncidentComment, EDetailsIncidentCommentActionId.OK);
        }

        /// <summary>
        /// cancel button is clicked
        /// </summary>
        private void Button_cancel_Click(object sender, RoutedEventArgs e)
        {
            // Cancel passes the same instance, which may already hold text typed before
            // cancelling.
            NotifyUserActionExecuted(sender, CurrentSelectedIncidentComment, EDetailsIncidentCommentActionId.Cancel);
        }

    }
}
