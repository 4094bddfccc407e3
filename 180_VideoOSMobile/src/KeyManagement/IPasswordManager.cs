namespace VideoOS.Mobile.KeyManagement
{
    /// <summary>
    /// Ignored is the first member, value 0, so a default status means no change was made.
    /// </summary>
    public enum PasswordChangeStatus
    {
        Ignored,
        /// <summary>
        /// Returned by ChangePassword when the stored password was actually replaced.
        /// </summary>
        Changed
    }

    /// <summary>
    /// Interface to get notified when password is changed
    /// </summary>
    public interface IPasswordChangeSubscriber
    {
        /// <summary>
        /// Notification function so the subscriber is informed when the password is successfully changed
        /// </summary>
        /// <param name="newPassword">New password</param>
        /// <param name="oldPassword">Old password</param>
        void PasswordChanged(string newPassword, string oldPassword);
    }

    /// <summary>
    /// Interface to access the locally stored encryption password
    /// </summary>
    public interface IPasswordManager
    {
        /// <summary>
        /// Return true if password is saved
        /// </summary>
        /// <returns>True if password is stored</returns>
        bool HasPassword();

        /// <summary>
        /// Return the locally saved password.
        /// </summary>
        /// <returns>Password</returns>
        string ReadPassword();

        /// <summary>
        /// Save the local password and return the status. 
        /// 
        /// NOTE!!! Throws exception if save fails!
        /// </summary>
        /// <param name="password">Password to save</param>
        /// <param name="accountName">accountName to save</param>
        void SetPassword(string password, string accountName);

        /// <summary>
        /// Return true if there has been a successful change of the password from an SDK user.
        /// After this call, it is not pending anymore.
        /// </summary>
        /// <returns>True if password is changed and no other code has checked for it</returns>
        bool HasPendingPasswordChange();

        /// <summary>
        /// Retrieve the old password
        /// </summary>
        /// <returns>Old password</returns>
        string ReadOldPassword();

        /// <summary>
        /// Change the password and return the status
        /// 
        /// NOTE!!! Throws exception if save fails!
        /// </summary>
        /// <param name="password">The new password</param>
        /// <param name="accountName">Account name of the new password</param>
        PasswordChangeStatus ChangePassword(string password, string accountName);

        /// <summary>
        /// Delete the password and return the status.
        /// 
        /// NOTE!!! Throws exception if save fails!
        /// </summary>
        void DeletePassword();

        /// <summary>
        /// Register for change password notifications
        /// </summary>
        /// <param name="subscriber">The subscriber</param>
        void RegisterForPasswordChange(IPasswordChangeSubscriber subscriber);

        /// <summary>
        /// Unregister for change password notifications
        /// </summary>
        /// <param name="subscriber">The subscriber</param>
        void UnRegisterForPasswordChange(IPasswordChangeSubscriber subscriber);
    }
}
