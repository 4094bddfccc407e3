/*
 * Passes a password change to a list of key updaters as a sync action. Initialize must store the
 * new and old passwords before DoAction runs, and DoAction calls every updater in list order; the
 * pre and post steps do nothing.
 */
using System.Collections.Generic;
using VideoOS.Mobile.KeyManagement;

namespace VideoOS.Mobile.Server.Service.Export.Common
{
    /// <summary>
    /// Re-keys the entry files of the exports and investigations after the key password changed.
    /// </summary>
    internal class ChangeKeyAction : ISyncAction
    {
        private readonly List<IKeyUpdater> _keyUpdaters;
        private string _newPassword;
        private string _oldPassword;

        public ChangeKeyAction(List<IKeyUpdater> keyUpdaters)
        {
            _keyUpdaters = keyUpdaters;
        }

        public void Initialize(string newPassword, string oldPassword)
        {
            _newPassword = newPassword;
            _oldPassword = oldPassword;
        }

        public void PreActionStep()
        {
        }

        public void DoAction()
        {
            // An exception from one updater stops the loop, so the updaters after it are not
            // called.
            _keyUpdaters.ForEach(keyUpdater => keyUpdater.PasswordChanged(_newPassword, _oldPassword));
        }

        public void PostActionStep()
        {
        }
    }
}
