/*
 * Code-behind for the modal login window, with DialogLogin as its data context. The constructor
 * subscribes to the sub view model's four events before loading the XAML, and button clicks and
 * commands go to the model's Connect, Cancel and help methods. A completed connect closes the
 * window with true, and a cancel while not connecting closes it with false. Errors and completed
 * cancels reset progress and re-enable both buttons.
 */
using System;
using System.Windows;
using VideoOS.Common.Definition;
using VideoOS.UI.Common.WPF;
using VideoOS.UI.Common.WPF.LoginDialog.resources;
using System.Windows.Input;
using VideoOS.UI.Common.WPF.Utils.MessageBox;
using VideoOS.UI.Common.WPF.Utils.Threading;

namespace VideoOS.UI.Common.WPF.LoginDialog
{
    /// <summary>
    /// Interaction logic for DialogLoginWindow.xaml
    /// </summary>
    public partial class DialogLoginWindow : Window
    {
        private DialogLogin Model { get; set; }

        internal DialogLoginWindow(DialogLogin model)
        {
            Model = model;
            DataContext = model;
            model.SubViewModel.ConnectCompleted += SubViewModel_ConnectCompleted;
            model.SubViewModel.Canceling += SubViewModel_Cancelling;
            model.SubViewModel.CancelCompleted += SubViewModel_CancelCompleted;
            model.SubViewModel.ErrorOccurred += SubViewModel_ErrorOccurred;
            InitializeComponent();

        }

        private void CommandBinding_ExecutedHelp(object sender, ExecutedRoutedEventArgs e)
        {
            Model.FireHelpRequested();
            e.Handled = true;
        }

        private void BtnConnect_Click(object sender, RoutedEventArgs e)
        {
            Model.Connect();
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            Model.Cancel();
        }

        private void SubViewModel_ConnectCompleted(object sender, ConnectEventArgs e)
        {
            // Runs on the UI thread. The message box blocks first, then progress is cleared, and
            // setting DialogResult to true closes the window so DialogLogin.Show returns true.
            Dispatcher.InvokeOrCall(new Action(() =>
            {
                if (e.ShowMessage)
                {
                    this.Show(e.Message, Strings.LoginDialogTitle, WpfMessageBoxButton.Ok, e.MessageBoxIcon);
                }

				Model.Progress = 0.0;
				Model.ProgressText = "";

				DialogResult = true;
            }));

        }

        private void SubViewModel_ErrorOccurred(object sender, ConnectionErrorEventArgs e)
        {
            Dispatcher.InvokeOrCall(new Action(() =>
            {

                // A null exception shows no message box, but progress is still cleared and the
                // buttons re-enabled, so the user can retry.
                if (e.Exception != null)
                {
                    this.Show(e.Exception.Message, Strings.LoginDialogTitle, WpfMessageBoxButton.Ok, WpfMessageBoxImage.Error);
                }
                Model.Progress = 0.0;
                Model.ProgressText = "";

                Model.ConnectEnabled = true;
                Model.CancelEnabled = true;
            }));

        }

        private void SubViewModel_Cancelling(object sender, CancelingEventArgs e)
        {
            // Cancelling outside a connect closes the window with false at once. During a connect
            // the window stays open until CancelCompleted resets it.
            if (!e.IsConnecting)
            {
                Dispatcher.InvokeOrCall(new Action(() =>
                {
                    DialogResult = false;
                }));
            }
            // Set outside the dispatcher call, so the progress text changes on whatever thread
            // raised the event.
            Model.ProgressText = Strings.LoginCancelling;
        }

        private void SubViewModel_CancelCompleted(object sender, EventArgs e)
        {

            // Unlike the other handlers this runs on the raising thread, resetting progress and
            // re-enabling both buttons for another attempt.
            Model.Progress = 0.0;
            Model.ProgressText = "";
            Model.ConnectEnabled = true;
            Model.CancelEnabled = true;

        }

        private void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The bound command cancels the same way the cancel button does.
            Model.Cancel();
        }
    }
}
