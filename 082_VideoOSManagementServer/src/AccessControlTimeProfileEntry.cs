using System;
using System.Runtime.Serialization;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Access control entry that includes information about time restriction.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects", Name = "AccessControlTimeProfileEntry")]
    public class AccessControlTimeProfileEntry
    {
        /// <summary>
        /// The same pattern as AccessControlDeviceTimeProfileEntry: internal fields, with
        /// DataMember on internal properties. Unlike that type, this one has no LastModified stamp.
        /// </summary>
        internal string _actionId;
        internal string _sid;
        internal string _timeProfileId;
        internal bool _isDefaultTimeProfile;


        /// <summary>
        /// Context sid. Note: ! Context must be visible and must have read access.
        /// </summary>
        [DataMember()]
        internal string Sid
        {
            get { return _sid; }
            set { _sid = value; }
        }

        /// <summary>
        /// Action ID. The unique ID for the action that is in the access control entry.
        /// </summary>
        [DataMember()]
        internal string ActionId
        {
            get { return _actionId; }
            set { _actionId = value; }
        }


        /// <summary>
        /// Gets or sets the time profile id.
        /// </summary>
        /// <value>The time profile id.</value>
        [DataMember]
        internal string TimeProfileId
        {
            get { return _timeProfileId; }
            set { _timeProfileId = value; }
        }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is default time profile.
        /// </summary>
        /// <value><c>true</c> if this instance is default time profile; otherwise, <c>false</c>.</value>
        [DataMember]
        internal bool IsDefaultTimeProfile
        {
            get { return _isDefaultTimeProfile; }
            set { _isDefaultTimeProfile = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AccessControlTimeProfileEntry"/> class.
        /// </summary>
        internal AccessControlTimeProfileEntry()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AccessControlTimeProfileEntry"/> class.
        /// </summary>
        /// <param name="actionId">The action id.</param>
        /// <param name="sid">The sid.</param>
        /// <param name="timeProfileId">The time profile id.</param>
        /// <param name="isDefaultTimeProfile">if set to <c>true</c> [is default time profile].</param>
        internal AccessControlTimeProfileEntry(string actionId, string sid, string timeProfileId, bool isDefaultTimeProfile)
        {
            // Both string IDs may be null. The parameterless constructor leaves all four members
            // at their defaults, null and false.
            _actionId = actionId;
            _sid = sid;
            _timeProfileId = timeProfileId;
            _isDefaultTimeProfile = isDefaultTimeProfile;
        }
    }
}
