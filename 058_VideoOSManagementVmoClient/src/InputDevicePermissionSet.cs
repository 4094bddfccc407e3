using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// A collection of permissions for inputdevices
    /// </summary>
    public sealed class InputDevicePermissionSet : PermissionSetBase, IEquatable<InputDevicePermissionSet>
    {
        /// <summary>
        /// Indicates if <see cref="InputDevicePermission.Read"/> is set
        /// </summary>
        public bool Read => PermissionStorage[(int)InputDevicePermissionSetValue.Read];

        /// <summary>
        /// Indicates if <see cref="InputDevicePermission.Edit"/> is set
        /// </summary>
        public bool Edit => PermissionStorage[(int)InputDevicePermissionSetValue.Edit];

        /// <summary>
        /// Indicates if <see cref="InputDevicePermission.AdministrateSecurity"/> is set
        /// </summary>
        public bool AdministrateSecurity => PermissionStorage[(int)InputDevicePermissionSetValue.AdministrateSecurity];

        /// <summary>
        /// Gets the number of supported permissions
        /// </summary>
        protected override int NumberOfElements => 3; //number of InputDevicePermissions

        /// <summary>
        /// Creates a new empty inputdevice-permission set
        /// </summary>
        public InputDevicePermissionSet()
        {
        }

        /// <summary>
        /// Creates a new inputpermission set containing the permission given
        /// </summary>
        /// <param name="permission"></param>
        public InputDevicePermissionSet(InputDevicePermission permission)
        {
            // The enum value indexes storage directly, so InputDevicePermissionSetValue must stay
            // in the range 0 to 2 to match NumberOfElements.
            SetBit(permission);
        }

        /// <summary>
        /// Creates a copy of the InputDevicePermissionSet given
        /// </summary>
        /// <param name="permissionSet"></param>
        public InputDevicePermissionSet(InputDevicePermissionSet permissionSet)
            : base(permissionSet)
        {
        }

        /// <summary>
        /// Add the given permission. The method has the same behavior as the + operator
        /// </summary>
        /// <param name="permission"></param>
        /// <returns></returns>
        public InputDevicePermissionSet Add(InputDevicePermission permission)
        {
            // This method mutates and returns the current instance, unlike the + operator, which
            // returns a copy.
            SetBit(permission);
            return this;
        }

        internal void SetBit(InputDevicePermission permission)
        {
            PermissionStorage[(int)permission.Value] = true;
        }

        internal void ResetBit(InputDevicePermission permission)
        {
            PermissionStorage[(int)permission.Value] = false;
        }

        /// <summary>
        /// Get the set of permissions supported by the given version
        /// </summary>
        /// <param name="version"></param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "version is struct")]
        public static InputDevicePermissionSet SupportedPermissions(ServerVersion version)
        {
            var set = new InputDevicePermissionSet();
            // Versions older than v10_1 get an empty set; from v10_1 on all three input device
            // permissions are supported.
            if (version >= ServerVersions.v10_1)
            {
                set.SetBit(InputDevicePermission.Read);
                set.SetBit(InputDevicePermission.Edit);
                set.SetBit(InputDevicePermission.AdministrateSecurity);
            }

            return set;
        }

        /// <summary>
        /// Add a permission to a permissionset.
        /// Same as using + operator
        /// </summary>
        /// <param name="permissionSetLeft">The permissionset to add the permission to</param>
        /// <param name="permissionRight">The permission to add</param>
        /// <returns></returns>
        public static InputDevicePermissionSet Add(InputDevicePermissionSet permissionSetLeft, InputDevicePermission permissionRight)
        {
            return permissionSetLeft + permissionRight;
        }

        /// <summary>
        /// Add a permission to a permissionset
        /// </summary>
        /// <param name="permissionSetLeft">The permissionset to add the permission to</param>
        /// <param name="permissionRight">The permission to add</param>
        /// <returns></returns>
        public static InputDevicePermissionSet operator +(InputDevicePermissionSet permissionSetLeft, InputDevicePermission permissionRight)
        {
            // The operand is copied so that + never changes the set it was applied to.
            var permSet = new InputDevicePermissionSet(permissionSetLeft);
            permSet.SetBit(permissionRight);
            return permSet;
        }

        /// <summary>
        /// Remove a permission from a permissionset.
        /// Same as using - operator
        /// </summary>
        /// <param name="permissionSetLeft">The permissionset to remove the permission from</param>
        /// <param name="permissionRight">The permission to remove</param>
        /// <returns></returns>
        public static InputDevicePermissionSet Subtract(InputDevicePermissionSet permissionSetLeft, InputDevicePermission permissionRight)
        {
            return permissionSetLeft - permissionRight;
        }

        /// <summary>
        /// Remove a permission from a permissionset
        /// </summary>
        /// <param name="permissionSetLeft">The permissionset to remove the permission from</param>
        /// <param name="permissionRight">The permission to remove</param>
        /// <returns></returns>
        public static InputDevicePermissionSet operator -(InputDevicePermissionSet permissionSetLeft, InputDevicePermission permissionRight)
        {
            // Subtraction works on a copy; removing a permission that is not set yields an equal
            // set.
            var permSet = new InputDevicePermissionSet(permissionSetLeft);
            permSet.ResetBit(permissionRight);
            return permSet;
        }

        #region Equals
        /// <summary>
        /// Determines whether two objects are equal
        /// </summary>
        /// <param name="permissionSetLeft">An permissionset</param>
        /// <param name="permissionSetRight">An permissionset</param>
        /// <returns></returns>
        public static bool Equals(InputDevicePermissionSet permissionSetLeft, InputDevicePermissionSet permissionSetRight)
        {
            return permissionSetLeft == permissionSetRight;
        }

        /// <summary>
        /// Determines whether two objects are equal
        /// </summary>
        /// <param name="permissionSetLeft">An permissionset</param>
        /// <param name="permissionSetRight">An permissionset</param>
        /// <returns></returns>
        public static bool operator ==(InputDevicePermissionSet permissionSetLeft, InputDevicePermissionSet permissionSetRight)
        {
            // The object casts prevent recursion into this class's static Equals and give the null
            // handling of object.Equals.
            return Equals((object)permissionSetLeft, (object)permissionSetRight);
        }

        /// <summary>
        /// Determines whether two objects are unequal
        /// </summary>
        /// <param name="permissionSetLeft">An permissionset</param>
        /// <param name="permissionSetRight">An permissionset</param>
        /// <returns></returns>
        public static bool operator !=(InputDevicePermissionSet permissionSetLeft, InputDevicePermissionSet permissionSetRight)
        {
            return !(permissionSetLeft == permissionSetRight);
        }

        #region IEquatable<PermissionSetBase>
        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public bool Equals(InputDevicePermissionSet other)
        {
            return base.Equals(other);
        }
        #endregion

        #region System.Object overloading
        /// <summary>
        /// Returns true if this object is equals to the other object.
        /// </summary>
        /// <returns></returns>
        /// <param name="obj">The other object.</param>
        public sealed override bool Equals(object obj)
        {
            // Objects of any other type, including camera device sets, compare as unequal.
            if (!(obj is InputDevicePermissionSet permissionSet))
            {
                return false;
            }
            return Equals(permissionSet);
        }

        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion
        #endregion

        /// <summary>
        /// The integer index mapping must match PermissionEnumToActionId and CreateFromActionId so
        /// that sets round-trip through the server identifiers.
        /// </summary>
        protected override string PermissionEnumToString(int value)
        {
            switch (value)
            {
                case (int)InputDevicePermissionSetValue.Read: return "GENERIC_READ";
                case (int)InputDevicePermissionSetValue.Edit: return "GENERIC_WRITE";
                case (int)InputDevicePermissionSetValue.AdministrateSecurity: return "ADMIN_SECURITY";
                default:
                    throw new InternalVmoException(string.Format(CultureInfo.InvariantCulture, Properties.Resources.InvalidArgumentValue, nameof(value), value));
            }
        }

        internal static InputDevicePermission CreateFromActionId(string actionId)
        {
            if (actionId == null) throw new ArgumentNullException(nameof(actionId));

            // Only the three generic identifiers are accepted; any other identifier, including
            // camera-specific ones, throws.
            switch (actionId)
            {
                case "GENERIC_READ":
                    return new InputDevicePermission(InputDevicePermissionSetValue.Read);
                case "GENERIC_WRITE":
                    return new InputDevicePermission(InputDevicePermissionSetValue.Edit);
                case "ADMIN_SECURITY":
                    return new InputDevicePermission(InputDevicePermissionSetValue.AdministrateSecurity);
                default:
                    throw new InternalVmoException(string.Format(CultureInfo.InvariantCulture, Properties.Resources.InvalidArgumentValue, nameof(actionId), actionId));
            }
        }

        internal override PermissionSetBase CreateFromActionId(string[] actionIdArray)
        {
            var dpSet = new InputDevicePermissionSet();
            foreach (var actionId in actionIdArray)
            {
                var perm = CreateFromActionId(actionId);
                // Each += creates a new set; duplicates in the array leave the result unchanged
                // and a null array throws when enumerated.
                dpSet += perm;
            }
            return dpSet;
        }

        internal static string PermissionEnumToActionId(InputDevicePermissionSetValue value)
        {
            switch (value)
            {
                case InputDevicePermissionSetValue.Read: return "GENERIC_READ";
                case InputDevicePermissionSetValue.Edit: return "GENERIC_WRITE";
                case InputDevicePermissionSetValue.AdministrateSecurity: return "ADMIN_SECURITY";
                default:
                    throw new InternalVmoException(string.Format(CultureInfo.InvariantCulture, Properties.Resources.InvalidArgumentValue, nameof(value), value));
            }
        }
    }
}
