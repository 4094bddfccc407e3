namespace VideoOS.Mobile.KeyManagement
{
    /// <summary>
    /// Interface which is able to retrieve a key
    /// </summary>
    public interface IKeyProvider
    {
        /// <summary>
        /// Return the key from locally saved password.
        /// </summary>
        byte[] GetKey();

        /// <summary>
        /// Return the key from locally saved password or create and save a new random password.
        /// 
        /// Note!!! Warning should be shown to the user if a new password is created!!!
        /// </summary>
        byte[] GetOrCreateKey();
    }
    /// <summary>
    /// Interface which can be used when the master password is changed
    /// </summary>
    public interface IKeyUpdater
    {
        /// <summary>
        /// Arguments come as new password first, then old, in the same order as
        /// IPasswordChangeSubscriber. Swapping them would hand the old password where the new one
        /// is expected.
        /// </summary>
        void PasswordChanged(string newPassword, string oldPassword);
    }
}
