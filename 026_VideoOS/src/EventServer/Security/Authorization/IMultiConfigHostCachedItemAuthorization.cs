using System;
using VideoOS.EventServer.Common.Infrastructure.Security;
using VideoOS.EventServer.Common.Cache;
using VideoOS.EventServer.Common.Infrastructure;
using VideoOS.EventServer.Common.Domain.UserValidation;
using VideoOS.EventServer.Common.Domain;

namespace VideoOS.EventServer.Security.Authorization
{
    /// <summary>
    /// Cached authorization that spans several configuration hosts; hosts can be added and removed
    /// while it runs, and are looked up by id.
    /// </summary>
    public interface IMultiConfigHostCachedItemAuthorization : ICachedItemAuthorization
    {
        /// <summary>
        /// Adds the configuration host.
        /// </summary>
        /// <param name="configHost">The configuration host.</param>
        void AddConfigHost(ConfigHost configHost);

        /// <summary>
        /// Removes the configuration host.
        /// </summary>
        /// <param name="configHost">The configuration host.</param>
        void RemoveConfigHost(ConfigHost configHost);

        /// <summary>
        /// Determines whether the configuration host is contained.
        /// </summary>
        /// <param name="configHostId">The configuration host id.</param>
        bool ContainsConfigHost(Guid configHostId);
    }
}
