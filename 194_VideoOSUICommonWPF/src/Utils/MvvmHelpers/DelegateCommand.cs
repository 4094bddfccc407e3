using System;
using System.Windows.Input;

namespace VideoOS.UI.Common.WPF.Utils.MvvmHelpers
{
    /// <summary>
    /// A command that runs a delegate with the command parameter; it can always execute unless a
    /// canExecute delegate says otherwise.
    /// </summary>
    public class DelegateCommand : ICommand
    {
        private readonly Action<object> _execute;
        private readonly Func<object, bool> _canExecute;

        /// <summary>
        /// The action that Execute runs (a command that wraps this one calls it).
        /// </summary>
        public Action<object> ExecuteDelegate => _execute;

        /// <summary>
        /// The condition that CanExecute asks besides the command being enabled; null when there is none.
        /// </summary>
        public Func<object, bool> CanExecuteDelegate => _canExecute;

        public DelegateCommand(Action<object> execute, Func<object, bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        /// <summary>
        /// Shared instance, disabled at creation, whose Execute does nothing (the client's (240) rows without options).
        /// </summary>
        private static readonly DelegateCommand _empty = new DelegateCommand(o => { }) { Enabled = false };

        public static DelegateCommand Empty { get { return _empty; } }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        /// <summary>
        /// Switches the command off (and on again) whatever the canExecute delegate says.
        /// </summary>
        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled != value)
                {
                    _enabled = value;
                    FireCanExecuteChanged();
                }
            }
        }

        private bool _enabled = true;

        public bool CanExecute(object parameter)
        {
            return _enabled && (_canExecute == null || _canExecute(parameter));
        }

        public void Execute(object parameter)
        {
            _execute(parameter);
        }

        /// <summary>
        /// Makes the bound controls ask <see cref="CanExecute"/> again.
        /// </summary>
        public void FireCanExecuteChanged()
        {
            CommandManager.InvalidateRequerySuggested();
        }
    }
}
