using System.Runtime.Serialization;
using System;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Access control entry.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects", Name = "AccessControlDeviceTimeProfileEntry")]
    public class AccessControlDeviceTimeProfileEntry
    {
        /// <summary>
        /// The fields are internal so code in this assembly can set them without the properties.
        /// The wire names come from the DataMember properties, and DataContractSerializer includes
        /// non-public members that carry DataMember.
        /// </summary>
        internal DateTime _lastModified;
        internal string _actionId;
        internal Guid _roleId;
        internal Guid _deviceId;
        internal string _value;
        internal string _timeProfileId;
        internal int _timeBackward;
        internal bool _isDefaultTimeProfile;

        /// <summary>
        /// Last-Modified timestamp.
        /// </summary>
        [DataMember()]
        internal DateTime LastModified
        {
            get { return _lastModified; }
            set { _lastModified = value; }
        }
        /// <summary>
        /// Role ID. The unique ID for the role that is in the access control entry.
        /// </summary>
        [DataMember()]
        internal Guid RoleId
        {
            get { return _roleId; }
            set { _roleId = value; }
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
        /// Device ID. The unique ID for the specified device in the access control entry. Device type is in the context of the access control entry.
        /// </summary>
        [DataMember()]
        internal Guid DeviceId
        {
            get { return _deviceId; }
            set { _deviceId = value; }
        }

        /// <summary>
        /// Value.
        /// </summary>
        [DataMember()]
        internal string Value
        {
            get { return _value; }
            set { _value = value; }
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
        /// Time Backward offset, not applicable to session-based authorization
        /// </summary>
        [DataMember]
        internal int TimeBackward
        {
            get { return _timeBackward; }
            set { _timeBackward = value; }
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="AccessControlDeviceTimeProfileEntry"/> class.
        /// </summary>
        internal AccessControlDeviceTimeProfileEntry()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AccessControlDeviceTimeProfileEntry"/> class.
        /// </summary>
        /// <param name="actionId">The action id.</param>
        /// <param name="roleId">The role id.</param>
        /// <param name="deviceId">The device id.</param>
        /// <param name="value">The value.</param>
        /// <param name="timeBackward">Time Backward offset, not applicable to session-based authorization</param>
        /// <param name="timeProfileId">The time profile id.</param>
        /// <param name="isDefaultTimeProfile">if set to <c>true</c> [is default time profile].</param>
        internal AccessControlDeviceTimeProfileEntry(string actionId, Guid roleId, Guid deviceId, string value, string timeProfileId, int timeBackward, bool isDefaultTimeProfile)
        {
            // LastModified is stamped in UTC only by this constructor. The parameterless
            // constructor, and deserialization, which runs no constructor, leave it at
            // DateTime.MinValue unless it is set.
            _lastModified = DateTime.UtcNow;
            _actionId = actionId;
            _roleId = roleId;
            _deviceId = deviceId;
            _value = value;
            // The parameter order is timeProfileId then timeBackward, which differs from the field
            // order. Positional callers must match the signature.
            _timeBackward = timeBackward;
            _timeProfileId = timeProfileId;
            _isDefaultTimeProfile = isDefaultTimeProfile;
        }
    }
}
