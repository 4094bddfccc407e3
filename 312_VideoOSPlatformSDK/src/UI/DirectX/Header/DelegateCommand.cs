using System;
using System.Windows.Input;

namespace VideoOS.Platform.SDK.UI.DirectX.Header
{
    /// <summary>
    /// Simple ICommand implementation with delegates. 
    /// Simply pass in the Execute and (optinally) the CanExecute delegate to get a functioning ICommand object.
    /// </summary>	
    internal class DelegateCommand : ICommand
    {
        // The event is not called by us but the WPF 
        // subsystem to determine the state of the command
        #region ICommand Members


        // delegates
        public Action<object> ExecuteDelegate { get; private set; }
        /// <summary>
        /// Null means the command is always allowed, subject only to Enabled.
        /// </summary>
        public Func<object, bool> CanExecuteDelegate { get; private set; }


        // event handler
        private event EventHandler _canExecuteChanged;
        /// <summary>
        /// Create a new delegate command.
        /// </summary>
        /// <param name="execute">Execution logic</param>
        /// <param name="canExecute">CanExecute logic</param>
        /// <example><code>Command = new DelegateCommand(CommandMethod, CanCommandMethod)</code></example>
        public DelegateCommand(Action<object> execute, Func<object, bool> canExecute)
        {
            this.ExecuteDelegate = execute;
            this.CanExecuteDelegate = canExecute;
        }


        /// <summary>
        /// Create a new delegate command.
        /// </summary>
        /// <param name="execute">Execution logic</param>
        /// <example><code>Command = new DelegateCommand(CommandMethod)</code></example>
        public DelegateCommand(Action<object> execute)
            : this(execute, null)
        {
        }

        private bool _enabled = true;

        /// <summary>
        /// Checks whether the Execute delegate can be executed.
        /// </summary>
        /// <returns>True if command can execute. (E.g. Enabled == true and the CanExecuteDelegate also allows execution)</returns>
        public bool CanExecute(object parameter)
        {
            // Disabled overrides the delegate: Enabled false always gives false.
            return _enabled && (CanExecuteDelegate == null || CanExecuteDelegate(parameter));
        }


        /// <summary>
        /// Eventhandler thats attached to the CanExecuteChanged eventhandler
        /// on the CommandManager.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            // Handlers are added both to the local event and to CommandManager.RequerySuggested,
            // so they fire on an explicit FireCanExecuteChanged and on WPF's general requery.
            // CommandManager holds those handlers weakly, so callers must keep them referenced.
            add
            {
                this._canExecuteChanged += value;
                CommandManager.RequerySuggested += value;
            }
            remove
            {
                this._canExecuteChanged -= value;
                CommandManager.RequerySuggested -= value;
            }
        }
        /// <summary>
        /// Does not check CanExecute first; a direct call runs the delegate even when disabled.
        /// </summary>
        public void Execute(object parameter)
        {
            this.ExecuteDelegate(parameter);
        }
        #endregion

        /// <summary>
        /// Forces the command manager to raise the CanExecuteChanged eventhandler.
        /// </summary>
        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                // Requery is requested only on an actual change, which makes every command
                // re-evaluate CanExecute.
                if (_enabled != value)
                {
                    _enabled = value;
                    CommandManager.InvalidateRequerySuggested();
                }
            }
        }

        /// <summary>
        /// A shared command that is never enabled, usable as a placeholder binding; setting Enabled
        /// on it affects every user.
        /// </summary>
        private static readonly DelegateCommand _empty = new DelegateCommand(o => { }) { Enabled = false };

        public static DelegateCommand Empty { get { return _empty; } }

        /// <summary>
        /// Raises the CanExecuteChanged event if anyone is subscribed to it.
        /// </summary>
        public void FireCanExecuteChanged()
        {
            // Raises only the local subscribers, without going through CommandManager.
            if (_canExecuteChanged != null)
                OnCanExecuteChanged();
        }

        /// <summary>
        /// Method used to raise the CanExecuteChanged event
        /// to indicate that the return value of the CanExecute
        /// method has changed.
        /// </summary>
        protected virtual void OnCanExecuteChanged()
        {
            this._canExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
