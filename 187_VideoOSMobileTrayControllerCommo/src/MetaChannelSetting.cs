namespace VideoOS.Mobile.TrayController.Common
{
    /// <summary>
    /// A port (or other) setting's old and new values and where it lives in the config XML, as the
    /// port change hands it to the elevated action and its transaction steps.
    /// </summary>
    public class MetaChannelSetting<T> : IMetaChannelSetting<T>
    {
        public ConnectionType ConnectionType { get; set; }
        public string ConfigXmlNodeName { get; set; }
        public string ConfigXmlAttributeKey { get; set; }
        public T OldValue { get; set; }
        public T NewValue { get; set; }
    }
}
