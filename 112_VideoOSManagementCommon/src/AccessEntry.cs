/*
 * Holds one access entry, pairing an action id and a security identifier string with a flag that
 * says whether that action is denied. All three values are marked as data members for
 * data-contract serialization.
 */
using System.Runtime.Serialization;

namespace VideoOS.Management.Common
{
    [DataContract]
    internal class AccessEntry
    {
        private string _actionId;
        private string _sid;
        private bool _accessDeny;

        [DataMember]
        internal string ActionId
        {
            get { return _actionId; }
            set { _actionId = value; }
        }


        [DataMember]
        internal string Sid
        {
            get { return _sid; }
            set { _sid = value; }
        }

        [DataMember]
        internal bool AccessDeny
        {
            get { return _accessDeny; }
            set { _accessDeny = value; }
        }

        internal AccessEntry()
        {
        }

        /// <summary>
        /// Stores the three values as given, with no check for null or empty strings.
        /// </summary>
        internal AccessEntry(string actionId, string sid, bool accessDeny)
        {
            _actionId = actionId;
            _sid = sid;
            _accessDeny = accessDeny;
        }
    }
}
