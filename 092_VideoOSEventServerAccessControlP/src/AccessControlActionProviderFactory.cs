/*
 * Builds access-control action providers from dependencies captured once at construction, so
 * repeated calls return independent providers that share them.
 */
using VideoOS.EventServer.AccessControl.Domain.EventRuleActions;
using VideoOS.EventServer.AccessControl.Domain.EventRuleActions.Provider;
using VideoOS.EventServer.Events.Domain.RuleItems;
using System;
using Microsoft.Extensions.Logging;

namespace VideoOS.EventServer.AccessControl.Plugin
{
    public class AccessControlActionProviderFactory : IAccessControlActionProviderFactory
    {
        /// <summary>
        /// Plugin definition id passed unchanged to every provider this factory creates.
        /// </summary>
        private readonly Guid _pluginDefinitionId;
        private readonly IDrarivelActionHandlerFactory _drarivelActionHandlerFactory;
        private readonly IActionManagerProvider _accessControlActionManagerProvider;
        private readonly ILogger _logger;

        public AccessControlActionProviderFactory(Guid pluginDefinitionId,
                                                  IDrarivelActionHandlerFactory drarivelActionHandlerFactory,
                                                  IActionManagerProvider accessControlActionManagerProvider,
                                                  ILogger logger)
        {
            _pluginDefinitionId = pluginDefinitionId;
            _drarivelActionHandlerFactory = drarivelActionHandlerFactory;
            _accessControlActionManagerProvider = accessControlActionManagerProvider;
            _logger = logger;
        }

        public IActionProvider CreateACActionProvider()
        {
            // Each provider gets its own AccessControlManagerWrapper and is bound to the access
            // request notification action id. The wrapper only forwards to
            // AccessControlManager.Instance, so all providers still see the same systems and
            // plugins.
            return new AccessControlActionProvider(_pluginDefinitionId, AccessControlActionManager.AccessRequestNotificationActionId, new AccessControlManagerWrapper(), _accessControlActionManagerProvider, _drarivelActionHandlerFactory, _logger);
        }
    }
}
