/*
 * Wraps a parameterless action as a WPF command that ignores its parameter.
 */
using System;
using System.Windows.Input;

namespace VideoOS.Common.Help.UI
{
    /// <summary>
    /// A command that runs an action; it can always execute.
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action _execute;

        public RelayCommand(Action execute)
        {
            // Null is rejected here, so Execute never needs to check.
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
        }

        /// <summary>
        /// Handlers are dropped instead of stored: CanExecute never changes, so there is never a
        /// change to raise.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            _execute();
        }
    }
}
