using System;
using System.Collections;
using System.Collections.Generic;
using VideoOS.Management.Client.Proxy;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// Base of the permission sets: one bit per permission of the object type, each bit named by
    /// the action id that the server knows it by.
    /// </summary>
    public abstract class PermissionSetBase
    {
        internal BitArray PermissionStorage { get; private set; }

        protected abstract int NumberOfElements { get; }

        protected PermissionSetBase()
        {
            // NumberOfElements is a constant of each derived type, so it can be read here.
            PermissionStorage = new BitArray(NumberOfElements);
        }

        protected PermissionSetBase(PermissionSetBase permissionSet)
        {
            if (permissionSet == null) throw new ArgumentNullException("permissionSet");
            PermissionStorage = (BitArray)permissionSet.PermissionStorage.Clone();
        }

        protected abstract string PermissionEnumToString(int value);

        internal abstract PermissionSetBase CreateFromActionId(string[] actionIdArray);

        /// <summary>
        /// One entry for each set permission and each sid, in permission order.
        /// </summary>
        internal AccessControlEntry[] CreateAccessControlEntries(string[] sidArray, bool accessDeny)
        {
            var entries = new List<AccessControlEntry>();
            for (int i = 0; i < NumberOfElements; i++)
            {
                if (!PermissionStorage[i]) continue;
                foreach (string sid in sidArray)
                {
                    entries.Add(new AccessControlEntry { Sid = sid, ActionId = PermissionEnumToString(i), AccessDeny = accessDeny });
                }
            }
            return entries.ToArray();
        }

        /// <summary>
        /// True when this set and <paramref name="permissions"/>, of the same type, share a permission.
        /// </summary>
        internal bool HasAnyPermissionSet(PermissionSetBase permissions)
        {
            if (permissions == null) throw new ArgumentNullException("permissions");
            if (GetType() != permissions.GetType()) throw new ArgumentException("The permission set is not of the same type as this instance.", "permissions");
            for (int i = 0; i < NumberOfElements; i++)
            {
                if (permissions.PermissionStorage[i] && PermissionStorage[i]) return true;
            }
            return false;
        }

        public bool Equals(PermissionSetBase other)
        {
            if (ReferenceEquals(other, null)) return false;
            if (ReferenceEquals(this, other)) return true;
            for (int i = 0; i < NumberOfElements; i++)
            {
                if (PermissionStorage[i] != other.PermissionStorage[i]) return false;
            }
            return true;
        }

        public override int GetHashCode()
        {
            return NumberOfElements.GetHashCode();
        }

        /// <summary>
        /// The action ids of the set permissions, in permission order.
        /// </summary>
        public string[] ToArray()
        {
            var actionIds = new List<string>();
            for (int i = 0; i < NumberOfElements; i++)
            {
                if (PermissionStorage[i]) actionIds.Add(PermissionEnumToString(i));
            }
            return actionIds.ToArray();
        }

        public override string ToString()
        {
            return string.Join(", ", ToArray());
        }
    }
}
