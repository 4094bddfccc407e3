/*
 * Stores one saved login per server; RootObject wraps the list that is serialized to and from
 * JSON.
 */
using System.Collections.Generic;

namespace Lanmerel.Keep.Windows.Plugins.Calbevia
{
    public class UserCredentials
    {
        #region Properties

        public string Server { get; set; }
        public string Authentication { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }

        /// <summary>
        /// The list starts empty, so a new RootObject can be added to at once.
        /// </summary>
        public class RootObject
        {
            public List<UserCredentials> UserCredentials { get; set; } = new List<UserCredentials>();
        }

        #endregion
    }
}
