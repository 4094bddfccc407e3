/*
 * Wraps a parameterless action as a WPF command that is always enabled and ignores its command
 * parameter; the profile list uses it for its add and delete commands.
 */
using System;
using System.Windows.Input;

namespace VideoOS.RemoteClient.Application.UI.PtzPresets.PatrollingViewModel
{
    public class CommandHandler : ICommand
    {
        private Action _action;

        public CommandHandler(Action action)
        {
            _action = action;
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// Handlers go straight to WPF's global requery event, so this class keeps no subscriber
        /// list.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public void Execute(object parameter)
        {
            _action();
        }
    }
}
