using System.Linq;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Mvvm;
using VideoOS.Mobile.UI.Interfaces;

namespace VideoOS.Mobile.UI.ViewModel.MVVM
{
    /// <summary>
    /// Base of the dialogs' view models: a command asks the dialog to close (OnRequestDismissDialog) and
    /// OnDismiss gives the result that the dialog hands on.
    /// </summary>
    public abstract class DialogViewModelBase : BindableBase, IDialogViewModel
    {
        public event RequestDismissDialogEventHandler RequestDismissDialog;

        public virtual IDialogDismissEventArgs OnDismiss(bool isCancel)
        {
            return new DialogDismissEventArgs { DialogResult = !isCancel };
        }

        protected void OnRequestDismissDialog(bool isCancel)
        {
            RequestDismissDialog?.Invoke(this, isCancel);
        }

        /// <summary>Every command of the view model asks its CanExecute again (after a validation).</summary>
        protected void RaiseCanExecuteAll()
        {
            foreach (var command in GetType().GetProperties()
                         .Where(property => property.GetIndexParameters().Length == 0 &&
                                            typeof(DelegateCommand).IsAssignableFrom(property.PropertyType))
                         .Select(property => property.GetValue(this) as DelegateCommand)
                         .Where(command => command != null))
            {
                command.RaiseCanExecuteChanged();
            }
        }
    }

    public class DialogDismissEventArgs : IDialogDismissEventArgs
    {
        public DialogDismissEventArgs()
        {
        }

        public DialogDismissEventArgs(bool? dialogResult)
        {
            DialogResult = dialogResult;
        }

        public bool? DialogResult { get; set; }
    }
}
