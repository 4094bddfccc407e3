using System;

namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// Abstract base class for logical groupings of EventType and AlertType objects.
    /// All classes are arranged into hierarchical order by class inheritance. 
    /// For more information see <see href="../../understanding_videoos_platform/drarivel_server_custom_device_properties.htm" />.
    /// </summary>
    public abstract class Group : ConfigurationItem
    {
        #region Private fields

        /// <summary>
        /// Shared by all group kinds; subclasses keep their own typed reference to the same object
        /// for their member lists.
        /// </summary>
        private VideoOS.WebService.Common.ServerCommandService.GroupInfo _groupInfo;

        #endregion

        #region Public properties

        /// <summary>
        /// Unique Id of the group
        /// </summary>
        public Guid GroupId
        {
            // GroupId is the sole identity used by Equals, GetHashCode and ==.
            get { return _groupInfo.GroupId; }
        }

        /// <summary>
        /// Name of the group
        /// </summary>
        public string Name
        {
            get { return _groupInfo.Name; }
        }

        /// <summary>
        /// Short description for the group
        /// </summary>
        public string Description
        {
            get { return _groupInfo.Description; }
        }
        #endregion

        #region Overriden methods from object

        /// <summary>
        /// Check if obj is of the Group type and if it is the same object by comparing GroupId
        /// </summary>
        /// <param name="obj">Object to compare to.</param>
        /// <returns>True if it is the same GroupId</returns>
        public override bool Equals(Object obj)
        {
            // GetType must match exactly, so a CameraGroup never equals an InputGroup even with
            // the same GroupId.
            if (obj == null || GetType() != obj.GetType()) return false;
            Group obj2 = (Group)obj;

            // Only the id is compared; name and description changes do not affect equality.
            return GroupId == obj2.GroupId;
        }

        /// <summary>
        /// Check if group is same object by comparing GroupId
        /// </summary>
        /// <param name="group">Group to compare to</param>
        /// <returns>True if it is same GroupId</returns>
        public bool Equals(Group group)
        {
            // Unlike Equals(object), this overload does not check the runtime type, so two
            // different Group subclasses with the same GroupId compare equal here.
            if (group == null) return false;

            return GroupId == group.GroupId;
        }

        /// <summary>
        /// Get hash code for group
        /// </summary>
        /// <returns>Hash code of group</returns>
        public override int GetHashCode()
        {
            // Hash follows GroupId so it stays consistent with the id-based Equals.
            return GroupId.GetHashCode();
        }
        #endregion

        #region Overriden Private operators

        /// <summary>
        /// Perform == operator on both group objects by comparing GroupId
        /// </summary>
        /// <param name="objA">First object to compare</param>
        /// <param name="objB">Second object to compare</param>
        /// <returns>True if equal</returns>
        public static bool operator ==(Group objA, Group objB)
        {
            // If both are null, or both are same instance, return true.
            if (System.Object.ReferenceEquals(objA, objB))
            {
                // Same-instance or both-null case.
                return true;
            }

            // If one is null, but not both, return false.
            if (((object)objA == null) || ((object)objB == null))
            {
                // The casts to object stop this null test from calling the overloaded == again.
                return false;
            }

            // The == operator also ignores runtime type, matching the typed Equals rather than
            // Equals(object). The case-insensitive string form compares the same as the Guids
            // would.
            return string.Equals(objA.GroupId.ToString(), objB.GroupId.ToString(), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Perform != operator on both group objects by comparing GroupId
        /// </summary>
        /// <param name="objA">First object to compare</param>
        /// <param name="objB">Second object to compare</param>
        /// <returns>True if not equal</returns>
        public static bool operator !=(Group objA, Group objB)
        {
            // Defined as the negation of == so both stay in step.
            return !(objA == objB);

        }
        #endregion

        #region Internal constructor

        /// <summary>
        /// Internal, so groups only come from the server configuration and subclasses.
        /// </summary>
        internal Group(ServerConfiguration serverConfiguration, VideoOS.WebService.Common.ServerCommandService.GroupInfo groupInfo)
            :base(serverConfiguration)
        {
            _groupInfo = groupInfo;
        }
        #endregion
    }
}
