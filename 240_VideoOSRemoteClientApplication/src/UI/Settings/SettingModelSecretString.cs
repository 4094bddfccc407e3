/*
 * Binds a secret string option to a PasswordBox through two commands, since PasswordBox.Password
 * cannot be data-bound. When the box loads, the stored value goes into it, and each change copies
 * the box's password back into SelectedValue. The option is written from there, and follow-server
 * is switched off.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Application.UI.Settings
{
    /// <summary>
    /// Provides access to the underlying <see cref="SecretStringOption"/>
    /// so it can be bound to a WPF panel.
    /// </summary>
    public class SettingModelSecretString : SettingModelBase
    {
        /// <summary>
        /// Null if the option is not a SecretStringOption.
        /// </summary>
        private SecretStringOption SecretStringOption => OptionBase as SecretStringOption;

        /// <summary>
        /// Runs with the PasswordBox as its parameter; any other parameter reaches the handler as
        /// null.
        /// </summary>
        public ICommand PasswordBoxLoadedCommand { get; private set; }

        public ICommand PasswordBoxChangedCommand { get; private set; }

        string _selectedValue = "";
        public string SelectedValue
        {
            get
            {
                return _selectedValue;
            }
            set
            {
                // Unchanged text does nothing, so the change command fired by the box does not
                // write again.
                if (!_selectedValue.Equals(value))
                {
                    _selectedValue = value;
                    FollowServer = false;
                    FirePropertyChanged(nameof(SelectedValue));
                    // Writes the new text to the option on every change.
                    SecretStringOption.SetValue(value);
                }
            }
        }

        public SettingModelSecretString(SecretStringOption option) : base(option)
        {
            _selectedValue = option.Value;
            PasswordBoxLoadedCommand = new DelegateCommand((param => PasswordBoxLoaded(param as PasswordBox)));
            PasswordBoxChangedCommand = new DelegateCommand((param => PasswordBoxChanged(param as PasswordBox)));
        }

        protected override void ResetSelectedValue()
        {
            // Setting SelectedValue here also writes the server value to the option.
            SelectedValue = SecretStringOption.ServerValue.ToString();
        }

        private void PasswordBoxLoaded(PasswordBox passwordBox)
        {
            // Fills the box from the model, which is the only route from model to view.
            passwordBox.Password = SelectedValue;
        }

        private void PasswordBoxChanged(PasswordBox passwordBox)
        {
            // Copies every edit in the box back to the model, and from there to the option.
            SelectedValue = passwordBox.Password;
        }
    }

}
