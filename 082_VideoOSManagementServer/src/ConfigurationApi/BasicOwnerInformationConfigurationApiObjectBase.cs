/*
 * Declares the five operations the owner information API serves and holds the repository they
 * share. A repository passed to the constructor is used as is; otherwise a shared default is used,
 * which reads server identity from ServerInformation and, for each data call, opens a new owner
 * info component from the request context and disposes it when the call ends.
 */
using System;
using VideoOS.ConfigurationAPI;

namespace VideoOS.Management.Server.ConfigurationApi
{
    internal abstract class BasicOwnerInformationConfigurationApiObjectBase : ConfigurationApiBase, IConfigurationApiSupport
    {
        public abstract ValidateResult SetItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath);

        public abstract ValidateResult ValidateItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath);

        public abstract ConfigurationItem[] GetChildItems(IGeminiRequestContext requestContext, ConfigurationItemPath path);

        public abstract ConfigurationItem GetItem(IGeminiRequestContext requestContext, ConfigurationItemPath path);

        public abstract ConfigurationItem InvokeMethod(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath, string methodId);

        /// <summary>
        /// Set once in the constructor and never null, since a missing repository is replaced by
        /// the default.
        /// </summary>
        protected IBasicOwnerInformationDataRepository Repository { get; }

        protected BasicOwnerInformationConfigurationApiObjectBase(IBasicOwnerInformationDataRepository repository)
        {
            Repository = repository ?? DefaultBasicOwnerInformationDataRepository.Instance;
        }

        /// <summary>
        /// Singleton with a private constructor; it keeps no state, so every call works only
        /// through the request context it is given.
        /// </summary>
        private class DefaultBasicOwnerInformationDataRepository : IBasicOwnerInformationDataRepository
        {
            private DefaultBasicOwnerInformationDataRepository()
            {}

            public static IBasicOwnerInformationDataRepository Instance { get; } = new DefaultBasicOwnerInformationDataRepository();

            public string GetServerId(IGeminiRequestContext requestContext)
            {
                // The server id compared against item paths comes from this server's information
                // for the request.
                return ServerInformation.GetServerInformation(requestContext).Id;
            }

            public BasicOwnerInfo[] QueryBasicUserInfo(IGeminiRequestContext requestContext)
            {
                using (var basicUserInformationComponent = requestContext.CreateBasicOwnerInfoComponent())
                {
                    return basicUserInformationComponent.QueryBasicOwnerInfo();
                }
            }

            public void AddBasicUserInfo(IGeminiRequestContext requestContext, string id, string name, string property, string order)
            {
                // Arguments are passed through in order; AddBasicOwnerInfo supplies the tag type
                // as name and the value as property.
                using (var basicUserInformationComponent = requestContext.CreateBasicOwnerInfoComponent())
                {
                    basicUserInformationComponent.CreateBasicOwnerInfo(id, name, property, order);
                }
            }
            
            public void RemoveBasicUserInfo(IGeminiRequestContext requestContext, string id)
            {
                using (var basicUserInformationComponent = requestContext.CreateBasicOwnerInfoComponent())
                {
                    // Each delete gets its own new session Guid, unlike updates, where the caller
                    // supplies the session id.
                    Guid sessionId = Guid.NewGuid();
                    basicUserInformationComponent.DeleteBasicOwnerInfo(id, sessionId);
                }
            }

            public void UpdateBasicOwnerInfo(IGeminiRequestContext requestContext, string id, string name, string value, string order, Guid sessionId)
            {
                using (var basicOwnerInfoComponent = requestContext.CreateBasicOwnerInfoComponent())
                {
                    basicOwnerInfoComponent.UpdateBasicOwnerInfo(id, name, value, order, sessionId);
                }
            }
        }
    }
}
