/*
 * Shows the form for creating or editing an evidence lock, bound to a CreateEditDialogViewModel
 * that is also handed this window. The OK button's label and enabled state are copied from the
 * view model when the dialog is built, and the enabled state is kept in step through
 * PropertyChanged. OK closes the dialog with a true result only when the view model's
 * AttemptSubmit returns true, and Cancel closes it with false. Nested converters map the
 * validation state to a text box look and show an element only on the selected row.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using VideoOS.Platform.UI.Controls;
using VideoOS.Platform.UI.Converters;

namespace VideoOS.RemoteClient.Application.UI.GlobalTools.EvidenceLock
{
    public partial class EvidenceLockEditDialog : VideoOSDialog
    {
        private readonly CreateEditDialogViewModel _viewModel;

        public EvidenceLockEditDialog(CreateEditDialogViewModel viewModel)
        {
            _viewModel = viewModel ?? throw new ArgumentNullException(nameof(viewModel));

            // The view model gets its window reference before the XAML is loaded and before
            // DataContext is set.
            _viewModel.Window = this;
            InitializeComponent();
            DataContext = _viewModel;

            // The OK button is set up in code rather than through a binding, so later changes to
            // CanPressSubmit reach it only through the handler below.
            _okButton.Text = _viewModel.OkButtonLabel;
            _okButton.IsEnabled = _viewModel.CanPressSubmit;

            _viewModel.PropertyChanged += _viewModel_PropertyChanged;
        }

        private void _viewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only CanPressSubmit is mirrored here, and every other property change is ignored.
            if (e.PropertyName == nameof(_viewModel.CanPressSubmit))
            {
                _okButton.IsEnabled = _viewModel.CanPressSubmit;
            }
        }

        private void EvidenceLockEditDialog_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Initial focus goes to the headline only for a new lock, and edit mode leaves focus
            // where it is.
            if (_viewModel.IsInEditMode == false)
            {
                HeadlineTextBox.Focus();
            }
        }

        private void Cancel_OnClick(object sender, EventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void Ok_OnClick(object sender, EventArgs e)
        {
            // If AttemptSubmit returns false, the dialog stays open with its input intact.
            if (_viewModel.AttemptSubmit())
            {
                DialogResult = true;
                Close();
            }
        }

        private void Help_OnClick(object sender, EventArgs e)
        {
            HandleHelp();
        }

        /// <summary>
        /// The help command and the help button share HandleHelp, and Handled stops the command
        /// from routing any further.
        /// </summary>
        private void CommandBinding_ExecutedHelp(object sender, ExecutedRoutedEventArgs e)
        {
            HandleHelp();
            e.Handled = true;
        }

        private void HandleHelp()
        {
            Controllers.ApplicationController.ApplicationController.ShowHelp(50);
        }

        private void DeleteDevice_OnClick(object sender, RoutedEventArgs e)
        {
            // With no row selected, the click does nothing.
            if (_deviceList.SelectedItem != null)
            {
                _viewModel.CameraCollectionView.Remove(_deviceList.SelectedItem);
            }
        }

        internal static class EvidenceLockEditDialogInternals
        {
            /// <summary>
            /// Success maps to the default text box look, and any other validation state maps to
            /// Warning.
            /// </summary>
            public static IMultiValueConverter EvidenceLockValidationStateToVideoOsTextBoxStateConverter { get; } = new LambdaConverter1<EvidenceLockValidationState>(evidenceLockValidationState => evidenceLockValidationState == EvidenceLockValidationState.Success
                    ? VideoOSTextBoxBase.States.Default
                    : VideoOSTextBoxBase.States.Warning,
                nameof(EvidenceLockValidationStateToVideoOsTextBoxStateConverter));

            /// <summary>
            /// Items are compared by reference, so only the row whose item is the selected item
            /// shows the element.
            /// </summary>
            public static IMultiValueConverter SelectedRowToVisibilityConverter { get; } = new LambdaConverter2<object, object>((item, selectedItem) =>
                    item == selectedItem ? Visibility.Visible : Visibility.Collapsed,
                nameof(SelectedRowToVisibilityConverter));
        }
    }
}
