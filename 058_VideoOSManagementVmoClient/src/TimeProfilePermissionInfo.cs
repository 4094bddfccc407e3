namespace VideoOS.Management.VmoClient
{
    using System;
    using Proxy;
    using AccessControlTimeProfileEntry = VideoOS.Management.Client.Proxy.AccessControlTimeProfileEntry;

    /// <summary>
    /// Class representing information for a specific time profile permission entry.
    /// One entry consists of primary key (SID), principal type, and the permissions which should be set for the SID and principal type.
    /// </summary>
    public class TimeProfilePermissionInfo
    {
        private bool _isDefaultTimeProfile;
        private string _sid;
        private string _timeProfileId;
        private string _actionId;

        /// <summary>
        /// Gets the action identifier.
        /// </summary>
        /// <value>The action identifier.</value>
        public string ActionId
        {
            get { return _actionId; }
        }

        /// <summary>
        /// Gets the sid.
        /// </summary>
        /// <value>The sid.</value>
        public string Sid
        {
            get { return _sid; }
        }

        /// <summary>
        /// Gets the type of the principal.
        /// </summary>
        /// <value>The type of the principal.</value>
        public PrincipalType PrincipalType
        {
            get
            {
                // SIDs starting with "S-" are treated as Windows users or groups and everything
                // else as roles. The comparison is ordinal, so "s-" counts as a role; a null SID
                // throws here.
                if (_sid.StartsWith("S-", StringComparison.Ordinal))
                    return PrincipalType.WindowsUserOrGroup;
                return PrincipalType.Role;
            }
        }

        /// <summary>
        /// Gets the time profile id.
        /// </summary>
        /// <value>The time profile id.</value>
        public string TimeProfileId
        {
            get { return this._timeProfileId; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is default time profile.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is default time profile; otherwise, <c>false</c>.
        /// </value>
        public bool IsDefaultTimeProfile
        {
            get { return this._isDefaultTimeProfile; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TimeProfilePermissionInfo"/> class.
        /// </summary>
        protected TimeProfilePermissionInfo()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TimeProfilePermissionInfo"/> class.
        /// </summary>
        /// <param name="entry">The entry.</param>
        internal TimeProfilePermissionInfo(AccessControlTimeProfileEntry entry)
        {
            _sid = entry.Sid;
            _actionId = entry.ActionId;
            // An empty identifier is stored as null, so callers only need to test for null to know
            // no time profile is set.
            if (String.IsNullOrEmpty(entry.TimeProfileId))
            {
                this._timeProfileId = null;
            }
            else
            {
                this._timeProfileId = entry.TimeProfileId;
            }
            this._isDefaultTimeProfile = entry.IsDefaultTimeProfile;
        }
    }
}
