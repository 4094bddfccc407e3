/*
 * Defines the parts of the configuration-changed message on the service channel: the watch that
 * subscribes to it, the message data class with its two items, and the data object that carries an
 * entity name, an id and an action.
 */
namespace VideoOS.Event.Server.DRARIVEL.SmartWallSupport.ServiceChannelWallClient
{
    /// <summary>
    /// Watches "ConfigurationChanged" messages. The watch name and the data item name must match
    /// TypeName on the message class.
    /// </summary>
    public class WatchConfigurationChanged : VideoOS.Event.Server.DRARIVEL.SmartWallSupport.ServiceChannelWallClient.Watch
    {
        /// <summary>
        /// The same literal is passed twice, as watch name and data item name, and nothing ties it
        /// to TypeName at compile time, so renaming the message means changing all three.
        /// </summary>
        public WatchConfigurationChanged() : base("ConfigurationChanged", new VideoOS.Event.Server.DRARIVEL.SmartWallSupport.ServiceChannelWallClient.WatchDataConfigItemChanged("ConfigurationChanged"))
        {
        }
    }

    public class MessageConfigurationChanged : VideoOS.SCH.Clients.SmartClient.MessageData
    {
        public const string TypeName = "ConfigurationChanged";
        public VideoOS.SCH.Clients.SmartClient.MessageDataItemConfigID ConfigId { get; private set; }

        public VideoOS.SCH.Clients.SmartClient.MessageDataItemConfigChange ConfigChange { get; private set; }

        internal MessageConfigurationChanged(string messageTypeName) : base(messageTypeName)
        {
            // Both items are created here and their setters are private, so BaseItems never yields
            // null.
            ConfigId = new VideoOS.SCH.Clients.SmartClient.MessageDataItemConfigID();
            ConfigChange = new VideoOS.SCH.Clients.SmartClient.MessageDataItemConfigChange();
        }
        /// <summary>
        /// Items are always yielded as ConfigId followed by ConfigChange.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<VideoOS.SCH.Clients.SmartClient.MessageDataItem> BaseItems
        {
            get
            {
                yield return ConfigId;
                yield return ConfigChange;
            }
        }
    }

    public class ConfigurationChangedData : VideoOS.Event.Server.DRARIVEL.SmartWallSupport.ServiceChannelWallClient.BaseChangedData
    {
        public string EntityName { get; }

        /// <summary>
        /// The id and the action go to BaseChangedData; only the entity name is kept in this class.
        /// </summary>
        public ConfigurationChangedData(string entityName, System.Guid id, Action action) : base(id, action)
        {
            EntityName = entityName;
        }
    }
}
