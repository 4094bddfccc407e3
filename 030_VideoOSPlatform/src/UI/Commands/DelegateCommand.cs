/*
 * ICommand that runs a supplied action with the command parameter. It reports whether it can
 * execute only from an IsEnabled flag and ignores the parameter when doing so.
 */
using System;
using System.Windows.Input;

namespace VideoOS.Platform.UI.Commands
{
    internal class DelegateCommand : ICommand
    {
        private readonly Action<object> _execute;

        public event EventHandler CanExecuteChanged;
        private bool __isEnabled = true;

        public DelegateCommand(Action<object> execute)
        {
            _execute = execute;
        }

        public bool IsEnabled
        {
            get { return __isEnabled; }
            set
            {
                // CanExecuteChanged is raised only on a real change, so assigning the current
                // value again raises nothing.
                if (__isEnabled != value)
                {
                    __isEnabled = value;
                    CanExecuteChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public bool CanExecute(object parameter)
        {
            return IsEnabled;
        }

        public void Execute(object parameter)
        {
            _execute(parameter);
        }
    }
}
