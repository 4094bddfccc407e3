using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using VideoOS.Management.VmoClient.Properties;
using VideoOS.Management.VmoClient.Proxy;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// <see cref="SitePermissionSet"/> is the container for site permissions. 
    /// This class is immutable. 
    /// </summary>
    public sealed class SitePermissionSet : PermissionSetBase, IEquatable<SitePermissionSet>
    {
        #region DRARIVEL API 

        /// <summary>
        /// Get the READ permission
        /// </summary>
        public bool Read
        {
            // Only one flag exists, Read, at index 0.
            [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
            get { return PermissionStorage[(int)SitePermissionSetValue.Read]; }
        }

        /// <summary/>
        protected override int NumberOfElements
        {
            get
            {
                // Must equal the number of SitePermissionSetValue entries, because enum values
                // index the storage directly.
                return 1;
            }
        }

        /// <summary/>
        public SitePermissionSet()
        {
        }


        /// <summary/>
        public SitePermissionSet(SitePermission permission)
        {
            SetBit(permission);
        }

        /// <summary/>
        public SitePermissionSet(SitePermissionSet permissionSet) : base(permissionSet)
        {
        }

        /// <summary>
        /// Adds a new permission to the permission set
        /// </summary>
        /// <param name="permission">The permission that is added</param>
        public void Add(SitePermission permission)
        {
            // Changes this instance in place, unlike operator +, which returns a copy.
            SetBit(permission);
        }

        /// <summary>
        /// Removes a permission from the permission set
        /// </summary>
        /// <param name="permission">The permission that is removed</param>
        // ReSharper disable once UnusedMember.Global
        public void Subtract(SitePermission permission)
        {
            // Changes this instance in place, unlike operator -, which returns a copy.
            ResetBit(permission);
        }

        /// <summary>
        /// Implementation of the IEquatable interface (generic equality support)
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public bool Equals(SitePermissionSet other)
        {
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
            SitePermissionSet permissionSet = obj as SitePermissionSet;
            if (permissionSet == null)
            {
                return false;
            }

            return Equals(permissionSet);
        }

        /// <summary>
        /// Sets the bit value of a specified permission
        /// </summary>
        internal void SetBit(SitePermission permission)
        {
            // The enum value is the storage index, so it must be less than NumberOfElements (1).
            PermissionStorage[(int)permission.Value] = true;
        }

        /// <summary>
        /// Resets the bit value of a specified permission
        /// </summary>
        internal void ResetBit(SitePermission permission)
        {
            PermissionStorage[(int)permission.Value] = false;
        }

        /// <summary>
        /// Returns a list of supported permissions for a specific building block version
        /// </summary>
        /// <param name="version"></param>
        /// <returns></returns>
        public static SitePermissionSet SupportedPermissions(ServerVersion version)
        {
            SitePermissionSet result = new SitePermissionSet();

            // Read is the only flag, so both branches currently give the same set; the split keeps
            // room for flags added in 7.0 or later.
            if (version < ServerVersions.v7_0)
            {
                result.SetBit(SitePermission.Read);
            }
            else
            {
                result.PermissionStorage.SetAll(true);
            }
            return result;
        }

        /// <summary>
        /// Return new instance with "OR" applied per permission flag for left and right instance 
        /// </summary>
        public static SitePermissionSet operator +(SitePermissionSet permissionSetLeft, SitePermission permissionRight)
        {
            // The left operand is copied, so it stays unchanged.
            SitePermissionSet result = new SitePermissionSet(permissionSetLeft);
            result.SetBit(permissionRight);
            return result;
        }

        /// <summary>
        /// Remove a permission from a permission set
        /// </summary>
        public static SitePermissionSet operator -(SitePermissionSet permissionSetLeft, SitePermission permissionRight)
        {
            SitePermissionSet result = new SitePermissionSet(permissionSetLeft);
            result.ResetBit(permissionRight);
            return result;
        }

        /// <summary>
        /// Equality operator to test if bit arrays are exactly the same
        /// </summary>
        public static bool operator ==(SitePermissionSet permissionSetLeft, SitePermissionSet permissionSetRight)
        {
            // The static object.Equals is reached because the class defines no two-argument Equals
            // of its own; it handles nulls first and then calls the overridden Equals.
            return Equals(permissionSetLeft, permissionSetRight);
        }

        /// <summary>
        /// Inequality operator to test if bit arrays are not exactly the same
        /// </summary>
        public static bool operator !=(SitePermissionSet permissionSetLeft, SitePermissionSet permissionSetRight)
        {
            return !(permissionSetLeft == permissionSetRight);
        }

        /// <summary>
        /// Gets the HashCode for the object
        /// </summary>
        public override int GetHashCode()
        {
            // Same hash as the base, consistent with the base equality Equals uses.
            return base.GetHashCode();
        }

        /// <summary/>
        protected override String PermissionEnumToString(int value)
        {
            switch (value)
            {
                case (int)SitePermissionSetValue.Read:
                    return "GENERIC_READ";
                default:
                    throw new InternalVmoException(
                        string.Format(
                            CultureInfo.CurrentCulture, Resources.InvalidArgumentValue, "value", value));
            }
        }

        #endregion

        #region Internal members

        /// <summary>
        /// Initializes instance from complete set of actionId strings obtained from external permissions.
        /// </summary>
        /// <param name="actionId">String representing external permission, typically obtained from ACL</param>
        internal static SitePermission CreateFromActionId(
            // ReSharper disable once InconsistentNaming
            string actionId)
        {
            // A null identifier gives InternalVmoException here, since no case matches, rather
            // than ArgumentNullException.
            switch (actionId)
            {
                case "GENERIC_READ":
                    return new SitePermission(SitePermissionSetValue.Read);
                default:
                    throw new InternalVmoException(
                        string.Format(CultureInfo.CurrentCulture, Resources.InvalidArgumentValue, "actionId", actionId));
            }
        }

        /// <summary>
        /// Initializes instance from actionId string array obtained from external permissions.
        /// </summary>
        /// <param name="actionIdArray">String array representing external permission, typically obtained from ACL</param>
        /// <returns></returns>
        // ReSharper disable once InconsistentNaming
        internal override PermissionSetBase CreateFromActionId(String[] actionIdArray)
        {
            SitePermissionSet result = new SitePermissionSet();

            // A repeated identifier sets the same flag again; an empty array gives an empty set.
            foreach (String actionId in actionIdArray)
            {
                SitePermission newPermission = CreateFromActionId(actionId);
                result += newPermission;
            }

            return result;
        }

        #endregion Internal members
    }
}
