/*
 * Adapts a parameterless action to WPF's ICommand; the command always reports itself executable
 * and ignores its parameter.
 */
using System;
using System.Windows.Input;

namespace VideoOS.RemoteClient.Application.UI.Offline.SignatureVerification
{
    public class RelayCommand : ICommand
    {
        private Action _action;

        public event EventHandler CanExecuteChanged;

        public RelayCommand(Action action)
        {
            this._action = action;
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            _action();
        }

        /// <summary>
        /// CanExecuteChanged is raised only through this hook, and nothing in this class calls it.
        /// </summary>
        protected virtual void OnCanExecuteChanged(EventArgs e)
        {
            CanExecuteChanged?.Invoke(this, e);
        }
    }
}
