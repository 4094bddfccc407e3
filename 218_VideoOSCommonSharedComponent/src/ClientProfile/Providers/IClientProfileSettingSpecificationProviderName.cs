/*
 * Contract for resolving a setting's display name from its feature ID and localization ID.
 */
namespace VideoOS.Common.SharedComponent.ClientProfile.Providers
{
    internal interface IClientProfileSettingSpecificationProviderName
    {
        string GetClientProfileSettingSpecificationName(
            string featureId,
            string clientProfileSettingSpecificationLocalizationId);
    }
}
