/*
 * ICommand built from delegates. CanExecute combines an Enabled flag with an optional predicate.
 * CanExecuteChanged handlers are stored locally and also joined to
 * CommandManager.RequerySuggested, so they fire both on WPF's global requery and on
 * FireCanExecuteChanged. LabeledDelegateCommand adds a fixed label.
 */
using System;
using System.Windows.Input;

namespace VideoOS.Administration.WpfControls.Login
{
    public class DelegateCommand : ICommand
    {
        public Action<object> ExecuteDelegate { get; private set; }

        public Func<object, bool> CanExecuteDelegate { get; private set; }

        private bool _enabled = true;

        public DelegateCommand(Action<object> execute, Func<object, bool> canExecute)
        {
            ExecuteDelegate = execute;
            CanExecuteDelegate = canExecute;
        }

        public DelegateCommand(Action<object> execute)
            : this(execute, null)
        {
        }

        public bool CanExecute(object parameter)
        {
            // Enabled takes precedence: false returns false without calling the predicate. With no
            // predicate, an enabled command can always execute.
            return _enabled && (CanExecuteDelegate == null || CanExecuteDelegate.Invoke(parameter));
        }

        private event EventHandler _canExecuteChanged;

        public event EventHandler CanExecuteChanged
        {
            // Every handler goes to both events, and remove mirrors add so the two lists stay in
            // step.
            add { _canExecuteChanged += value; CommandManager.RequerySuggested += value; }
            remove { _canExecuteChanged -= value; CommandManager.RequerySuggested -= value; }
        }

        public void Execute(object parameter)
        {
            this.ExecuteDelegate.Invoke(parameter);
        }

        /// <summary>
        /// A single shared, disabled no-op instance; setting Enabled on it changes it for every
        /// user of Empty.
        /// </summary>
        private static readonly DelegateCommand _empty = new DelegateCommand(o => { }) { Enabled = false };
        public static DelegateCommand Empty { get { return _empty; } }

        public bool Enabled
        {
            get => _enabled;
            set
            {
                // Only a real change triggers InvalidateRequerySuggested, which makes WPF raise
                // RequerySuggested and query CanExecute again.
                if (_enabled != value)
                {
                    _enabled = value;
                    CommandManager.InvalidateRequerySuggested();
                }
            }
        }

        public void FireCanExecuteChanged()
        {
            // Raises only the local event, for this command alone, not RequerySuggested.
            if (_canExecuteChanged != null)
                OnCanExecuteChanged();
        }

        protected virtual void OnCanExecuteChanged()
        {
            _canExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public class LabeledDelegateCommand : DelegateCommand, ILabeledCommand
    {
        public string Label { get; }

        public LabeledDelegateCommand(string label, Action<object> execute, Func<object, bool> canExecute)
            : base(execute, canExecute)
        {
            Label = label;
        }

        public LabeledDelegateCommand(string label, Action<object> execute)
            : this(label, execute, null)
        {
        }
    }
}
