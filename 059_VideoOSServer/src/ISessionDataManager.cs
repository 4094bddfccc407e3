namespace VideoOS.Server
{
    /// <summary>
    /// Storage of session data.
    /// </summary>
    internal interface ISessionDataManager
    {
        /// <summary>
        /// Stores the specified session data.
        /// </summary>
        /// <param name="sessionData">The session data.</param>
        void Store(SessionData sessionData);

        /// <summary>
        /// Queries the session data by its id.
        /// </summary>
        /// <param name="sessionDataId">The session data id.</param>
        /// <returns>The session data found.</returns>
        SessionData Query(long sessionDataId);

        /// <summary>
        /// Removes the specified session data.
        /// </summary>
        /// <param name="sessionData">The session data.</param>
        void Remove(SessionData sessionData);
    }
}
