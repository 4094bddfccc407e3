/*
 * Gives item types a shared InvokeMethod that checks its arguments and then sends a call to one of
 * two steps. A call on the item itself returns the method's input parameters, and a call on the
 * filled "InvokeInfo" item runs the method. Derived classes supply item reading, writing and
 * validation, the two steps, and the path checks. Those path checks run before the methodId is
 * checked.
 */
using System;
using System.Globalization;
using System.Linq;
using VideoOS.ConfigurationAPI;

namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// The base of an item type whose methods run in two calls, as the other item types' bases do
    /// (ArchiveStorageConfigurationApiObjectBase ...): InvokeMethod on the item gives the method's
    /// input parameters (GetMethodInputParameters), InvokeMethod on the filled "InvokeInfo" item
    /// runs it (ExecuteMethod).
    /// </summary>
    internal abstract class ConfigurationApiEntityBase : ConfigurationApiBase, IConfigurationApiSupport
    {
        public abstract ValidateResult SetItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath);

        public abstract ValidateResult ValidateItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath);

        public abstract ConfigurationItem[] GetChildItems(IGeminiRequestContext requestContext, ConfigurationItemPath path);

        public abstract ConfigurationItem GetItem(IGeminiRequestContext requestContext, ConfigurationItemPath path);

        public ConfigurationItem InvokeMethod(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath, string methodId)
        {
            // Checks run in order: nulls, the path, the parent path, then the methodId, so a bad
            // path fails before an unknown method does.
            ThrowIfAnyParameterNull(requestContext, item, path, parentPath, methodId);
            ThrowIfPathInvalid(path);
            ThrowIfParentPathInvalid(parentPath);

            // The methodId must be one that the item itself lists; a missing MethodIds list
            // rejects every call.
            if (item.MethodIds == null || !item.MethodIds.Contains(methodId))
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Invalid MethodId {0} on ItemType: {1}", methodId, item.ItemType), nameof(methodId));
            }

            // The item type is compared exactly (ordinal), so only the exact "InvokeInfo" runs the
            // method. Any other type, including a different casing, returns the input parameters.
            if (!string.Equals(item.ItemType, "InvokeInfo", StringComparison.Ordinal))
            {
                return GetMethodInputParameters(requestContext, item, path, methodId);
            }

            return ExecuteMethod(requestContext, item, path, methodId);
        }

        protected abstract ConfigurationItem GetMethodInputParameters(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, string methodId);

        protected abstract ConfigurationItem ExecuteMethod(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, string methodId);

        /// <summary>
        /// Each derived class decides which paths and parent paths it accepts, and throws on any
        /// other.
        /// </summary>
        protected abstract void ThrowIfPathInvalid(ConfigurationItemPath path);

        protected abstract void ThrowIfParentPathInvalid(ConfigurationItemPath path);
    }
}
