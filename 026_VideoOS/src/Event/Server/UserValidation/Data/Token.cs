/*
 * Pairs an issued token string with the user it belongs to and fixes its expiry at construction to
 * 300000 ms (five minutes) after the current UTC time. IsExpired compares the current UTC clock
 * against that fixed instant, and nothing ever extends it.
 */
using System;
using System.Security.Principal;
using System.ServiceModel;

namespace VideoOS.Event.Server.UserValidation.Data
{
    public class Token: IToken
    {
        private string _tokenString;
        private UserId _userID;
        private DateTime _expireTime = DateTime.MaxValue;
        private readonly int TOKEN_EXPERATION_TIME = 300000; //5 min

        public Token(string tokenString, UserId userID)
        {
            _tokenString = tokenString;
            _userID = userID;
            _expireTime = DateTime.UtcNow.AddMilliseconds(TOKEN_EXPERATION_TIME);
        }

        public string TokenString 
        { 
            get { return _tokenString;} 
        }

        public string UserName 
        { 
            get { return _userID.Name; } 
        }

        public UserId UserID { 
            get { return _userID; } 
        }
        
        public DateTime ExpireTime 
        { 
            get { return _expireTime; } 
        }

        public bool IsExpired()
        {
            // Strictly greater, so at the exact expiry instant the token still counts as valid;
            // both sides are UTC, so local time zone changes do not matter.
            if (DateTime.UtcNow > ExpireTime)
            {
                return true;
            }

            return false;            
        }

       
    }
}
