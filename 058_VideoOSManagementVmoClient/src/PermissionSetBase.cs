using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using VideoOS.Management.VmoClient.Proxy;
using AccessControlEntry = VideoOS.Management.Client.Proxy.AccessControlEntry;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Defines a new instance of the PermissionsSetBase class.
    /// </summary>
    public abstract class PermissionSetBase
    {
        /// <summary>
        /// Gets the bit field storing state info for each supported permission.
        /// </summary>
        internal BitArray PermissionStorage { get; private set; }

        /// <summary>
        /// Gets the number of supported permissions.
        /// </summary>
        protected abstract int NumberOfElements { get; }


        /// <summary>
        /// Defines a new instance of the PermissionsSetBase class. No permissions are set.
        /// </summary>
        public PermissionSetBase()
        {
            // This calls the abstract NumberOfElements before the derived constructor runs.
            // Overrides must therefore return a constant and must not read derived fields.
            PermissionStorage = new BitArray(NumberOfElements);
        }

        /// <summary>
        /// Defines a new instance of the PermissionsSetBase.
        /// </summary>
        public PermissionSetBase(PermissionSetBase permissionSet)
        {
            if (permissionSet == null) throw new ArgumentNullException("permissionSet");
            // Cloning keeps the new set independent, so the operators can change the copy without
            // touching their operands.
            PermissionStorage = (BitArray)permissionSet.PermissionStorage.Clone();
        }


        /// <summary>
        /// Gets a string representation of an enum field.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        protected abstract string PermissionEnumToString(int value);

        /// <summary>
        /// Sets the bit at the specified index to value 1.
        /// </summary>
        /// <param name="index">Index of the bit to set.</param>
        internal void SetBitAt(int index)
        {
            PermissionStorage[index] = true;
        }

        /// <summary>
        /// Creates array of <see cref="AccessControlEntry"/> instances corresponding to the permission set.
        /// </summary>
        /// <param name="sidArray">SID/role array that identifies the user or role, associated with the permission.</param>
        /// <param name="accessDeny">Expected value of the AccessDeny property.</param>
        /// <returns></returns>
        internal AccessControlEntry[] CreateAccessControlEntries(string[] sidArray, bool accessDeny)
        {
            // The result has one entry for each set flag multiplied by each sid. For example, 3
            // flags and 2 sids give 6 entries. Entries are ordered by flag index, then by sid
            // order.
            List<AccessControlEntry> entries = new List<AccessControlEntry>();

            for (int i = 0; i < NumberOfElements; i++)
            {
                if (PermissionStorage[i])
                {
                    // An empty sidArray gives no entries. A null sidArray throws only if at least
                    // one flag is set.
                    foreach (string sid in sidArray)
                    {
                        AccessControlEntry entry = new AccessControlEntry
                        {
                            Sid = sid,
                            ActionId = PermissionEnumToString(i),
                            AccessDeny = accessDeny
                        };
                        entries.Add(entry);
                    }
                }
            }
            return entries.ToArray();
        }

        /// <summary>
        /// Checks if any permissions from one permission set are set.
        /// </summary>
        /// <param name="permissions">Permission set.</param>
        /// <returns><see langword="true"/> if any permission matches, otherwise <see langword="false"/>.</returns>
        internal bool HasAnyPermissionSet(PermissionSetBase permissions)
        {
            if (permissions == null) throw new ArgumentNullException("permissions");
            // The exact runtime type must match, because the bit indexes mean different
            // permissions in each derived set.
            if (GetType() != permissions.GetType()) throw new ArgumentException("The instance of the PermissionsSetBase is not of the same type as this instance.", "permissions");

            for (int i = 0; i < NumberOfElements; i++)
            {
                // if at least any permission from them list is used we do the action
                if (permissions.PermissionStorage[i] && PermissionStorage[i]) return true;
            }
            // An empty argument set always gives false.
            return false;
        }

        /// <summary>
        /// Checks if all permissions from one permission set are set.
        /// </summary>
        /// <param name="permissions">Permission set.</param>
        /// <returns><see langword="true"/> if all permissions matches, otherwise <see langword="false"/>.</returns>
        internal bool HasAllPermissionsSet(PermissionSetBase permissions)
        {
            if (permissions == null) throw new ArgumentNullException("permissions");
            if (GetType() != permissions.GetType()) throw new ArgumentException("The instance of the PermissionsSetBase is not of the same type as this instance.", "permissions");

            for (int i = 0; i < NumberOfElements; i++)
            {
                // if any permission from them list isn't set on this instance we do not have the correct permissions
                if (permissions.PermissionStorage[i] && !PermissionStorage[i]) return false;
            }
            // An empty argument set always gives true.
            return true;
        }

        /// <summary>
        /// Returns a value that indicates whether this instance is equal to a specified object.
        /// </summary>
        public bool Equals(PermissionSetBase other)
        {
            // Type is not checked here, so the derived Equals(object) overrides do that filtering.
            // Sets of different lengths could index out of range.
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            for (int i = 0; i < NumberOfElements; i++)
            {
                if (PermissionStorage[i] != other.PermissionStorage[i]) return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the hash code for this PermissionSet.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Based on the count alone, so it is constant per derived type and never changes when
            // flags are set.
            return NumberOfElements.GetHashCode();
        }


        /// <summary>
        /// Converts numeric value of the permission set to the string representation.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            var output = new StringBuilder();
            bool first = true;
            // Count equals NumberOfElements for sets built by these constructors. The output
            // follows flag index order, and an empty set gives an empty string.
            for (int i = 0; i < PermissionStorage.Count; i++)
            {
                if (PermissionStorage[i])
                {
                    if (first)
                    {
                        first = false;
                    }
                    else
                    {
                        output.Append(", ");
                    }
                    output.Append(PermissionEnumToString(i));
                }
            }
            return output.ToString();
        }

        /// <summary>
        /// Converts numeric value of the permission set to the string array representation.
        /// </summary>
        /// <returns></returns>
        public string[] ToArray()
        {
            // Each entry is an action id string, in flag index order. An empty set gives an empty
            // array.
            var output = new List<string>();
            for (int i = 0; i < PermissionStorage.Count; i++)
            {
                if (PermissionStorage[i])
                    output.Add(PermissionEnumToString(i));
            }
            return output.ToArray();
        }

        /// <summary>
        /// Creates an instance of the PermissionSetBase class from its string representation.
        /// </summary>
        /// <param name="actionIdArray"></param>
        /// <returns></returns>
        internal abstract PermissionSetBase CreateFromActionId(string[] actionIdArray);

        /// <summary>
        /// Adjusts this instance based on the version of the current server. If some permissions are
        /// not supported on the server version, these permission flags will be set.
        /// </summary>
        /// <typeparam name="T">Permission type.</typeparam>
        /// <param name="supportedPermissions">Instance of the permission type initialzed with the supported
        /// permissions for the current server.</param>
        internal T AdjustForSupportedPermissionsAllow<T>(T supportedPermissions) where T : PermissionSetBase
        {
            // Changes this instance and returns it, rather than a copy. Every flag the server does
            // not support is forced on. For an empty supported set, such as a speaker set below
            // v10_1, all 24 flags become true.
            for (int i = 0; i < supportedPermissions.PermissionStorage.Count; i++)
            {
                if (!supportedPermissions.PermissionStorage[i]) PermissionStorage[i] = true;
            }
            return (T)this;
        }

        /// <summary>
        /// Adjusts this instance based on the version of the current server. If some permissions are
        /// not supported on the server version, these permission flags will be cleared.
        /// </summary>
        /// <typeparam name="T">Permission type.</typeparam>
        /// <param name="supportedPermissions">Instance of the permission type initialized with the supported
        /// permissions for the current server.</param>
        internal T AdjustForSupportedPermissionsDeny<T>(T supportedPermissions) where T : PermissionSetBase
        {
            // Changes this instance and returns it. Unsupported flags are forced off, so an empty
            // supported set clears every flag.
            for (int i = 0; i < supportedPermissions.PermissionStorage.Count; i++)
            {
                if (!supportedPermissions.PermissionStorage[i]) PermissionStorage[i] = false;
            }
            return (T)this;
        }
    }
}
