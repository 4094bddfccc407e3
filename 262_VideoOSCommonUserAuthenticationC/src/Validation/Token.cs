/*
 * Pairs a raw token string with the user it was validated as, for storage in the token cache; both
 * values are required and fixed at construction.
 */
using System;
using VideoOS.Common.UserAuthenticationCache.User;

namespace VideoOS.Common.UserAuthenticationCache.Validation
{
    class Token
    {
        public string TokenString { get; }
        public IUser User { get; }

        public Token(string tokenString, IUser user)
        {
            if (tokenString == null)
            {
                throw new ArgumentNullException(nameof(tokenString));
            }
            if (user == null)
            {
                throw new ArgumentNullException(nameof(user));
            }

            TokenString = tokenString;
            User = user;
        }
    }
}
