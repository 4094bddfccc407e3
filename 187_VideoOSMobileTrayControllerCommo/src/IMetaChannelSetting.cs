/*
 * A config setting located in XML, with its connection type and old and new values.
 */
namespace VideoOS.Mobile.TrayController.Common
{
    public interface IMetaChannelSetting<T> : ISettingLocatorInConfigXml
    {
        ConnectionType ConnectionType { get; }
        T OldValue { get; }
        T NewValue { get; }
    }
}
