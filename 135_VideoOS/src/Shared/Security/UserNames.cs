using System;
using System.Collections;

namespace VideoOS.Shared.Security
{
    /// <summary>
    /// List of already defined Windows Users - indexed by DomainUserName
    /// </summary>
    internal class UserNames : DictionaryBase
    {
        /// <summary>
        /// Add an existing User to the list
        /// </summary>
        /// <param name="key"></param>
        /// <param name="user"></param>
        public void Add(string key, User user)
        {
            // The key is stored as given, while Contains and the indexer trim their argument, so
            // callers must pass an already trimmed key.
            Dictionary.Add(key, user);
        }
        /// <summary>
        /// Remove an identified user
        /// </summary>
        /// <param name="key"></param>
        public void Remove(string key)
        {
            Dictionary.Remove(key);
        }
        /// <summary>
        /// The Keys
        /// </summary>
        public ICollection Keys
        {
            get
            {
                return Dictionary.Keys;
            }
        }
        /// <summary>
        /// The Values
        /// </summary>
        public ICollection Values
        {
            get
            {
                return Dictionary.Values;
            }
        }
        /// <summary>
        /// Does the list contain a record with the identified User name?
        /// </summary>
        /// <param name="domainUserName"></param>
        /// <returns></returns>
        public bool Contains(string domainUserName)
        {
            // A null user name throws from Trim.
            return Dictionary.Contains(domainUserName.Trim());
        }
        /// <summary>
        /// Indexerd by Domain user name
        /// </summary>
        /// <param name="domainUserName"></param>
        /// <returns></returns>
        public User this[string domainUserName]
        {
            get
            {
                return (User)Dictionary[domainUserName.Trim()];
            }
        }
    }
}
