using System;
using System.Windows;
using System.Windows.Forms.Integration;
using VideoOS.Mobile.UI.Interfaces;
using Form = System.Windows.Forms.Form;
using UserControl = System.Windows.Controls.UserControl;

namespace VideoOS.Mobile.UI.Dialogs
{
    [Flags]
    public enum DialogFlags
    {
        None = 0
    }

    /// <summary>
    /// A WPF dialog view shown in a Windows Forms window (for the Windows Forms hosts: the tray controller
    /// and the management client). Its view model closes it; closing the window counts as a cancel.
    /// </summary>
    public class WinFormsHostedDialog : UserControl, IDialog
    {
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register(nameof(Title), typeof(string), typeof(WinFormsHostedDialog));

        private readonly IDialogViewModel _viewModel;
        private Form _form;
        private bool _dismissed;

        public WinFormsHostedDialog()
        {
        }

        public WinFormsHostedDialog(IDialogViewModel viewModel, DialogFlags dialogFlags = DialogFlags.None)
        {
            _viewModel = viewModel;
            DialogFlags = dialogFlags;
            DataContext = viewModel;
            if (_viewModel != null)
            {
                _viewModel.RequestDismissDialog += (sender, isCancel) => Dismiss(isCancel);
            }
        }

        public event DialogDismissedEventHandler DialogDismissed;

        public DialogFlags DialogFlags { get; }

        /// <summary>The window's caption.</summary>
        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public void ActivateDialog()
        {
            if (_form != null && !_form.IsDisposed)
            {
                _form.Activate();
                return;
            }

            _dismissed = false;
            _form = new Form
            {
                Text = Title,
                Width = 520,
                Height = 260,
                StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen
            };
            _form.Controls.Add(new ElementHost { Child = this, Dock = System.Windows.Forms.DockStyle.Fill });
            _form.FormClosed += (sender, args) => Dismiss(true);
            _form.Show();
            _form.Activate();
        }

        /// <summary>Closes the window once and hands the view model's result to DialogDismissed.</summary>
        private void Dismiss(bool isCancel)
        {
            if (_dismissed) return;
            _dismissed = true;

            var result = _viewModel?.OnDismiss(isCancel);
            if (_form != null && !_form.IsDisposed)
            {
                _form.Close();
            }
            _form = null;
            DialogDismissed?.Invoke(this, result);
        }
    }
}
