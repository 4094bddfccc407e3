/*
 * Wraps a single delegate as a WPF ICommand that can always execute and hands the command
 * parameter straight to that delegate when executed.
 */
using System;
using System.Windows.Input;

namespace VideoOS.Platform.Search.Controls.Criteria
{
    internal class BaseCommand : ICommand
    {
        private readonly Action<object> _method;

        public event EventHandler CanExecuteChanged;
        public BaseCommand(Action<object> method)
        {
            _method = method;
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            _method.Invoke(parameter);
        }
    }
}
