using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace VideoOS.LPR.Plugin.Client.LPRWorkspace.ViewModels
{
    /// <summary>
    /// Delegate Command Class.
    /// </summary>
    public class DelegateCommand : ICommand
    {
        /// <summary>
        /// With no predicate the command is always enabled.
        /// </summary>
        private readonly Predicate<object> _canExecute;
        private readonly Action<object> _execute;

        /// <summary>
        /// Initializes a new instance of the <see cref="DelegateCommand"/> class.
        /// </summary>
        /// <param name="execute">Action.</param>
        public DelegateCommand(Action<object> execute)
            : this(execute, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DelegateCommand"/> class.
        /// </summary>
        /// <param name="execute">Action.</param>
        /// <param name="canExecute">Predicate</param>
        public DelegateCommand(Action<object> execute, Predicate<object> canExecute)
        {
            // execute is not checked here; Execute calls it directly, so it must not be null.
            _execute = execute;
            _canExecute = canExecute;
        }

        /// <summary>
        /// Event Handler
        /// </summary>
        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Can Execute the command method.
        /// </summary>
        /// <param name="parameter">Parameter.</param>
        /// <returns>bool.</returns>
        public bool CanExecute(object parameter)
        {
            if (_canExecute == null)
            {
                return true;
            }

            return _canExecute(parameter);
        }

        /// <summary>
        /// Execute the command method.
        /// </summary>
        /// <param name="parameter">Parameter.</param>
        public void Execute(object parameter)
        {
            _execute(parameter);
        }

        /// <summary>
        /// Raise CanExecutechanged
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate")]
        public void RaiseCanExecuteChanged()
        {
            // Without subscribers the event is null and invoking it would throw. Call this
            // whenever the predicate's inputs change, because bound controls re-query CanExecute
            // when this event fires.
            if (CanExecuteChanged != null)
            {
                CanExecuteChanged(this, EventArgs.Empty);
            }
        }
    }
}
