using System;

namespace VideoOS.Administration.WpfControls.Mvvm
{
    /// <summary>
    /// The wizards' command over delegates: the login's <see cref="Login.DelegateCommand"/> under the
    /// MVVM namespace that the wizards name.
    /// </summary>
    public class DelegateCommand : Login.DelegateCommand
    {
        public DelegateCommand(Action<object> execute, Func<object, bool> canExecute)
            : base(execute, canExecute)
        {
        }

        public DelegateCommand(Action<object> execute)
            : base(execute)
        {
        }
    }
}
