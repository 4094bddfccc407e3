using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using VideoOS.Management.VmoClient.Properties;
using VideoOS.Management.VmoClient.Proxy;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// <see cref="UserDefinedEventPermissionSet"/> is the container for user defined event permissions. 
    /// This class is immutable. 
    /// </summary>
    public sealed class UserDefinedEventPermissionSet : PermissionSetBase, IEquatable<UserDefinedEventPermissionSet>
    {
        #region DRARIVEL API

        /// <summary>
        /// READ permission
        /// </summary>
        public bool Read
        {
            [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
            // ReSharper disable once InconsistentNaming
            get { return PermissionStorage[(int)UserDefinedEventPermissionSetValue.Read]; }
        }

        /// <summary>
        /// WRITE permission
        /// </summary>
        public bool Write
        {
            [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
            // ReSharper disable once InconsistentNaming
            get { return PermissionStorage[(int)UserDefinedEventPermissionSetValue.Edit]; }
        }

        /// <summary>
        /// DELETE permission
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        public bool Delete
        {
            get { return PermissionStorage[(int)UserDefinedEventPermissionSetValue.Delete]; }
        }

        /// <summary>
        /// Trigger permission
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        public bool TriggerEvent
        {
            get { return PermissionStorage[(int)UserDefinedEventPermissionSetValue.Trigger]; }
        }

        /// <summary>
        /// Security permission
        /// </summary>
        public bool AdministrateSecurity
        {
            [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
            get { return PermissionStorage[(int)UserDefinedEventPermissionSetValue.AdministrateSecurity]; }
        }

        /// <summary/>
        protected override int NumberOfElements
        {
            get
            {
                // Read, Edit, Delete, Trigger, AdministrateSecurity: must equal the number of enum
                // values, because they index the storage directly.
                return 5;
            }
        }

        /// <summary/>
        public UserDefinedEventPermissionSet()
        {
        }

        /// <summary/>
        public UserDefinedEventPermissionSet(UserDefinedEventPermission permission)
        {
            SetBit(permission);
        }

        /// <summary/>
        public UserDefinedEventPermissionSet(UserDefinedEventPermissionSet permissionSet) : base(permissionSet)
        {
        }

        // ReSharper disable once UnusedMethodReturnValue.Global
        // ReSharper disable once MemberCanBeMadeStatic.Global
        /// <summary>
        /// Adds a new permission to the permission set
        /// </summary>
        /// <param name="permission">The permission that is added</param>
        /// <returns>The new instance of UserDefinedEventPermissionSet with the added permission.</returns>
        public UserDefinedEventPermissionSet Add(UserDefinedEventPermission permission)
        {
            // Changes this instance and returns it, so a returned reference is the same object,
            // not a copy; use + to keep the original intact.
            SetBit(permission);
            return this;
        }

        /// <summary>
        /// Sets the bit value of a specified permission
        /// </summary>
        internal void SetBit(UserDefinedEventPermission permission)
        {
            // An enum value at or above NumberOfElements would fail the storage access.
            PermissionStorage[(int)permission.Value] = true;
        }

        /// <summary>
        /// Resets the bit value of a specified permission
        /// </summary>
        internal void ResetBit(UserDefinedEventPermission permission)
        {
            PermissionStorage[(int)permission.Value] = false;
        }

        /// <summary>
        /// Returns a list of supported permissions for a specific building block version
        /// </summary>
        /// <param name="version">Version of the building block (Server)</param>
        /// <returns>UserDefinedEventPermissionSet object containing all the supported permissions</returns>
        public static UserDefinedEventPermissionSet SupportedPermissions(ServerVersion version)
        {
            UserDefinedEventPermissionSet result = new UserDefinedEventPermissionSet();
            // Servers below 7.0 support read, write and trigger, but not delete or security
            // administration.
            if (version < ServerVersions.v7_0)
            {
                result.SetBit(UserDefinedEventPermission.Read);
                result.SetBit(UserDefinedEventPermission.Write);
                result.SetBit(UserDefinedEventPermission.Trigger);
            }
            else
            {
                // From 7.0 all five flags are supported.
                result.PermissionStorage.SetAll(true);
            }
            return result;
        }

        // ReSharper disable once UnusedMember.Global
        /// <summary>
        /// Adds a new permission to the permission set using the implicit + operator.
        /// </summary>
        public static UserDefinedEventPermissionSet Add(UserDefinedEventPermissionSet permissionSetLeft, UserDefinedEventPermission permissionRight)
        {
            return permissionSetLeft + permissionRight;
        }

        /// <summary>
        /// Return new instance with "OR" applied per permission flag for left and right instance 
        /// </summary>
        public static UserDefinedEventPermissionSet operator +(
            UserDefinedEventPermissionSet permissionSetLeft,
            UserDefinedEventPermission permissionRight)
        {
            // The left operand is copied, so it stays unchanged.
            UserDefinedEventPermissionSet result = new UserDefinedEventPermissionSet(permissionSetLeft);
            result.SetBit(permissionRight);
            return result;
        }

        /// <summary>
        /// Removes a permission from the permission set
        /// </summary>
        public static UserDefinedEventPermissionSet Subtract(UserDefinedEventPermissionSet permissionSetLeft, UserDefinedEventPermission permissionRight)
        {
            return permissionSetLeft - permissionRight;
        }

        /// <summary>
        /// Return new instance with the right permission removed from the left instance
        /// </summary>
        public static UserDefinedEventPermissionSet operator -(
            UserDefinedEventPermissionSet permissionSetLeft,
            UserDefinedEventPermission permissionRight)
        {
            // The left operand is copied; clearing a flag that was never set gives an equal set.
            UserDefinedEventPermissionSet result = new UserDefinedEventPermissionSet(permissionSetLeft);
            result.ResetBit(permissionRight);
            return result;
        }

        /// <summary>
        /// Override method to return the same result as <see cref="operator ==(UserDefinedEventPermissionSet,UserDefinedEventPermissionSet)"/>
        /// </summary>
        public static bool Equals(UserDefinedEventPermissionSet permissionSetLeft, UserDefinedEventPermissionSet permissionSetRight)
        {
            return permissionSetLeft == permissionSetRight;
        }

        /// <summary>
        /// Equality operator to test if bit arrays are exactly the same
        /// </summary>
        public static bool operator ==(
            UserDefinedEventPermissionSet permissionSetLeft,
            UserDefinedEventPermissionSet permissionSetRight)
        {
            // object.Equals treats two nulls as equal and one null as unequal before comparing
            // flags.
            return object.Equals(permissionSetLeft, permissionSetRight);
        }

        /// <summary>
        /// Inequality operator to test if bit arrays are not exactly the same
        /// </summary>
        public static bool operator !=(
            UserDefinedEventPermissionSet permissionSetLeft,
            UserDefinedEventPermissionSet permissionSetRight)
        {
            return !(permissionSetLeft == permissionSetRight);
        }

        /// <summary>
        /// Implementation of the IEquatable interface (generic equality support)
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public bool Equals(UserDefinedEventPermissionSet other)
        {
            // Compares flags through the base class.
            return base.Equals(other);
        }

        /// <summary>
        /// Sealed because of the implemented IEquatable interface (including operators)
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Usage", "CA2225:OperatorOverloadsHaveNamedAlternates", MessageId = "VideoOS.Management.VmoClient.PermissionSetBase.op_Inequality(VideoOS.Management.VmoClient.PermissionSetBase,VideoOS.Management.VmoClient.PermissionSetBase)")]
        [SuppressMessage("Microsoft.Usage", "CA2225:OperatorOverloadsHaveNamedAlternates", MessageId = "VideoOS.Management.VmoClient.PermissionSetBase.op_Equality(VideoOS.Management.VmoClient.PermissionSetBase,VideoOS.Management.VmoClient.PermissionSetBase)")]
        public sealed override bool Equals(object obj)
        {
            UserDefinedEventPermissionSet permissionSet = obj as UserDefinedEventPermissionSet;
            if (permissionSet == null)
            {
                return false;
            }

            return Equals(permissionSet);
        }

        /// <summary/>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary/>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        protected override String PermissionEnumToString(int value)
        {
            // These strings must stay in step with CreateFromActionId and
            // PermissionEnumToActionId. This file formats messages with the invariant culture,
            // while the view-group file uses the current one.
            switch (value)
            {
                case (int) UserDefinedEventPermissionSetValue.Read:
                    return "GENERIC_READ";
                case (int) UserDefinedEventPermissionSetValue.Edit:
                    return "GENERIC_WRITE";
                case (int) UserDefinedEventPermissionSetValue.Delete:
                    return "DELETE";
                case (int) UserDefinedEventPermissionSetValue.Trigger:
                    return "TRIGGER";
                case (int) UserDefinedEventPermissionSetValue.AdministrateSecurity:
                    return "ADMIN_SECURITY";
                default:
                    throw new InternalVmoException(
                        string.Format(
                            CultureInfo.InvariantCulture, Resources.InvalidArgumentValue, "value", value));
            }
        }

        #endregion

        #region Internal members

        /// <summary>
        /// Initializes instance from complete set of actionId strings obtained from remote permissions.
        /// </summary>
        /// <param name="actionId">String representing remote permission, typically obtained from ACL</param>
        internal static UserDefinedEventPermission CreateFromActionId(
            // ReSharper disable once InconsistentNaming
        string actionId)
        {
            // Case-sensitive ordinal match; anything else, null included, throws
            // InternalVmoException.
            switch (actionId)
            {
                case "GENERIC_READ":
                    return new UserDefinedEventPermission(UserDefinedEventPermissionSetValue.Read);
                case "GENERIC_WRITE":
                    return new UserDefinedEventPermission(UserDefinedEventPermissionSetValue.Edit);
                case "DELETE":
                    return new UserDefinedEventPermission(UserDefinedEventPermissionSetValue.Delete);
                // ReSharper disable once StringLiteralTypo
                case "TRIGGER":
                    return new UserDefinedEventPermission(UserDefinedEventPermissionSetValue.Trigger);
                case "ADMIN_SECURITY":
                    return new UserDefinedEventPermission(UserDefinedEventPermissionSetValue.AdministrateSecurity);
                default:
                    throw new InternalVmoException(
                        string.Format(
                            CultureInfo.InvariantCulture, Resources.InvalidArgumentValue, "actionId", actionId));
            }
        }

        /// <summary>
        /// Initializes instance from actionId string array obtained from remote permissions.
        /// </summary>
        /// <param name="actionIdArray">String array representing remote permission, typically obtained from ACL</param>
        /// <returns></returns>
        // ReSharper disable once InconsistentNaming
        internal override PermissionSetBase CreateFromActionId(String[] actionIdArray)
        {
            UserDefinedEventPermissionSet result = new UserDefinedEventPermissionSet();

            // Any unknown identifier aborts the whole conversion; duplicates are harmless.
            foreach (String actionId in actionIdArray)
            {
                UserDefinedEventPermission newPermission = CreateFromActionId(actionId);
                result += newPermission;
            }

            return result;
        }

        /// <summary>
        /// Returns the ActionId configured in the API
        /// </summary>
        /// <param name="value">PermissionSetValue for UserDefinedEvent</param>
        /// <returns>Configured ActionId</returns>
        static internal String PermissionEnumToActionId(UserDefinedEventPermissionSetValue value)
        {
            // Inverse of CreateFromActionId for the same five values.
            switch (value)
            {
                case UserDefinedEventPermissionSetValue.Read:
                    return "GENERIC_READ";
                case UserDefinedEventPermissionSetValue.Edit:
                    return "GENERIC_WRITE";
                case UserDefinedEventPermissionSetValue.Delete:
                    return "DELETE";
                case UserDefinedEventPermissionSetValue.Trigger:
                    return "TRIGGER";
                case UserDefinedEventPermissionSetValue.AdministrateSecurity:
                    return "ADMIN_SECURITY";
                default:
                    throw new InternalVmoException(
                        string.Format(
                            CultureInfo.InvariantCulture, Resources.InvalidArgumentValue, "value", value));
            }
        }

        #endregion Internal members
    }
}
