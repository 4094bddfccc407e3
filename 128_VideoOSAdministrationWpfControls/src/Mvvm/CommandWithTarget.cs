using System;
using System.Windows.Input;

namespace VideoOS.Administration.WpfControls.Mvvm
{
    /// <summary>
    /// A command that acts on one target element (the sort toggle acts on its items control) with
    /// the parameter it is executed with. It can execute once a target is set.
    /// </summary>
    public abstract class CommandWithTarget<T> : ICommand where T : class
    {
        private T m_target;

        public event EventHandler CanExecuteChanged;

        public T Target
        {
            get => m_target;
            set
            {
                if (m_target != value)
                {
                    m_target = value;
                    CanExecuteChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public bool CanExecute(object parameter)
        {
            return m_target != null;
        }

        public void Execute(object parameter)
        {
            Execute(m_target, parameter);
        }

        protected abstract void Execute(T target, object parameter);
    }
}
