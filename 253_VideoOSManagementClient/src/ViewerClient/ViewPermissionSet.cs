/*
 * Stores a view's three rights as bits in the base class's PermissionStorage and converts between
 * those bits and the server's action-id strings. A set is built by OR-ing one single-bit set per
 * action id.
 */
using System;
using VideoOS.Management.Client.Properties;

namespace VideoOS.Management.Client.ViewerClient
{
    /// <summary>
    /// The permissions of a view: read, write and delete.
    /// </summary>
    public sealed class ViewPermissionSet : PermissionSetBase, IEquatable<ViewPermissionSet>
    {
        public bool Read
        {
            get { return PermissionStorage[(int)ViewPermissionSetValue.Read]; }
        }

        public bool Write
        {
            get { return PermissionStorage[(int)ViewPermissionSetValue.Write]; }
        }

        public bool Delete
        {
            get { return PermissionStorage[(int)ViewPermissionSetValue.Delete]; }
        }

        protected override int NumberOfElements
        {
            // There is one slot per permission. Adding a permission means raising this count and
            // extending both switches that map action ids.
            get { return 3; }
        }

        public ViewPermissionSet()
        {
        }

        public ViewPermissionSet(ViewPermissionSet permissionSet)
            : base(permissionSet)
        {
        }

        internal static ViewPermissionSet All
        {
            get
            {
                var all = new ViewPermissionSet();
                // Each read builds a fresh set, so a caller that changes the returned set does not
                // affect later reads.
                all.PermissionStorage.SetAll(true);
                return all;
            }
        }

        public bool Equals(ViewPermissionSet other)
        {
            return base.Equals(other);
        }

        public sealed override bool Equals(object obj)
        {
            // Objects that are not ViewPermissionSet become null here, and the base comparison
            // then decides the result.
            return Equals(obj as ViewPermissionSet);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        protected override string PermissionEnumToString(int value)
        {
            switch (value)
            {
                // These strings must stay identical to the cases in CreateFromActionId so that an
                // id converted both ways maps back to the same bit.
                case (int)ViewPermissionSetValue.Read: return "GENERIC_READ";
                case (int)ViewPermissionSetValue.Write: return "GENERIC_WRITE";
                case (int)ViewPermissionSetValue.Delete: return "DELETE";
                default:
                    throw new InternalVmoException(string.Format(Resources.InvalidArgumentValue, "value", value));
            }
        }

        /// <summary>
        /// The set that holds the one permission that the server's action id stands for.
        /// </summary>
        internal static ViewPermissionSet CreateFromActionId(string actionId)
        {
            var permissionSet = new ViewPermissionSet();
            switch (actionId)
            {
                case "GENERIC_READ": permissionSet.PermissionStorage[(int)ViewPermissionSetValue.Read] = true; break;
                case "GENERIC_WRITE": permissionSet.PermissionStorage[(int)ViewPermissionSetValue.Write] = true; break;
                case "DELETE": permissionSet.PermissionStorage[(int)ViewPermissionSetValue.Delete] = true; break;
                default:
                    // An unrecognised id throws instead of being ignored, so one bad entry fails
                    // the whole array conversion below.
                    throw new InternalVmoException(string.Format(Resources.InvalidArgumentValue, "actionId", actionId));
            }
            return permissionSet;
        }

        internal override PermissionSetBase CreateFromActionId(string[] actionIdArray)
        {
            var permissionSet = new ViewPermissionSet();
            // Example: { "GENERIC_READ", "DELETE" } sets Read and Delete and leaves Write false.
            // An empty array gives no rights, a duplicate id is harmless, and a null array throws
            // from the foreach.
            foreach (string actionId in actionIdArray)
            {
                permissionSet.PermissionStorage.Or(CreateFromActionId(actionId).PermissionStorage);
            }
            return permissionSet;
        }
    }

    public sealed class ViewPermissionInfo : PermissionInfo
    {
        public ViewPermissionSet PermissionType
        {
            // The cast throws InvalidCastException if PermissionTypeInternal holds another kind of
            // permission set.
            get { return (ViewPermissionSet)PermissionTypeInternal; }
        }
    }
}
