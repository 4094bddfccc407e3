/*
 * Pairs a token string with the user it resolved to, and sets an expiry ten minutes after creation
 * in UTC. The members only read these values, and IsExpired compares the current UTC time against
 * the stored expiry.
 */
using System;
using System.Security.Principal;
namespace VideoOS.EventServer.Authentication.Data
{
    public class Token : IToken
    {
        private string _tokenString;
        private UserId _userID;
        private DateTime _expireTime = DateTime.MaxValue;
        /// <summary>
        /// 10 * 60 * 1000 = 600,000 ms, which is ten minutes. For example, a token created at
        /// 12:00:00 UTC expires after 12:10:00 UTC.
        /// </summary>
        private readonly double _token_expration_time = 10 * 60 * 1000;

        public Token(string tokenString, UserId userID)
        {
            _tokenString = tokenString;
            _userID = userID;
            _expireTime = DateTime.UtcNow.AddMilliseconds(_token_expration_time);
        }

        #region IToken Members

        public string TokenString
        {
            get { return _tokenString; }
        }

        public string UserName
        {
            get { return _userID.Name; }
        }

        public UserId UserID
        {
            get { return _userID; }
        }

        public DateTime ExpireTime
        {
            get { return _expireTime; }
        }

        public bool IsExpired()
        {
            // The test is strictly greater than, so at exactly ExpireTime the token still counts
            // as valid.
            if (DateTime.UtcNow > ExpireTime)
                return true;
            return false;
        }

        #endregion
    }
}
