/*
 * Wraps an Action as an ICommand and ignores the command parameter; CanExecute is true when no
 * predicate is given.
 */
using System;
using System.Windows.Input;

namespace VideoOS.RemoteClient.Application.UI.Help
{
    public class RelayCommand : ICommand
    {
        private readonly Action _execute;
        private readonly Func<bool> _canExecute;

        public RelayCommand(Action execute, Func<bool> canExecute = null)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
        }

        public bool CanExecute(object parameter) => _canExecute?.Invoke() ?? true;
        public void Execute(object parameter) => _execute();
        public event EventHandler CanExecuteChanged
        {
            // Change notifications come from CommandManager.RequerySuggested, so WPF re-evaluates
            // CanExecute on its own requery events.
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }
    }
}
