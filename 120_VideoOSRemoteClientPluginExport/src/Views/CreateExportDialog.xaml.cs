/*
 * Code-behind for the dialog that creates an export through a CreateExportDialogViewModel.
 * Whenever the data context changes, the dialog gives the view model a browse action. That action
 * opens a folder picker seeded with the current export path and writes back the chosen folder only
 * when the user presses OK. The OK button closes the dialog with a true result only when the view
 * model reports that the export was created, while Cancel closes it with false. The help command
 * and both help handlers open the same help topic.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Plugin.Export.Properties;
using VideoOS.RemoteClient.Plugin.Export.ViewModels;

namespace VideoOS.RemoteClient.Plugin.Export.Views
{
    public partial class CreateExportDialog : VideoOSDialog
    {
        public CreateExportDialog(CreateExportDialogViewModel vm)
        {
            // Null is rejected up front because the OK handler calls _vm without any check.
            _vm = vm ?? throw new ArgumentNullException(nameof(vm));
            InitializeComponent();

            // Initial data context is the CreateExportDialogViewModel instance
            DataContext = _vm;
        }
        
        private void CreateExportDialog_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The cast assumes the new context is always a CreateExportDialogViewModel; any other
            // type throws here.
            var vm = (CreateExportDialogViewModel)e.NewValue;
            vm.OpenBrowseDialog = () =>
            {
                var dialog = new System.Windows.Forms.FolderBrowserDialog {ShowNewFolderButton = true, Description = Strings.GeneralFolderBrowserInstruction, SelectedPath = vm.ExportPath};

                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    vm.ExportPath = dialog.SelectedPath;
                }
            };
        }

        private void TxtExportName_OnTargetUpdated(object sender, DataTransferEventArgs e)
        {
            // Focus and select all text in the text box.

            TxtExportName.Focus();
            TxtExportName.SelectAll();
        }

        private void TxtExportName_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                var txtBox = ((TextBox) sender);
                // On Return, pushes the typed name into the view model immediately instead of
                // waiting for the binding's own update trigger.
                BindingOperations.GetBindingExpression(txtBox, TextBox.TextProperty)?.UpdateSource();
            }
        }

        private void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            ShowHelp();
        }

        private void Button_Help(object sender, RoutedEventArgs e)
        {
            ShowHelp();
        }

        private void ShowHelp()
        {
            ApplicationController.ShowHelp(1132);
        }
        
        private void Help_OnClick(object sender, EventArgs e)
        {
            ShowHelp();
        }

        private void Cancel_OnClick(object sender, EventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void Ok_ExportButton_OnClick(object sender, EventArgs e)
        {
            // When CreateExport returns false, the dialog stays open.
            if (_vm.CreateExport())
            {
                DialogResult = true;
                Close();
            }
        }

        private readonly CreateExportDialogViewModel _vm;
    }
}
