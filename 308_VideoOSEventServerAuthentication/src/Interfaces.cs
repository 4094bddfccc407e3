using System;


namespace VideoOS.EventServer.Authentication
{
    /// <summary>
    /// This event is called when a new user has been verified
    /// the first time, or has been removed from memory.
    /// </summary>
    public delegate void UserEventHandler(object sender, Data.UserId userID);
}


namespace VideoOS.EventServer.Authentication.Data
{
    /// <summary>
    /// Cached token keyed by TokenString and grouped by UserName. Both must stay unchanged while
    /// the token is cached.
    /// </summary>
    public interface IToken
    {
        string TokenString { get; }
        string UserName { get; }
        UserId UserID { get; }
        DateTime ExpireTime { get; }
        /// <summary>
        /// Validate if the token is expired
        /// </summary>
        bool IsExpired();
    }

    /// <summary>
    /// Numbering is explicit, so existing members must keep their values.
    /// </summary>
    public enum UserIdType
    {
        InvalidIdentity = 0,
        UnknownIdentityType = 1,
        WindowsUser = 2,
        WindowsGroup = 3,
        Role = 4,
        BasicUser = 5,
    }

    public enum ValidationType
    {
        Unknown,
        Authenticated,
        Denied,
        Error,
    }

    public enum ValidationState
    {
        Idle,
        Checking,
        Recheck,
    }
}
