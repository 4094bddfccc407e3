/*
 * Provides one process-wide name lookup for client profile settings, which the setting
 * specification constructor calls with its Feature and LocalizationID. The first use of Instance
 * builds the handler chain once, with SmartMap first and the localized handler as the catch-all.
 */
using System;

using VideoOS.Common.SharedComponent.ClientProfile.Handlers;

namespace VideoOS.Common.SharedComponent.ClientProfile.Providers
{
    internal sealed class ClientProfileSettingSpecificationProviderName : IClientProfileSettingSpecificationProviderName
    {
        /// <summary>
        /// Lazy&lt;T&gt; in its default mode creates the instance at most once, even on concurrent
        /// first access.
        /// </summary>
        private static readonly Lazy<ClientProfileSettingSpecificationProviderName> LazyInstance = new Lazy<ClientProfileSettingSpecificationProviderName>(() =>
        {
            return new ClientProfileSettingSpecificationProviderName();
        });

        private IClientProfileSettingSpecificationNameHandler ClientProfileSettingSpecificationNameHandler { get; }

        private ClientProfileSettingSpecificationProviderName()
        {
            // The SmartMap handler must wrap the localized one, because the localized handler
            // accepts everything and would otherwise hide SmartMap names.
            ClientProfileSettingSpecificationNameHandler = new SmartMapClientProfileSettingSpecificationNameHandler(new LocalizedClientProfileSettingSpecificationNameHandler());
        }

        public static ClientProfileSettingSpecificationProviderName Instance => LazyInstance.Value;

        public string GetClientProfileSettingSpecificationName(string featureId, string clientProfileSettingSpecificationLocalizationId)
        {
            return ClientProfileSettingSpecificationNameHandler.Handle(featureId, clientProfileSettingSpecificationLocalizationId);
        }
    }
}
