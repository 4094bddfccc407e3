/*
 * Contract for one link in a chain that turns a feature ID and localization ID into a setting's
 * display name.
 */
namespace VideoOS.Common.SharedComponent.ClientProfile.Handlers
{
    internal interface IClientProfileSettingSpecificationNameHandler
    {
        string Handle(
            string featureId,
            string clientProfileSettingSpecificationLocalizationId);

        bool CanHandle(
            string featureId,
            string clientProfileSettingSpecificationLocalizationId);
    }
}
