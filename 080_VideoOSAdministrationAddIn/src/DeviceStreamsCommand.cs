/*
 * Turns a pair of delegates into a command: Execute and CanExecute pass the parameter straight to
 * them, and the bindable Enabled and Visible flags raise PropertyChanged when set.
 */
using System;

namespace VideoOS.Administration.AddIn
{
    internal sealed class DeviceStreamsCommand : IDeviceStreamsCommand
    {
        private readonly Action<object> _execute;
        private readonly Func<object, bool> _canExecute;

        private bool _enabled;
        private bool _visible;

        public event EventHandler CanExecuteChanged;
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "") =>
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));

        public bool CanExecute(object parameter)
        {
            return _canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            _execute(parameter);
        }

        /// <summary>
        /// Both delegates are required, and rejecting null here lets Execute and CanExecute call
        /// them without checks.
        /// </summary>
        public DeviceStreamsCommand(Action<object> execute, Func<object, bool> canExecute)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute ?? throw new ArgumentNullException(nameof(canExecute));
        }

        /// <summary>
        /// CanExecuteChanged is raised only here, so callers must call this whenever state read by
        /// the canExecute delegate changes.
        /// </summary>
        public void TriggerCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        public bool Enabled
        {
            get => _enabled;
            set
            {
                // Every assignment raises PropertyChanged, even when the new value equals the old
                // one.
                _enabled = value;
                OnPropertyChanged(nameof(Enabled));
            }
        }

        public bool Visible
        {
            get => _visible;
            set
            {
                _visible = value;
                OnPropertyChanged(nameof(Visible));
            }
        }
    }
}
