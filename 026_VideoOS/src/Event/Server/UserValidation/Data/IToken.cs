using System;

namespace VideoOS.Event.Server.UserValidation.Data
{
    /// <summary>
    /// Describes a Token.
    /// </summary>
    public interface IToken
    {
        /// <summary>
        /// Get the string representation of the Token.
        /// </summary>
        string TokenString { get; }
        /// <summary>
        /// User name of the user who receives the token.
        /// </summary>
        string UserName { get; }
        /// <summary>
        /// Id of the user who receives the token.
        /// </summary>
        UserId UserID { get; }
        /// <summary>
        /// Expiration time of the token.
        /// </summary>
        DateTime ExpireTime { get; }
        /// <summary>
        /// Is the token expired?
        /// </summary>
        /// <returns>True if the token has expired</returns>
        bool IsExpired();
    }
}
