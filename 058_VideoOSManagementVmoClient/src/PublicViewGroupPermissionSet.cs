using System;
using System.Globalization;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using VideoOS.Management.VmoClient.Proxy;
using VideoOS.Management.VmoClient.Properties;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Container for public view group permissions.
    /// This class is immutable.
    /// </summary>
    //// CA1036 suppressed due to the fact it's a false positive. See this description in FxCop RCW or http://msdn.microsoft.com/en-us/library/4ta05dea%28v=vs.110%29.aspx
    [SuppressMessage("Microsoft.Maintainability", "CA1036:OverrideMethodsOnComparableTypes")]
    [DebuggerDisplay("Read:{Read} Edit:{Edit} Delete:{Delete} Operate:{Operate} Administrate:{AdministrateSecurity}")]
    public sealed class PublicViewGroupPermissionSet : PermissionSetBase, IEquatable<PublicViewGroupPermissionSet>
    {
        #region DRARIVEL API

        /// <summary>
        /// READ permission
        /// </summary>
        public bool Read
        {
            get
            {
                // (int) PublicViewGroupPermissionSetValue.Read == 0
                return PermissionStorage[(int) PublicViewGroupPermissionSetValue.Read];
            }
        }

        /// <summary>
        /// EDIT permission
        /// </summary>
        public bool Edit
        {
            get
            {
                // (int) PublicViewGroupPermissionSetValue.Edit == 1
                return PermissionStorage[(int) PublicViewGroupPermissionSetValue.Edit];
            }
        }

        /// <summary>
        /// DELETE permission
        /// </summary> 
        public bool Delete
        {
            get
            {
                // (int) PublicViewGroupPermissionSetValue.Delete == 2
                return PermissionStorage[(int) PublicViewGroupPermissionSetValue.Delete];
            }
        }

        /// <summary>
        /// OPERATE permission
        /// </summary>
        public bool Operate
        {
            get
            {
                // (int) PublicViewGroupPermissionSetValue.Operate == 3
                return PermissionStorage[(int) PublicViewGroupPermissionSetValue.Operate];
            }
        }

        /// <summary>
        /// Security permission
        /// </summary>
        public bool AdministrateSecurity
        {
            get
            {
                // (int) PublicViewGroupPermissionSetValue.AdministrateSecurity == 4
                return PermissionStorage[(int) PublicViewGroupPermissionSetValue.AdministrateSecurity];
            }
        }

        /// <summary/>
        protected override int NumberOfElements
        {
            get
            {
                // Read, Edit, Delete, Operate, AdministrateSecurity
                return 5;
            }
        }

        /// <summary/>
        public PublicViewGroupPermissionSet()
        {
        }

        /// <summary/>
        public PublicViewGroupPermissionSet(PublicViewGroupPermission permission)
        {
            // Same path as Add, so a set built from one permission has exactly that one flag set
            // and all others false.
            SetBit(permission);
        }

        /// <summary/>
        public PublicViewGroupPermissionSet(PublicViewGroupPermissionSet permissionSet) : base(permissionSet)
        {
        }

        // ReSharper disable once UnusedMethodReturnValue.Global
        // ReSharper disable once MemberCanBeMadeStatic.Global
        /// <summary>
        /// Adds a new permission to the permission set
        /// </summary>
        /// <param name="permission">The permission that is added</param>
        /// <returns>The new instance of PublicViewGroupPermissionSet with the added permission.</returns>
        public PublicViewGroupPermissionSet Add(PublicViewGroupPermission permission)
        {
            // Sets the flag on this instance in place and returns it, so the object changes
            // despite the immutability claim above; the operators below copy first and leave their
            // operands untouched.
            SetBit(permission);
            return this;
        }

        /// <summary>
        /// Sets the bit value of a specified permission
        /// </summary>
        internal void SetBit(PublicViewGroupPermission permission)
        {
            // The enum value is used directly as the storage index, so each value must stay below
            // NumberOfElements (0 to 4 here) or the storage access fails.
            PermissionStorage[(int)permission.Value] = true;
        }

        /// <summary>
        /// Resets the bit value of a specified permission
        /// </summary>
        internal void ResetBit(PublicViewGroupPermission permission)
        {
            // Clearing a flag that is already false is harmless; the storage ends up the same.
            PermissionStorage[(int)permission.Value] = false;
        }

        /// <summary>
        /// Returns a list of supported permissions for a specific building block version
        /// </summary>
        /// <param name="version">Version of the building block (Server)</param>
        /// <returns>PublicViewGroupPermissionSet object containing all the supported permissions</returns>
        public static PublicViewGroupPermissionSet SupportedPermissions(ServerVersion version)
        {
            PublicViewGroupPermissionSet result = new PublicViewGroupPermissionSet();

            // Servers below 7.0 support only read, write and delete; Operate and
            // AdministrateSecurity stay false for them.
            if (version < ServerVersions.v7_0)
            {
                result.SetBit(PublicViewGroupPermission.Read);
                // Write maps to the same storage index as the Edit property, so this sets the Edit
                // flag.
                result.SetBit(PublicViewGroupPermission.Write);
                result.SetBit(PublicViewGroupPermission.Delete);
            }
            else
            {
                // From 7.0 every defined flag is supported, so the whole storage is set at once;
                // adding a new flag means raising NumberOfElements as well.
                result.PermissionStorage.SetAll(true);
            }
            return result;
        }

        // ReSharper disable once UnusedMember.Global
        /// <summary>
        /// Adds a new permission to the permission set using the implicit + operator.
        /// </summary>
        public static PublicViewGroupPermissionSet Add(PublicViewGroupPermissionSet permissionSetLeft, PublicViewGroupPermission permissionRight)
        {
            return permissionSetLeft + permissionRight;
        }

        /// <summary>
        /// Return new instance with "OR" applied per permission flag for left and right instance 
        /// </summary>
        public static PublicViewGroupPermissionSet operator +(
            PublicViewGroupPermissionSet permissionSetLeft,
            PublicViewGroupPermission permissionRight)
        {
            // Copies the left set before setting the bit, so the left operand is never modified;
            // Add in the static form relies on this.
            PublicViewGroupPermissionSet result = new PublicViewGroupPermissionSet(permissionSetLeft);
            result.SetBit(permissionRight);
            return result;
        }

        /// <summary>
        /// Removes a permission from the permission set
        /// </summary>
        public static PublicViewGroupPermissionSet Subtract(PublicViewGroupPermissionSet permissionSetLeft, PublicViewGroupPermission permissionRight)
        {
            return permissionSetLeft - permissionRight;
        }

        /// <summary>
        /// Return new instance with the right permission removed from the left instance
        /// </summary>
        public static PublicViewGroupPermissionSet operator -(
            PublicViewGroupPermissionSet permissionSetLeft,
            PublicViewGroupPermission permissionRight)
        {
            // Copies before clearing, so the left operand keeps its flag.
            PublicViewGroupPermissionSet result = new PublicViewGroupPermissionSet(permissionSetLeft);
            result.ResetBit(permissionRight);
            return result;
        }

        /// <summary>
        /// Override method to return the same result as <see cref="operator ==(PublicViewGroupPermissionSet,PublicViewGroupPermissionSet)"/>
        /// </summary>
        public static bool Equals(PublicViewGroupPermissionSet permissionSetLeft, PublicViewGroupPermissionSet permissionSetRight)
        {
            return permissionSetLeft == permissionSetRight;
        }

        /// <summary>
        /// Equality operator to test if bit arrays are exactly the same
        /// </summary>
        public static bool operator ==(
            PublicViewGroupPermissionSet permissionSetLeft,
            PublicViewGroupPermissionSet permissionSetRight)
        {
            // object.Equals handles nulls: two nulls are equal, and one null against a set is
            // false, so neither side gets dereferenced when null.
            return object.Equals(permissionSetLeft, permissionSetRight);
        }

        /// <summary>
        /// Inequality operator to test if bit arrays are not exactly the same
        /// </summary>
        public static bool operator !=(
            PublicViewGroupPermissionSet permissionSetLeft,
            PublicViewGroupPermissionSet permissionSetRight)
        {
            // Defined through == so the two operators can never disagree.
            return !(permissionSetLeft == permissionSetRight);
        }

        /// <summary>
        /// Implementation of the IEquatable interface (generic equality support)
        /// </summary>
        public bool Equals(PublicViewGroupPermissionSet other)
        {
            return base.Equals(other);
        }

        /// <summary>
        /// Sealed because of the implemented IEquatable interface (including operators)
        /// </summary>
        public sealed override bool Equals(object obj)
        {
            PublicViewGroupPermissionSet permissionSet = obj as PublicViewGroupPermissionSet;
            // An object of another type, or null, is never equal; an exact type match goes on to
            // the flag comparison.
            if (permissionSet == null)
            {
                return false;
            }
            return Equals(permissionSet);
        }

        /// <summary/>
        public override int GetHashCode()
        {
            // Delegates to the base so that sets equal under Equals produce the same hash code.
            return base.GetHashCode();
        }

        /// <summary/>
        protected override String PermissionEnumToString(int value)
        {
            // These strings must match CreateFromActionId and PermissionEnumToActionId exactly, or
            // a set will not survive conversion to server identifiers and back.
            switch (value)
            {
                case (int) PublicViewGroupPermissionSetValue.Read:
                    return "GENERIC_READ";
                case (int) PublicViewGroupPermissionSetValue.Edit:
                    return "GENERIC_WRITE";
                case (int) PublicViewGroupPermissionSetValue.Delete:
                    return "DELETE";
                case (int) PublicViewGroupPermissionSetValue.Operate:
                    return "OPERATE";
                case (int) PublicViewGroupPermissionSetValue.AdministrateSecurity:
                    return "ADMIN_SECURITY";
                default:
                    // Any index outside 0 to 4 means storage and enum have drifted apart, so it
                    // throws instead of returning an unknown identifier.
                    throw new InternalVmoException(
                        string.Format(
                            CultureInfo.CurrentCulture, Resources.InvalidArgumentValue, "value", value));
            }
        }

        #endregion

        #region Internal members

        /// <summary>
        /// Initializes instance from complete set of actionId strings obtained from remote permissions.
        /// </summary>
        /// <param name="actionId">String representing remote permission, typically obtained from ACL</param>
        internal static PublicViewGroupPermission CreateFromActionId(
            // ReSharper disable once InconsistentNaming
            string actionId)
        {
            // Checked up front so a null gives ArgumentNullException rather than the
            // InternalVmoException of the unknown-identifier branch.
            if (actionId == null) throw new ArgumentNullException("actionId");

            // Matching is ordinal and case-sensitive, so "generic_read" is rejected as unknown.
            switch (actionId)
            {
                case "GENERIC_READ":
                    return new PublicViewGroupPermission(PublicViewGroupPermissionSetValue.Read);
                case "GENERIC_WRITE":
                    // The server's GENERIC_WRITE corresponds to the Edit flag in this client.
                    return new PublicViewGroupPermission(PublicViewGroupPermissionSetValue.Edit);
                case "DELETE":
                    return new PublicViewGroupPermission(PublicViewGroupPermissionSetValue.Delete);
                case "OPERATE":
                    return new PublicViewGroupPermission(PublicViewGroupPermissionSetValue.Operate);
                case "ADMIN_SECURITY":
                    return new PublicViewGroupPermission(PublicViewGroupPermissionSetValue.AdministrateSecurity);
                default:
                    // Any identifier the server sends that is not listed here aborts the whole
                    // conversion; nothing is skipped silently.
                    throw new InternalVmoException(
                        string.Format(
                            CultureInfo.CurrentCulture, Resources.InvalidArgumentValue, "actionId", actionId));
            }
        }

        /// <summary>
        /// Returns the ActionId configured in the API
        /// </summary>
        /// <param name="publicViewGroupPermission">PermissionSetValue for public view group</param>
        /// <returns>Configured ActionId</returns>
        static internal String PermissionEnumToActionId(PublicViewGroupPermissionSetValue publicViewGroupPermission)
        {
            // Inverse of CreateFromActionId; both switches must change together.
            switch (publicViewGroupPermission)
            {
                case PublicViewGroupPermissionSetValue.Read:
                    return "GENERIC_READ";
                case PublicViewGroupPermissionSetValue.Edit:
                    return "GENERIC_WRITE";
                case PublicViewGroupPermissionSetValue.Delete:
                    return "DELETE";
                case PublicViewGroupPermissionSetValue.Operate:
                    return "OPERATE";
                case PublicViewGroupPermissionSetValue.AdministrateSecurity:
                    return "ADMIN_SECURITY";
                default:
                    throw new InternalVmoException(
                        string.Format(
                            CultureInfo.CurrentCulture, Resources.InvalidArgumentValue, "publicViewGroupPermission", publicViewGroupPermission));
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
            PublicViewGroupPermissionSet result = new PublicViewGroupPermissionSet();

            // Duplicates in the array are harmless because setting a flag twice leaves it set. An
            // empty array gives an empty set, and a null array throws when enumerated.
            foreach (String actionId in actionIdArray)
            {
                PublicViewGroupPermission newPermission = CreateFromActionId(actionId);
                // Each += makes a new copy; the result is only ever the last copy.
                result += newPermission;
            }

            return result;
        }

        #endregion Internal members
    }
}
