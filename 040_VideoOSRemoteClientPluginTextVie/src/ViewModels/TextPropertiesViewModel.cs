/*
 * Backs the text properties panel with one command that opens the editor for the wrapped item.
 * UpdateEvent is raised only when the user accepts the edit, so listeners mark the item modified
 * only for real changes.
 */
using System;
using System.Windows.Input;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Plugin.TextViewItem.ViewModels
{
    public class TextPropertiesViewModel
    {
        private DelegateCommand _launchEditorCommand;
        private TextViewItem _textViewItem;

        public TextPropertiesViewModel(TextViewItem textViewItem)
        {
            _textViewItem = textViewItem;
            // The command parameter is ignored.
            _launchEditorCommand = new DelegateCommand(_ => OnLaunchEditorCommand());
        }

        public ICommand LaunchEditorCommand
        {
            get
            {
                return _launchEditorCommand;
            }
        }

        private void OnLaunchEditorCommand()
        {
            if (TextEditorLauncher.EditExistingText(_textViewItem))
            {
                FireUpdateEvent();
            }
        }

        public event EventHandler UpdateEvent;

        /// <summary>
        /// The null-conditional call does nothing when no handler is attached.
        /// </summary>
        protected virtual void FireUpdateEvent()
        {
            UpdateEvent?.Invoke(this, new EventArgs());
        }
    }
}
