using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.Interfaces;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Utilities.Database.KeyManagement.PasswordProvider;
using VideoOS.Mobile.CommonUtilities;

namespace VideoOS.Mobile.KeyManagement
{
    using Log = VideoOS.Mobile.Portable.Log.Log;

    /// <summary>
    /// Repository for storing credentials as used by VideoOS.Mobile.
    /// Required information is password for VideoOS user account and access control user account.
    /// Password for VideoOS user account is mandatory and is used to encrypt shared secret. Shared secret is unique per deployment.
    /// </summary>
    public class PasswordManager : IPasswordManager, IControl
    {
        #region  Private Fields and Contstatns

        /// <summary>
        /// Both folders sit under the company and mobile-server name folders, so the current and
        /// previous passwords are kept in separate stores that never overwrite each other.
        /// </summary>
        private const string PasswordFolder = "KeyManagement";          
        private const string OldPasswordFolder = "KeyManagemen_old";    
        private const string PasswordFile = "C85D2CE0-2C7D-4F1B-B479-1CD0E12D20DF.txt";
        private const string OldPasswordFile = "F8E1C6BA-64C8-4861-995E-7E9E9C67A7D1.txt";


        /// <summary>
        /// Holds the password currently written to storage; it is replaced by SetPassword and
        /// ChangePassword.
        /// </summary>
        private readonly IPasswordProvider _passwordProvider;
        /// <summary>
        /// Holds the password still in effect in the system while a change is pending; its presence
        /// is what HasPendingPasswordChange reports.
        /// </summary>
        private readonly IPasswordProvider _oldPasswordProvider;
        /// <summary>
        /// Set by Start and cleared only when OnPasswordChanging finishes, so repeated Start calls
        /// launch at most one notification run.
        /// </summary>
        private bool _changeInProgress;
        
        /// <summary>
        /// Global instance of PasswordManager.
        /// </summary>
        public static IPasswordManager Instance = new PasswordManager();
        
        private readonly List<IPasswordChangeSubscriber> _subscribers = new List<IPasswordChangeSubscriber>(); 
        private readonly object _lockObject = new object();

        #endregion

        /// <summary>
        /// Private so that all callers share the single Instance and therefore the same stores and
        /// subscriber list.
        /// </summary>
        private PasswordManager()
        {
            var saveDir = System.IO.Path.Combine(OemResources.Instance.CompanyNameShort, OemResources.Instance.MobileServerApplicationNameShort, PasswordFolder );
            var oldSaveDir = System.IO.Path.Combine(OemResources.Instance.CompanyNameShort, OemResources.Instance.MobileServerApplicationNameShort, OldPasswordFolder );
            _passwordProvider = new VideoOS.Utilities.Database.KeyManagement.PasswordProvider.FilePasswordProvider(saveDir, PasswordFile, true);
            _oldPasswordProvider = new VideoOS.Utilities.Database.KeyManagement.PasswordProvider.FilePasswordProvider(oldSaveDir, OldPasswordFile, false);
        }

        /// <summary>
        /// check if password was saved to password storage previously.
        /// </summary>
        /// <returns>true if password was stored in password storage, or false if not.</returns>
        public bool HasPassword()
        {
            return _passwordProvider.HasPassword();
        }

        /// <summary>
        /// Read the password from the password storage when the password was stored before, otherwise the returned string will be equal to String.Empty.  
        /// </summary>
        /// <returns>The password, or String.Empty if it is empty.</returns>
        public string ReadPassword()
        {
            return _passwordProvider.ReadPassword();
        }

        /// <summary>
        /// Creates a new account in the password storage.
        /// </summary>
        /// <param name="password">The password that is the user defined password.</param>
        /// <param name="accountName">The name of the account that the password belongs to.</param>
        public void SetPassword(string password, string accountName)
        {
            // The new password is written before the old copy is removed, so a failure between the
            // two steps leaves a pending change rather than no password.
            _passwordProvider.WritePassword(password, accountName);

            if (_oldPasswordProvider.HasPassword())
            {
                // Clear the old password 
                _oldPasswordProvider.DeletePassword();
            }
        }

