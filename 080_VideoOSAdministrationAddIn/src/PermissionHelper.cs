using System;
using VideoOS.Management.VmoClient;
using System.Linq;
using System.Globalization;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Helper class with various "conversion" methods.
    /// </summary>
    internal static class PermissionHelper
    {
        /// <summary>
        /// Method for converting a single string to a ManagementServerPermission enum if possible.
        /// </summary>
        /// <param name="value">String value to try converting.</param>
        /// <param name="permissionValue">If TryGetPermissionValue return true this contains the wanted ManagementServerPermissionSetValue enum.</param>
        /// <returns>True if conversion possible, false if not.</returns>
        internal static bool TryGetPermissionValue(string value, out ManagementServerPermissionSetValue permissionValue)
        {
            // The name check ignores case, so "edit" and "EDIT" both pass and Enum.Parse is also
            // told to ignore case; a name that is not an exact member name never reaches
            // Enum.Parse, so numeric strings such as "2" are rejected here rather than parsed.
            var ret = EnumUtil.IsDefined(typeof(ManagementServerPermissionSetValue), value);
            if (ret)
            {
                permissionValue = (ManagementServerPermissionSetValue)Enum.Parse(typeof(ManagementServerPermissionSetValue),
                                                                    value,
                                                                    true);
                return true;
            }

            // Read is only a placeholder required by the out parameter; callers must go by the
            // false return and not treat this value as a parsed result.
            permissionValue = ManagementServerPermissionSetValue.Read;
            return false;
        }

        /// <summary>
        /// Method for converting a single string to a VideoWallPermission enum if possible.
        /// </summary>
        /// <param name="value">String value to try converting.</param>
        /// <param name="permissionValue">If TryGetPermissionValue return true this contains the wanted VideoWallPermissionSetValue enum.</param>
        /// <returns>True if conversion possible, false if not.</returns>
        internal static bool TryGetPermissionValue(string value, out VideoWallPermissionSetValue permissionValue)
        {
            // Same case-insensitive name check as the server overload; only whole member names are
            // accepted, never numeric text or comma-separated flag lists.
            var ret = EnumUtil.IsDefined(typeof(VideoWallPermissionSetValue), value);
            if (ret)
            {
                permissionValue = (VideoWallPermissionSetValue)Enum.Parse(typeof(VideoWallPermissionSetValue),
                                                                    value,
                                                                    true);
                return true;
            }

            // Placeholder for the out parameter only; the false return is what tells the caller
            // the name was not recognised.
            permissionValue = VideoWallPermissionSetValue.Read;
            return false;
        }

        /// <summary>
        /// Method for converting a single string to a PublicViewGroupPermissionSetValue enum if possible.
        /// </summary>
        /// <param name="value">String value to try converting.</param>
        /// <param name="permissionValue">If TryGetPermissionValue return true this contains the wanted PublicViewGroupPermissionSetValue enum.</param>
        /// <returns>True if conversion possible, false if not.</returns>
        internal static bool TryGetPermissionValue(string value, out PublicViewGroupPermissionSetValue permissionValue)
        {
            // Matching is by member name without regard to case, so the later Enum.Parse cannot
            // throw for a value that passed this check.
            var ret = EnumUtil.IsDefined(typeof(PublicViewGroupPermissionSetValue), value);
            if (ret)
            {
                permissionValue = (PublicViewGroupPermissionSetValue)Enum.Parse(typeof(PublicViewGroupPermissionSetValue),
                                                                    value,
                                                                    true);
                return true;
            }

            // Read is returned on failure purely to satisfy the out parameter.
            permissionValue = PublicViewGroupPermissionSetValue.Read;
            return false;
        }

        /// <summary>
        /// Method for converting a single string to a UserDefinedEventPermission enum if possible.
        /// </summary>
        /// <param name="value">String value to try converting.</param>
        /// <param name="permissionValue">If TryGetPermissionValue return true this contains the wanted UserDefinedEventPermissionSetValue enum.</param>
        /// <returns>True if conversion possible, false if not.</returns>
        internal static bool TryGetPermissionValue(string value, out UserDefinedEventPermissionSetValue permissionValue)
        {
            // A null or empty value simply fails this check, so the method returns false instead
            // of throwing.
            var ret = EnumUtil.IsDefined(typeof(UserDefinedEventPermissionSetValue), value);
            if (ret)
            {
                permissionValue = (UserDefinedEventPermissionSetValue)Enum.Parse(typeof(UserDefinedEventPermissionSetValue),
                                                                                  value,
                                                                                  true);
                return true;
            }

            // Placeholder value on failure; rely on the false return, not on this Read.
            permissionValue = UserDefinedEventPermissionSetValue.Read;
            return false;
        }

        /// <summary>
        /// Method for converting a single string to a ManagementServerPermission if possible.
        /// </summary>
        /// <param name="value">Value to try converting.</param>
        /// <param name="permission">If TryGePermission return true this contains the wanted ManagementServerPermission.</param>
        /// <returns>True if conversion possible, false if not.</returns>
        internal static bool TryGetPermission(string value, out ManagementServerPermission permission)
        {
            ManagementServerPermissionSetValue permissionValue;
            // A name that is not a member yields false and a null permission; only a member with
            // no case below reaches the default branch and throws.
            var ret = TryGetPermissionValue(value, out permissionValue);
            if (ret)
            {
                // Each set value maps to the permission object of the same name; adding a member
                // to the enum without adding a case here makes that name throw instead of
                // returning false.
                switch (permissionValue)
                {
                    case ManagementServerPermissionSetValue.Connect:
                        permission = ManagementServerPermission.Connect;
                        return true;
                    case ManagementServerPermissionSetValue.Read:
                        permission = ManagementServerPermission.Read;
                        return true;
                    case ManagementServerPermissionSetValue.Edit:
                        permission = ManagementServerPermission.Edit;
                        return true;
                    case ManagementServerPermissionSetValue.AdministrateSecurity:
                        permission = ManagementServerPermission.AdministrateSecurity;
                        return true;
                    case ManagementServerPermissionSetValue.StatusApi:
                        permission = ManagementServerPermission.StatusApi;
                        return true;
                    case ManagementServerPermissionSetValue.AdministrateFederatedSiteHierarchy:
                        permission = ManagementServerPermission.AdministrateFederatedSiteHierarchy;
                        return true;
                    case ManagementServerPermissionSetValue.BackupConfiguration:
                        permission = ManagementServerPermission.BackupConfiguration;
                        return true;
                    case ManagementServerPermissionSetValue.AuthorizeUser:
                        permission = ManagementServerPermission.AuthorizeUser;
                        return true;
                    default:
                        // Reached only for a defined enum member lacking a mapping, so this
                        // signals an incomplete switch rather than bad input.
                        throw new NotImplementedException(string.Format(CultureInfo.CurrentCulture, "Unknown permission value = {0}", permissionValue));
                }
            }

            // Callers that ignore the return value will see null here.
            permission = null;
            return false;
        }

        /// <summary>
        /// Method for converting a single string to a VideoWallPermission if possible.
        /// </summary>
        /// <param name="value">Value to try converting.</param>
        /// <param name="permission">If TryGePermission return true this contains the wanted VideoWallPermission.</param>
        /// <returns>True if conversion possible, false if not.</returns>
        internal static bool TryGetPermission(string value, out VideoWallPermission permission)
        {
            VideoWallPermissionSetValue permissionValue;
            // Unknown names give false with a null permission; known names without a case throw
            // below.
            var ret = TryGetPermissionValue(value, out permissionValue);
            if (ret)
            {
                // One case per set value; a new enum member needs a case here or parsing its name
                // throws.
                switch (permissionValue)
                {
                    case VideoWallPermissionSetValue.Read:
                        permission = VideoWallPermission.Read;
                        return true;
                    case VideoWallPermissionSetValue.Edit:
                        permission = VideoWallPermission.Write;
                        return true;
                    case VideoWallPermissionSetValue.Delete:
                        permission = VideoWallPermission.Delete;
                        return true;
                    case VideoWallPermissionSetValue.Operate:
                        permission = VideoWallPermission.Operate;
                        return true;
                    case VideoWallPermissionSetValue.AdministrateSecurity:
                        permission = VideoWallPermission.AdministrateSecurity;
                        return true;
                    case VideoWallPermissionSetValue.Playback:
                        permission = VideoWallPermission.Playback;
                        return true;
                    default:
                        // Thrown only for a defined member that has no mapping above.
                        throw new NotImplementedException(string.Format(CultureInfo.CurrentCulture, "Unknown permission value = {0}", permissionValue));
                }
            }
            // Null on failure, so the caller must check the return before using the permission.
            permission = null;
            return false;
        }

        /// <summary>
        /// Method for converting a single string to a PublicViewGroupPermission if possible.
        /// </summary>
        /// <param name="value">Value to try converting.</param>
        /// <param name="permission">If TryGePermission return true this contains the wanted PublicViewGroupPermission.</param>
        /// <returns>True if conversion possible, false if not.</returns>
        internal static bool TryGetPermission(string value, out PublicViewGroupPermission permission)
        {
            PublicViewGroupPermissionSetValue permissionValue;
            // Unknown names give false; defined names missing from the switch throw.
            var ret = TryGetPermissionValue(value, out permissionValue);
            if (ret)
            {
                // Maps each set value to the permission of the same name; keep in step with the
                // enum.
                switch (permissionValue)
                {
                    case PublicViewGroupPermissionSetValue.Read:
                        permission = PublicViewGroupPermission.Read;
                        return true;
                    case PublicViewGroupPermissionSetValue.Edit:
                        permission = PublicViewGroupPermission.Write;
                        return true;
                    case PublicViewGroupPermissionSetValue.Delete:
                        permission = PublicViewGroupPermission.Delete;
                        return true;
                    case PublicViewGroupPermissionSetValue.Operate:
                        permission = PublicViewGroupPermission.Operate;
                        return true;
                    case PublicViewGroupPermissionSetValue.AdministrateSecurity:
                        permission = PublicViewGroupPermission.AdministrateSecurity;
                        return true;
                    default:
                        // Signals a defined member with no mapping, not invalid input.
                        throw new NotImplementedException(string.Format(CultureInfo.CurrentCulture, "Unknown permission value = {0}", permissionValue));
                }
            }
            // Null on failure; check the return value first.
            permission = null;
            return false;
        }

        /// <summary>
        /// Method for converting a single string to a UserDefinedEventPermission if possible.
        /// </summary>
        /// <param name="value">Value to try converting.</param>
        /// <param name="permission">If TryGePermission return true this contains the wanted UserDefinedEventPermission.</param>
        /// <returns>True if conversion possible, false if not.</returns>
        internal static bool TryGetPermission(string value, out UserDefinedEventPermission permission)
        {
            UserDefinedEventPermissionSetValue permissionValue;
            // Unknown names give false; defined names missing from the switch throw.
            var ret = TryGetPermissionValue(value, out permissionValue);
            if (ret)
            {
                // Maps each set value to the permission of the same name; keep in step with the
                // enum.
                switch (permissionValue)
                {
                    case UserDefinedEventPermissionSetValue.Read:
                        permission = UserDefinedEventPermission.Read;
                        return true;
                    case UserDefinedEventPermissionSetValue.Edit:
                        permission = UserDefinedEventPermission.Write;
                        return true;
                    case UserDefinedEventPermissionSetValue.Delete:
                        permission = UserDefinedEventPermission.Delete;
                        return true;
                    case UserDefinedEventPermissionSetValue.Trigger:
                        permission = UserDefinedEventPermission.Trigger;
                        return true;
                    case UserDefinedEventPermissionSetValue.AdministrateSecurity:
                        permission = UserDefinedEventPermission.AdministrateSecurity;
                        return true;
                    default:
                        // Signals a defined member with no mapping, not invalid input.
                        throw new NotImplementedException(string.Format(CultureInfo.CurrentCulture, "Unknown permission value = {0}", permissionValue));
                }
            }
            // Null on failure; check the return value first.
            permission = null;
            return false;
        }

        /// <summary>
        /// Method for getting the permission state on a certain permission.
        /// </summary>
        /// <param name="serverPermissions">The permissions to get current permissions state from.</param>
        /// <param name="permissionValue">The permission to get the state of.</param>
        /// <param name="permState">The permission state for the permission.</param>
        /// <returns>True if succeeded to find permission state, false if not.</returns>
        internal static bool TryGetPermissionState(ManagementServerPermissionInfo[] serverPermissions, ManagementServerPermissionSetValue permissionValue, out PermissionState permState)
        {
            // The first grant whose type flag matches wins, so the order of the array decides the
            // result when several grants carry the same flag. The array must not be null, as there
            // is no null check in this overload.
            foreach (var permissions in serverPermissions)
            {
                // The switch sits inside the loop, so an unknown value only throws when the array
                // has at least one entry; an empty array returns false for any value.
                switch (permissionValue)
                {
                    case ManagementServerPermissionSetValue.Connect:
                        if (permissions.PermissionType.Connect)
                        {
                            permState = permissions.PermissionState;
                            return true;
                        }

                        break;
                    case ManagementServerPermissionSetValue.Read:
                        if (permissions.PermissionType.Read)
                        {
                            permState = permissions.PermissionState;
                            return true;
                        }

                        break;
                    // Edit is looked up through the Write flag of the grant type.
                    case ManagementServerPermissionSetValue.Edit:
                        if (permissions.PermissionType.Write)
                        {
                            permState = permissions.PermissionState;
                            return true;
                        }

                        break;
                    case ManagementServerPermissionSetValue.AdministrateSecurity:
                        if (permissions.PermissionType.AdministrateSecurity)
                        {
                            permState = permissions.PermissionState;
                            return true;
                        }

                        break;
                    case ManagementServerPermissionSetValue.StatusApi:
                        if (permissions.PermissionType.StatusApi)
                        {
                            permState = permissions.PermissionState;
                            return true;
                        }

                        break;
                    case ManagementServerPermissionSetValue.AdministrateFederatedSiteHierarchy:
                        // This case tests the AdministrateFederatedSiteHierarchy flag of the grant type.
                        if (permissions.PermissionType.AdministrateFederatedSiteHierarchy)
                        {
                            permState = permissions.PermissionState;
                            return true;
                        }

                        break;
                    case ManagementServerPermissionSetValue.BackupConfiguration:
                        // This case tests the BackupConfiguration flag of the grant type.
                        if (permissions.PermissionType.BackupConfiguration)
                        {
                            permState = permissions.PermissionState;
                            return true;
                        }

                        break;
                    case ManagementServerPermissionSetValue.AuthorizeUser:
                        if (permissions.PermissionType.AuthorizeUser)
                        {
                            permState = permissions.PermissionState;
                            return true;
                        }

                        break;
                    default:
                        throw new ArgumentException("Unknown permission value in TryGetPermissionState().", "permissionValue");
                }
            }

            // Revoke (not set) with false means no grant in the array carried the requested flag.
            permState = PermissionState.Revoke;
            return false;
        }

        /// <summary>
        /// Method for getting the permission state on a certain permission.
        /// </summary>
        /// <param name="serverPermissions">The permissions to get current permissions state from.</param>
        /// <param name="permissionValue">The permission to get the state of.</param>
        /// <param name="permState">The permission state for the permission.</param>
        /// <returns>True if succeeded to find permission state, false if not.</returns>
        internal static bool TryGetPermissionState(ManagementServerPermissionInfo[] serverPermissions, string permissionValue, out PermissionState permState)
        {
            // Names are matched without regard to case before parsing, so Enum.Parse cannot throw
            // here; an unknown name returns false with Revoke (not set).
            var ret = EnumUtil.IsDefined(typeof(ManagementServerPermissionSetValue),
                            permissionValue);
            if (ret)
            {
                var tempValue = (ManagementServerPermissionSetValue)Enum.Parse(typeof(ManagementServerPermissionSetValue),
                                                             permissionValue,
                                                             true);

                return PermissionHelper.TryGetPermissionState(serverPermissions, tempValue, out permState);
            }

            permState = PermissionState.Revoke;
            return false;
        }

        /// <summary>
        /// Method for getting the permission state on a certain permission.
        /// </summary>
        /// <param name="videoWallPermissions">The permissions to get current permissions state from.</param>
        /// <param name="permissionValue">The permission to get the state of.</param>
        /// <param name="permState">The permission state for the permission.</param>
        /// <returns>True if succeeded to find permission state, false if not.</returns>
        internal static bool TryGetPermissionState(VideoWallPermissionInfo[] videoWallPermissions, VideoWallPermissionSetValue permissionValue, out PermissionState permState)
        {
            // First matching grant wins; the array must not be null here, and an empty array
            // returns false for any value.
            foreach (var permissions in videoWallPermissions)
            {
                switch (permissionValue)
                {
                    case VideoWallPermissionSetValue.Read:
                        if (permissions.PermissionType.Read)
                        {
                            permState = permissions.PermissionState;
                            return true;
                        }

                        break;
                    case VideoWallPermissionSetValue.Edit:
                        if (permissions.PermissionType.Write)
                        {
                            permState = permissions.PermissionState;
                            return true;
                        }

                        break;
                    case VideoWallPermissionSetValue.Delete:
                        if (permissions.PermissionType.Delete)
                        {
                            permState = permissions.PermissionState;
                            return true;
                        }

                        break;
                    case VideoWallPermissionSetValue.Operate:
                        if (permissions.PermissionType.Operate)
                        {
                            permState = permissions.PermissionState;
                            return true;
                        }

                        break;
                    case VideoWallPermissionSetValue.AdministrateSecurity:
                        if (permissions.PermissionType.AdministrateSecurity)
                        {
                            permState = permissions.PermissionState;
                            return true;
                        }

                        break;
                    case VideoWallPermissionSetValue.Playback:
                        if (permissions.PermissionType.Playback)
                        {
                            permState = permissions.PermissionState;
                            return true;
                        }

                        break;
                    default:
                        throw new ArgumentException("Unknown permission value in TryGetPermissionState().", "permissionValue");
                }
            }

            // Revoke (not set) with false means no grant carried the requested flag.
            permState = PermissionState.Revoke;
            return false;
        }

        /// <summary>
        /// Method for getting the permission state on a certain permission.
        /// </summary>
        /// <param name="videoWallPermissions">The permissions to get current permissions state from.</param>
        /// <param name="permissionValue">The permission to get the state of.</param>
        /// <param name="permState">The permission state for the permission.</param>
        /// <returns>True if succeeded to find permission state, false if not.</returns>
        internal static bool TryGetPermissionState(VideoWallPermissionInfo[] videoWallPermissions, string permissionValue, out PermissionState permState)
        {
            // Case-insensitive name check guards the Enum.Parse call; unknown names give false
            // with Revoke (not set).
            var ret = EnumUtil.IsDefined(typeof(VideoWallPermissionSetValue),
                            permissionValue);
            if (ret)
            {
                var tempValue = (VideoWallPermissionSetValue)Enum.Parse(typeof(VideoWallPermissionSetValue),
                                                             permissionValue,
                                                             true);

                return TryGetPermissionState(videoWallPermissions, tempValue, out permState);
            }

            permState = PermissionState.Revoke;
            return false;
        }

        /// <summary>
        /// Method for getting the permission state on a certain permission.
        /// </summary>
        /// <param name="serverGroupPermissions">The permissions to get current permissions state from.</param>
        /// <param name="permissionValue">The permission to get the state of.</param>
        /// <param name="permState">The permission state for the permission.</param>
        /// <returns>True if succeeded to find permission state, false if not.</returns>
        internal static bool TryGetPermissionState(PublicViewGroupPermissionInfo[] serverGroupPermissions, PublicViewGroupPermissionSetValue permissionValue, out PermissionState permState)
        {
            // Unlike the other overloads, a null array is accepted here and treated as having no
            // grants.
            if (serverGroupPermissions != null)
            {
                foreach (var permissions in serverGroupPermissions)
                {
                    switch (permissionValue)
                    {
                        case PublicViewGroupPermissionSetValue.Read:
                            if (permissions.PermissionType.Read)
                            {
                                permState = permissions.PermissionState;
                                return true;
                            }

                            break;
                        case PublicViewGroupPermissionSetValue.Edit:
                            // Write is looked up through the Edit flag of the grant type.
                            if (permissions.PermissionType.Edit)
                            {
                                permState = permissions.PermissionState;
                                return true;
                            }

                            break;
                        case PublicViewGroupPermissionSetValue.Delete:
                            if (permissions.PermissionType.Delete)
                            {
                                permState = permissions.PermissionState;
                                return true;
                            }

                            break;
                        case PublicViewGroupPermissionSetValue.Operate:
                            if (permissions.PermissionType.Operate)
                            {
                                permState = permissions.PermissionState;
                                return true;
                            }

                            break;
                        case PublicViewGroupPermissionSetValue.AdministrateSecurity:
                            if (permissions.PermissionType.AdministrateSecurity)
                            {
                                permState = permissions.PermissionState;
                                return true;
                            }

                            break;
                        default:
                            throw new ArgumentException("Unknown permission value in TryGetPermissionState().", "permissionValue");
                    }
                }
            }

            // Reached for a null or empty array or when no grant carries the flag.
            permState = PermissionState.Revoke;
            return false;
        }

        /// <summary>
        /// Method for getting the permission state on a certain permission.
        /// </summary>
        /// <param name="serverGroupPermissions">The permissions to get current permissions state from.</param>
        /// <param name="permissionValue">The permission to get the state of.</param>
        /// <param name="permState">The permission state for the permission.</param>
        /// <returns>True if succeeded to find permission state, false if not.</returns>
        internal static bool TryGetPermissionState(PublicViewGroupPermissionInfo[] serverGroupPermissions, string permissionValue, out PermissionState permState)
        {
            // Case-insensitive name check guards the Enum.Parse call; unknown names give false
            // with Revoke (not set).
            var ret = EnumUtil.IsDefined(typeof(PublicViewGroupPermissionSetValue),
                           permissionValue);
            if (ret)
            {
                var tempValue = (PublicViewGroupPermissionSetValue)Enum.Parse(typeof(PublicViewGroupPermissionSetValue),
                                                             permissionValue,
                                                             true);

                return TryGetPermissionState(serverGroupPermissions, tempValue, out permState);
            }

            permState = PermissionState.Revoke;
            return false;
        }

        /// <summary>
        /// Method for getting the permission state on a certain permission.
        /// </summary>
        /// <param name="userDefinedEventPermissions">The permissions to get current permissions state from.</param>
        /// <param name="permissionValue">The permission to get the state of.</param>
        /// <param name="permState">The permission state for the permission.</param>
        /// <returns>True if succeeded to find permission state, false if not.</returns>
        internal static bool TryGetPermissionState(UserDefinedEventPermissionInfo[] userDefinedEventPermissions, UserDefinedEventPermissionSetValue permissionValue, out PermissionState permState)
        {
            // First matching grant wins; the array must not be null here, and an empty array
            // returns false for any value.
            foreach (var permissions in userDefinedEventPermissions)
            {
                switch (permissionValue)
                {
                    case UserDefinedEventPermissionSetValue.Read:
                        if (permissions.PermissionType.Read)
                        {
                            permState = permissions.PermissionState;
                            return true;
                        }

                        break;
                    case UserDefinedEventPermissionSetValue.Edit:
                        if (permissions.PermissionType.Write)
                        {
                            permState = permissions.PermissionState;
                            return true;
                        }

                        break;
                    case UserDefinedEventPermissionSetValue.Trigger:
                        // Trigger is looked up through the TriggerEvent flag of the grant type.
                        if (permissions.PermissionType.TriggerEvent)
                        {
                            permState = permissions.PermissionState;
                            return true;
                        }

                        break;
                    case UserDefinedEventPermissionSetValue.Delete:
                        if (permissions.PermissionType.Delete)
                        {
                            permState = permissions.PermissionState;
                            return true;
                        }

                        break;
                    case UserDefinedEventPermissionSetValue.AdministrateSecurity:
                        if (permissions.PermissionType.AdministrateSecurity)
                        {
                            permState = permissions.PermissionState;
                            return true;
                        }

                        break;
                    default:
                        throw new ArgumentException("Unknown permission value in TryGetPermissionState().", "permissionValue");
                }
            }

            // Revoke (not set) with false means no grant carried the requested flag.
            permState = PermissionState.Revoke;
            return false;
        }

        /// <summary>
        /// Method for getting the permission state on a certain permission.
        /// </summary>
        /// <param name="userDefinedEventPermissions">The permissions to get current permissions state from.</param>
        /// <param name="permissionValue">The permission to get the state of.</param>
        /// <param name="permState">The permission state for the permission.</param>
        /// <returns>True if succeeded to find permission state, false if not.</returns>
        internal static bool TryGetPermissionState(UserDefinedEventPermissionInfo[] userDefinedEventPermissions, string permissionValue, out PermissionState permState)
        {
            // Case-insensitive name check guards the Enum.Parse call; unknown names give false
            // with Revoke (not set).
            var ret = EnumUtil.IsDefined(typeof(UserDefinedEventPermissionSetValue),
                           permissionValue);
            if (ret)
            {
                var tempValue = (UserDefinedEventPermissionSetValue)Enum.Parse(typeof(UserDefinedEventPermissionSetValue),
                                                             permissionValue,
                                                             true);

                return TryGetPermissionState(userDefinedEventPermissions, tempValue, out permState);
            }

            permState = PermissionState.Revoke;
            return false;
        }
    }
}
