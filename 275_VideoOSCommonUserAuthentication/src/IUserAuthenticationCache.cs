namespace VideoOS.Common.UserAuthentication
{
    internal interface IUserAuthenticationCache : System.IDisposable
    {
        /// <summary>
        /// Gets the user cache instance.
        /// </summary>
        IUserCache UserCache { get; }

        /// <summary>
        /// Gets the credentials cache instance.
        /// </summary>
        IMemoryCacheWrapper<VMOValidationData> CredentialsCache { get; }

        /// <summary>
        /// Gets the token cache instance.
        /// </summary>
        IMemoryCacheWrapper<Token> TokenCache { get; }

        /// <summary>
        /// Gets the permission cache instance.
        /// </summary>
        IMemoryCacheWrapper<bool?> PermissionCache { get; }
    }
}
