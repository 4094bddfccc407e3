using System;
using System.Collections.Generic;
using VideoOS.Management.Client.Proxy;

namespace VideoOS.Management.Client
{
    public abstract partial class VmoObject
    {
        /// <summary>
        /// The permission set that a server action id stands for; objects that list their
        /// permissions override this.
        /// </summary>
        protected virtual PermissionSetBase PermissionSetFromActionId(string actionId)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The entries whose action belongs to <paramref name="permissions"/>, as permission infos.
        /// </summary>
        private T[] CreatePermissionInfoArray<T>(AccessControlEntry[] accessControlEntries, PermissionSetBase permissions) where T : PermissionInfo, new()
        {
            if (accessControlEntries == null)
                throw new ArgumentNullException("accessControlEntries");

            var result = new List<T>();
            foreach (AccessControlEntry entry in accessControlEntries)
            {
                PermissionSetBase permission = PermissionSetFromActionId(entry.ActionId);
                if (!permissions.HasAnyPermissionSet(permission)) continue;
                var info = new T();
                info.SetPermissionInfo(entry, permission);
                result.Add(info);
            }
            return result.ToArray();
        }
    }
}
