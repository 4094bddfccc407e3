using VideoOS.Common.UserAuthentication;

namespace VideoOS.EventServer.Security.AuthorizationFetcher
{
    /// <summary>
    /// Keeps per-user item rights in step with the configuration server; Start must run before
    /// users are added, and Close ends all fetching.
    /// </summary>
    public interface IItemAuthorizationFetcher
    {
        /// <summary>
        /// Start authorization fetching. Sync item db with configuration backup server
        /// </summary>
        void Start();

        /// <summary>
        /// Close fetcher
        /// </summary>
        void Close();

        /// <summary>
        /// Add user to the observation list. Start user item sync and authorization
        /// </summary>
        /// <param name="user">The user to observe.</param>
        void AddUser(IUser user);

        /// <summary>
        /// Remove from the observation list. Stop user item sync and authorization
        /// </summary>
        /// <param name="user">The user to stop observe.</param>
        void RemoveUser(IUser user);
    }
}
