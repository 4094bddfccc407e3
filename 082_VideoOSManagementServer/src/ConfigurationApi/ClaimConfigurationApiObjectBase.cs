/*
 * Base class for configuration API handlers that manage claims attached to roles. It holds the
 * claim repository and a shared InvokeMethod. Subclasses supply item reads and writes, path
 * checks, and the two halves of method invocation. InvokeMethod checks its arguments, then the
 * paths, then that the method id is listed on the item. It then asks the subclass either for the
 * input form (ordinary item) or for execution ("InvokeInfo" item). Without an injected repository,
 * claim calls go to a private singleton that forwards to Role's static methods.
 */
using System;
using System.Linq;
using VideoOS.ConfigurationAPI;

namespace VideoOS.Management.Server.ConfigurationApi
{
    internal abstract class ClaimConfigurationApiObjectBase : ConfigurationApiBase, IConfigurationApiSupport
    {
        /// <summary>
        /// Assigned once in the constructor and, because of the fallback there, never null
        /// afterwards.
        /// </summary>
        protected IClaimRepository Repository { get; }

        /// <summary>
        /// Passing null selects DefaultRepository; any other IClaimRepository replaces it, for
        /// example in a test.
        /// </summary>
        protected ClaimConfigurationApiObjectBase(IClaimRepository repository)
        {
            Repository = repository ?? DefaultRepository.Instance;
        }

        public abstract ValidateResult SetItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath);
        public abstract ValidateResult ValidateItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath);
        public abstract ConfigurationItem[] GetChildItems(IGeminiRequestContext requestContext, ConfigurationItemPath path);
        public abstract ConfigurationItem GetItem(IGeminiRequestContext requestContext, ConfigurationItemPath path);
        protected abstract ConfigurationItem GetMethodInputParameters(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, string methodId);
        protected abstract ConfigurationItem ExecuteMethod(IGeminiRequestContext requestContext, ConfigurationItem item,
            ConfigurationItemPath path, string methodId);
        /// <summary>
        /// InvokeMethod calls this on the item path, and ThrowIfParentPathInvalid on the parent
        /// path, before checking the method id; any exception they throw ends the call.
        /// </summary>
        protected abstract void ThrowIfPathInvalid(ConfigurationItemPath path);
        protected abstract void ThrowIfParentPathInvalid(ConfigurationItemPath path);

        public ConfigurationItem InvokeMethod(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath, string methodId)
        {
            if (requestContext == null)
            {
                throw new ArgumentNullException(nameof(requestContext));
            }
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }
            if (parentPath == null)
            {
                throw new ArgumentNullException(nameof(parentPath));
            }

            if (methodId == null)
            {
                throw new ArgumentNullException(nameof(methodId));
            }

            ThrowIfPathInvalid(path);
            ThrowIfParentPathInvalid(parentPath);

            // A method must be listed in the item's own MethodIds, so items built with an empty
            // list, such as claim items, accept no method.
            if (!item.MethodIds.Contains(methodId))
            {
                throw new ArgumentException(FormattableString.Invariant($"Invalid MethodId {methodId} on ItemType: {item.ItemType}"), nameof(methodId));
            }

            // Phase one: an ordinary item gets back the input form for methodId. Phase two: the
            // filled-in "InvokeInfo" form is executed.
            if (!string.Equals(item.ItemType, "InvokeInfo", StringComparison.Ordinal))
            {
                return GetMethodInputParameters(requestContext, item, path, methodId);
            }

            return ExecuteMethod(requestContext, item, path, methodId);
        }

        /// <summary>
        /// Builds a read-only child item: all three properties are non-settable and no method ids
        /// are listed. Children is empty and ChildrenFilled is true, so no child lookup follows.
        /// Every claim item gets the same path, built from "Claim" and "0", and is identified by
        /// its properties instead.
        /// </summary>
        protected static ConfigurationItem ConvertToConfigurationItem(Claim claim, ConfigurationItemPath parentPath)
        {
            var item = new ConfigurationItem
            {
                ItemType = "Claim",
                UIHint = "DirectionHorizontal",
                ItemCategory = ItemCategories.ChildItem,
                DisplayName = claim.Value,
                ParentPath = parentPath.Text,
                Properties = new[]
                {
                    ClaimPropertyDefinition.LoginProviderIdProperty(claim.LoginProviderId.ToString(), isSettable: false),
                    ClaimPropertyDefinition.ClaimNameProperty(claim.Name, isSettable: false),
                    ClaimPropertyDefinition.ClaimValueProperty(claim.Value, isSettable: false)
                },
                Path = ConfigurationItemPath.CreateItemPath("Claim", "0").Text,
                Children = Array.Empty<ConfigurationItem>(),
                ChildrenFilled = true,
                MethodIds = Array.Empty<string>()
            };

            return item;
        }

        /// <summary>
        /// Forwards every call to Role's static claim methods, passing the role id and claim fields
        /// through unchanged.
        /// </summary>
        private class DefaultRepository : IClaimRepository
        {
            /// <summary>
            /// The private constructor leaves this property as the only way to get an instance.
            /// </summary>
            public static IClaimRepository Instance { get; } = new DefaultRepository();
            private DefaultRepository() { }

            public Claim[] QueryRoleClaims(IGeminiRequestContext requestContext, string roleId)
            {
                return Role.QueryClaimsForRole(requestContext, roleId);
            }

            public Claim AddClaimToRole(IGeminiRequestContext requestContext, string roleId, string claimProvider, string claimName, string claimValue)
            {
                Role.AddClaimToRole(requestContext, roleId, claimProvider, claimName, claimValue);
                // The returned claim is built from the inputs rather than read back. claimProvider
                // must be in a GUID format, or the Guid constructor throws FormatException.
                return new Claim(new Guid(claimProvider), claimName, claimValue);
            }

            public void RemoveClaimFromRole(IGeminiRequestContext requestContext, string roleId, string claimProvider, string claimName, string claimValue)
            {
                Role.RemoveClaimFromRole(requestContext, roleId, claimProvider, claimName, claimValue);
            }
        }
    }
}
