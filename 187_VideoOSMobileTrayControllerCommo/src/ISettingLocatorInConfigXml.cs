/*
 * Locates a setting by its config XML node name and attribute key.
 */
namespace VideoOS.Mobile.TrayController.Common
{
    public interface ISettingLocatorInConfigXml
    {
        string ConfigXmlNodeName { get; }
        string ConfigXmlAttributeKey { get; }
    }
}
