using System;
using VideoOS.Common.UserAuthentication;

namespace VideoOS.LogServer.Authentication
{
    /// <summary>
    /// Authentication wrapper for validating log actions.
    /// </summary>
    internal class UserAuthenticationWrapper : IUserAuthenticationWrapper
    {
        private readonly IUserAuthentication _userAuthentication;
        private bool _disposed = false;

        /// <summary>
        /// Initializes a new instance of the <see cref="UserAuthenticationWrapper"/> class.
        /// </summary>
        /// <param name="userAuthentication">Service used for validating another user.</param>
        /// <exception cref="ArgumentNullException">If the <paramref name="userAuthentication"/> is null.</exception>
        public UserAuthenticationWrapper(IUserAuthentication userAuthentication)
        {
            _userAuthentication = userAuthentication ?? throw new ArgumentNullException(nameof(userAuthentication));
        }

        /// <summary>
        /// Validate the user with the stored credentials and check for specific permissions for the specified action.
        /// </summary>
        /// <param name="action">Log action to be performed.</param>
        /// <returns>The validated user if validation with credentials succeed.</returns>
        public IUser ValidateWithCredentials(LogAction action)
        {
            // Validation happens first, so the permission check always runs against an
            // authenticated user.
            IUser user = _userAuthentication.ValidateWithCredentials();
            CheckPermission(user, action);
            return user;
        }

        /// <summary>
        /// Validate the user with the stored credentials.
        /// </summary>
        /// <returns>The validated user if validation with credentials succeed.</returns>
        public IUser ValidateWithCredentials()
        {
            return _userAuthentication.ValidateWithCredentials();
        }


        /// <summary>
        /// Validate the user and check for specific permissions for the specified action.
        /// </summary>
        /// <param name="token">To validate, expected to be the token sent from MeltaLio Server.</param>
        /// <param name="action">Log action to be performed.</param>
        /// <returns>The validated user if validation with token succeed.</returns>
        public IUser ValidateWithToken(string token, LogAction action)
        {
            IUser user = _userAuthentication.ValidateWithToken(token);
            CheckPermission(user, action);
            return user;
        }

        /// <summary>
        /// Validate the user.
        /// </summary>
        /// <param name="token">To validate, expected to be the token sent from MeltaLio Server.</param>
        /// <returns>The validated user if validation with token succeed.</returns>
        public IUser ValidateWithToken(string token)
        {
            return _userAuthentication.ValidateWithToken(token);
        }

        /// <summary>
        /// Validate the user by its SID.
        /// </summary>
        public IUser ValidateWithSid(string sid)
        {
            return _userAuthentication.ValidateWithSid(sid);
        }

        /// <summary>
        /// Checks if a user has a permission.
        /// </summary>
        /// <param name="user">For which to check the permission. A user can be retrieved by calling <see cref="ValidateWithToken(string)"/> and <see cref="ValidateWithCredentials()"/>.</param>
        /// <param name="securityNamespace">Namespace (object type) the permission relates to.</param>
        /// <param name="permission">Permission (action) to check if the user has.</param>
        public void VerifyPermission(IUser user, string securityNamespace, string permission)
        {
            _userAuthentication.VerifyPermission(user, securityNamespace, permission);
        }

        /// <summary>
        /// Actions that map to no namespace or no permission, such as LogAction.None, only get
        /// validated and are never permission-checked.
        /// </summary>
        private void CheckPermission(IUser user, LogAction action)
        {
            string securityNamespace = SecurityAction.GetSecurityNamespace(action);
            string permission = SecurityAction.GetSecurityAction(action);

            if (!string.IsNullOrEmpty(securityNamespace) && !string.IsNullOrEmpty(permission))
            {
                // The inner service is expected to throw when the permission is missing. This
                // method returns nothing.
                _userAuthentication.VerifyPermission(user, securityNamespace, permission);
            }
        }

        /// <summary>
        /// The _disposed guard makes repeated Dispose calls dispose the wrapped service only once.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            // The wrapper owns the wrapped authentication service and disposes it with itself.
            if (disposing)
            {
                ((IDisposable)_userAuthentication).Dispose();
            }

            _disposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
        }
    }
}
