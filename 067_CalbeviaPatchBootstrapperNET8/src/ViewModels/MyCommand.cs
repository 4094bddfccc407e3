/*
 * Provides minimal ICommand wrappers around a delegate: one is generic over the parameter type and
 * one ignores the parameter. CanExecute returns the flag fixed at construction and
 * CanExecuteChanged is never raised, so the enabled state a binding sees cannot change afterwards.
 * A null delegate makes Execute do nothing.
 */
using System;
using System.Windows.Input;

namespace Calbevia.Patch.Bootstrapper.NET8.ViewModels
{
    public class MyCommand<T> : ICommand
    {
        public event EventHandler CanExecuteChanged;

        private readonly Action<T> _executeAction;
        private readonly bool _canExecute;
        
        public MyCommand(Action<T> executeAction, bool canExecute = true)
        {
            _executeAction = executeAction;
            _canExecute = canExecute;
        }

        public bool CanExecute(object parameter)
        {
            return _canExecute;
        }

        public void Execute(object parameter)
        {
            // The parameter is cast to T, so for a value-type T a null parameter makes the
            // unboxing cast throw.
            _executeAction?.Invoke((T)parameter);
        }
    }
    
    public class MyCommand : ICommand
    {
        public event EventHandler CanExecuteChanged;
        
        private readonly Action _executeAction;
        private readonly bool _canExecute;
        
        public MyCommand(Action executeAction, bool canExecute = true)
        {
            _executeAction = executeAction;
            _canExecute = canExecute;
        }

        public bool CanExecute(object parameter)
        {
            return _canExecute;
        }

        public void Execute(object parameter)
        {
            _executeAction?.Invoke();
        }
    }
}
