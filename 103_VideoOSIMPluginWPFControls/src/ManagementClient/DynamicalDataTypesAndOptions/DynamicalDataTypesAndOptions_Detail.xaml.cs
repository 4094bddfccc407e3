/*
 * Shows one incident property's name and description. SetTargetObjectAndPurpose binds the object,
 * sets the label texts and the OK button text, and enables editing only for adding or editing.
 * Clicking OK or Cancel raises UserActionExecuted with the bound object and the action id, and the
 * subscriber decides what follows.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using VideoOS.IM.Common.Dto.DtoModels.Implementations.DynamicalDataTypesAndOptions;
using VideoOS.IM.Common.GlobalDefinitions.GeneralForms;
using VideoOS.IM.Plugin.Localization.Resources;
using VideoOS.IM.Plugin.WPFControls.CommonCode;

namespace VideoOS.IM.Plugin.WPFControls.ManagementClient.DynamicalDataTypesAndOptions
{
    /// <summary>
    /// Shows one incident property (a dynamical data type or option) to add, edit or delete; OK and Cancel
    /// are handed to the window that holds it.
    /// </summary>
    public partial class DynamicalDataTypesAndOptions_Detail : UserControl
    {
        /// <summary>
        /// Set only by SetTargetObjectAndPurpose; until that call it is null, so a click before it
        /// sends a null object.
        /// </summary>
        private DtoDynamicalDataTypesAndOptions _currentSelectedObject;
        /// <summary>
        /// Undefined until a purpose is set. With Undefined the grid stays disabled and the OK
        /// button keeps its markup text.
        /// </summary>
        private EDetailDialogPurpose _dialogPurpose = EDetailDialogPurpose.Undefined;

        public DynamicalDataTypesAndOptions_Detail()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows the item for the given purpose; only adding and editing allow changes.
        /// </summary>
        public void SetTargetObjectAndPurpose(EDetailDialogPurpose inPurpose, DtoDynamicalDataTypesAndOptions inTypesAndOptions)
        {
            _dialogPurpose = inPurpose;
            _currentSelectedObject = inTypesAndOptions;
            // Bindings then edit the caller's object in place, and the event later sends that same
            // instance.
            DataContext = inTypesAndOptions;
            label_name.Content = Strings.Name;
            label_description.Content = Strings.Description;
            label_title.Content = Strings.IncidentProperties;
            // Delete and Undefined show the item read-only, so a delete is confirmed without any
            // change to the fields.
            grid_dynamicalDataTypesAndOptions.IsEnabled = _dialogPurpose == EDetailDialogPurpose.AddNew || _dialogPurpose == EDetailDialogPurpose.Edit;
            if (_dialogPurpose == EDetailDialogPurpose.AddNew)
            {
                button_ok.Content = Strings.Add;
            }
            else if (_dialogPurpose == EDetailDialogPurpose.Edit)
            {
                button_ok.Content = Strings.Save;
            }
            else if (_dialogPurpose == EDetailDialogPurpose.Delete)
            {
                button_ok.Content = Strings.Delete;
            }
        }

        /// <summary>
        /// Raised by both buttons; it passes on the clicked button as the control sender and the OK
        /// or Cancel id as the action.
        /// </summary>
        public event EventHandler<UserActionEventArguments<DtoDynamicalDataTypesAndOptions, EDetailsDynamicalDataTypesAndOptionsActionId>> UserActionExecuted;

        private void NotifyUserActionExecuted(object inControlSender, EDetailsDynamicalDataTypesAndOptionsActionId inActionId)
        {
            // The null-conditional call means a click with no subscriber does nothing; the last
            // argument is always null.
            UserActionExecuted?.Invoke(this, new UserActionEventArguments<DtoDynamicalDataTypesAndOptions, EDetailsDynamicalDataTypesAndOptionsActionId>(inControlSender, _currentSelectedObject, inActionId, null));
        }

        private void Button_ok_Click(object sender, RoutedEventArgs e)
        {
            NotifyUserActionExecuted(sender, EDetailsDynamicalDataTypesAndOptionsActionId.OK);
        }

        private void Button_cancel_Click(object sender, RoutedEventArgs e)
        {
            NotifyUserActionExecuted(sender, EDetailsDynamicalDataTypesAndOptionsActionId.Cancel);
        }
    }
}
