namespace VideoOS.Platform.SDK.Config
{
    /// <summary>
    /// Polls the servers of the registered user contexts for configuration changes.
    /// </summary>
    internal interface IQueryConfigurationChanges
    {
        bool Enabled { get; set; }
        int ConfigurationRefreshIntervalInMs { get; set; }
        void AddUserContext(UserContext userContext);
        void RemoveUserContext(UserContext userContext);
        void InvalidateData(UserContext userContext);
        int UserContextCount { get; }
        bool StartQuery(bool updateLoginState);
        void StopQuery(bool updateLoginState);
    }
}
