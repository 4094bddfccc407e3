namespace VideoOS.Common.UserAuthentication
{
    using System;
    using System.Threading.Tasks;

    /// <summary>
    /// Interface that represent the public methods of the UserAuthentication class.
    /// </summary>
    public interface IUserAuthenticationAsync : IDisposable
    {
        /// <summary>
        /// Validates a user with the user's (what should be a) windows username and password.
        /// </summary>
        Task<IUser> ValidateWithCredentialsAsync();

        /// <summary>
        /// Validates a user with a token.
        /// </summary>
        /// <returns>Returns a user object on successful validation, otherwise null.</returns>
        Task<IUser> ValidateWithTokenAsync(string token);

        /// <summary>
        /// Validates a user with the user's (what should be a) sid string, using LogonUser.
        /// </summary>
        /// <returns>Returns a user object on successful validation, otherwise null.</returns>
        Task<IUser> ValidateWithSidAsync(string sid);
    }
}
