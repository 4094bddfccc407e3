namespace VideoOS.Common.UserAuthentication
{
    /// <summary>
    /// Represents a cache of logged-on users; raises events when users are logged on to or logged off from the cache.
    /// </summary>
    public interface IUserCache : System.IDisposable
    {
        /// <summary>
        /// Add or update the specified user in the User cache
        /// </summary>
        void AddOrUpdateUser(IUser user);
        /// <summary>
        /// Gets a specific user from the User Cache.
        /// </summary>
        IUser GetUser(string sid);
        /// <summary>
        /// Notification event that indicates that a new User has been logged on to the cache
        /// </summary>
        event System.EventHandler<UserEventArgs> UserLogOnEvent;
        /// <summary>
        /// Notification event that indicates that a User has been logged off from the cache
        /// </summary>
        event System.EventHandler<UserEventArgs> UserLogOffEvent;
    }
}
