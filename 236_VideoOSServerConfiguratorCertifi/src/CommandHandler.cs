using System;
using System.Windows.Input;

namespace VideoOS.ServerConfigurator.CertificateConfigurator.UI
{
    /// <summary>
    /// A command that runs an action while CanExecute is set.
    /// </summary>
    public class CommandHandler : ICommand
    {
        private readonly Action _action;
        private bool _canExecute = true;

        public CommandHandler(Action action)
        {
            _action = action ?? throw new ArgumentNullException(nameof(action));
        }

        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Raises CanExecuteChanged when changed, so bound buttons enable or disable themselves.
        /// </summary>
        public bool CanExecute
        {
            get => _canExecute;
            set
            {
                if (_canExecute == value) return;
                _canExecute = value;
                CanExecuteChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        bool ICommand.CanExecute(object parameter) => CanExecute;

        public void Execute(object parameter)
        {
            _action();
        }
    }
}