        /// <summary>
        /// Check if a password have been changed since last Mobile Server start up
        /// </summary>
        /// <returns>true if password should be changed back in the system.</returns>
        public bool HasPendingPasswordChange()
        {
            return _oldPasswordProvider.HasPassword();
        }

        /// <summary>
        /// Read the old password from the password storage when the password was stored before, otherwise the returned string will be equal to String.Empty.
        /// </summary>
        /// <returns>The password, or String.Empty if it is empty.</returns>
        public string ReadOldPassword()
        {
            return _oldPasswordProvider.ReadPassword();
        }

        /// <summary>
        /// Save a new password in the password storage. If a previous stored password exist,
        /// it will be stored in a spearate area.
        /// </summary>
        /// <param name="password">The password that is the user defined password.</param>
        /// <param name="accountName">The name of the account that the password belongs to.</param>
        public PasswordChangeStatus ChangePassword(string password, string accountName)
        {
            if (HasPendingPasswordChange())
            {
                // A new password can not be changed
                // before the old password have been successfully changed in the system (SetPassword called)
                // because the stored 'OldPassword' is the password that is in effect in the system.
                return PasswordChangeStatus.Ignored;
            }
            // On first use there is nothing to keep, so no pending change is recorded and Start
            // will not notify subscribers.
            if (HasPassword())
            {
                // The old password is save in its only area if not empty
                _oldPasswordProvider.WritePassword(ReadPassword(), accountName);
            }

            _passwordProvider.WritePassword(password, accountName);

            return PasswordChangeStatus.Changed;
        }

        /// <summary>
        /// Removes the password from the password storage.
        /// </summary>
        public void DeletePassword()
        {
            if (_passwordProvider.HasPassword())
                _passwordProvider.DeletePassword();
            if (_oldPasswordProvider.HasPassword())
                _oldPasswordProvider.DeletePassword();
        }

        /// <summary>
        /// Register IPasswordChangeSubscriber object.
        /// </summary>
        /// <param name="subscriber">IPasswordChangeSubscriber object</param>
        public void RegisterForPasswordChange(IPasswordChangeSubscriber subscriber)
        {
            lock (_lockObject)
            {
                _subscribers.Add(subscriber);
            }
        }

        /// <summary>
        /// Un-register IPasswordChangeSubscriber object.
        /// </summary>
        /// <param name="subscriber">IPasswordChangeSubscriber object</param>
        public void UnRegisterForPasswordChange(IPasswordChangeSubscriber subscriber)
        {
            lock (_lockObject)
            {
                _subscribers.Remove(subscriber);
            }
        }

        /// <summary>
        /// Runs on a background task started by Start. The old password is deleted only after every
        /// subscriber has returned, so a crash mid-notification leaves the change pending for the
        /// next Start.
        /// </summary>
        private void OnPasswordChanging()
        {
            try
            {
                IEnumerable<IPasswordChangeSubscriber> subscribers;
                lock (_lockObject)
                {
                   // Copies the list under the lock so subscribers can register or unregister
                   // while notifications run.
                   subscribers = new List<IPasswordChangeSubscriber>(_subscribers);
                }

                List<Task> tasks = new List<Task>();
                subscribers.Foreach(s =>
                    tasks.Add(Task.Factory.StartNew(() =>
                    {
                        try
                        {
                            // A subscriber that throws is logged; it does not stop the others, but
                            // it keeps the old password so a later Start can retry.
                            s.PasswordChanged(_passwordProvider.ReadPassword(), _oldPasswordProvider.ReadPassword());
                        }
                        catch (Exception e)
                        {
                            Log.Exception(e);
                            throw;
                        }
                    }))
                );
                Task.WaitAll(tasks.ToArray());
                _oldPasswordProvider.DeletePassword();
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
            }

            // Reset even when an exception occurred, so a later Start can retry while the old
            // password still exists.
            _changeInProgress = false;
        }

        #region IControl interface implementation

        /// <summary>
        /// Start execution method.
        /// </summary>
        public void Start()
        {
            if (HasPendingPasswordChange() && !_changeInProgress)
            {
                _changeInProgress = true;
                Task.Factory.StartNew(OnPasswordChanging);
            }
        }

        /// <summary>
        /// Stop execution method.
        /// </summary>
        public void Stop()
        {}

        #endregion
    }
}
