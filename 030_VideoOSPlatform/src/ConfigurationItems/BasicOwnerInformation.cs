using System;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Represents an item of type 'BasicOwnerInformation' in the configuration.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class BasicOwnerInformation : IConfigurationItem
    {
        /// <summary>
        /// Created in every constructor after the base call, because it needs the Wrapper that the
        /// base constructor sets up.
        /// </summary>
        private ConfigurationApiProperties _properties;

        /// <summary>
        /// BasicOwnerInformation constructor
        /// </summary>  
        /// <param name="serverId">serverId for item</param>
        /// <param name="basicOwnerInformation">base configurationItem for class instance initialization</param>
        public BasicOwnerInformation(ServerId serverId, VideoOS.ConfigurationApi.ClientService.ConfigurationItem basicOwnerInformation) : base(serverId, basicOwnerInformation)
        {
            // Must run after the base constructor so that Wrapper exists.
            _properties = new ConfigurationApiProperties(Wrapper);
        }
        /// <summary>
        /// BasicOwnerInformation constructor
        /// </summary>
        /// <param name="serverId">serverId for item</param>
        /// <param name="path">See <see cref="BasicOwnerInformation"/> for valid paths</param>
        public BasicOwnerInformation(ServerId serverId, string path) : base (serverId, path)
        {
            _properties = new ConfigurationApiProperties(Wrapper);
        }
        /// <summary>
        /// BasicOwnerInformation constructor
        /// </summary>
        /// <param name="fqid">fqid for BasicOwnerInformation</param>
        public BasicOwnerInformation(FQID fqid) : base (fqid)
        {
            _properties = new ConfigurationApiProperties(Wrapper);
        }

        /// <summary>
        /// Container for user properties
        /// </summary>
        public ConfigurationApiProperties Properties
        {
            // Always the same instance for the whole life of this object.
            get { return _properties; }
        }
        /// <summary>
        /// Executes 'AddBasicOwnerInfo' on the basic owner information item and returns a ServerTask item
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask AddBasicOwnerInfo(string tagType, string tagValue)
        {
            try
            {
                // TagType and TagValue are set on the parameter item before it is executed.
                Proxy.ConfigApi.ConfigurationApiItemWrapper task =  Wrapper.ExecuteMethod("AddBasicOwnerInfo");
                task.SetProperty("TagType", tagType);
                task.SetProperty("TagValue", tagValue);
                task = task.ExecuteMethod("AddBasicOwnerInfo");
                return new ServerTask(task);
            }
            catch (ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false, "BasicOwnerInformation", "Unable to call method 'AddBasicOwnerInfo':" + e.Message);
            }
            return null;
        }
        /// <summary>
        /// Returns a parameter object that represents the method.
        /// Typed version of AddBasicOwnerInfo which imediately can apply set operations
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public AddBasicOwnerInfoServerTask AddBasicOwnerInfo()
        {
            try
            {
                // The caller fills in TagType and TagValue on the returned object and then
                // executes it.
                Proxy.ConfigApi.ConfigurationApiItemWrapper task =  Wrapper.ExecuteMethod("AddBasicOwnerInfo");
                return new AddBasicOwnerInfoServerTask(task);

            }
            catch (ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false, "BasicOwnerInformation", "Unable to call method 'AddBasicOwnerInfo':" + e.Message);
            }
            return null;
        }
        /// <summary>
        /// Executes 'RemoveBasicOwnerInfo' on the basic owner information item and returns a ServerTask item
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask RemoveBasicOwnerInfo(string itemSelection)
        {
            try
            {
                // itemSelection picks the tag to remove.
                Proxy.ConfigApi.ConfigurationApiItemWrapper task =  Wrapper.ExecuteMethod("RemoveBasicOwnerInfo");
                task.SetProperty("ItemSelection", itemSelection);
                task = task.ExecuteMethod("RemoveBasicOwnerInfo");
                return new ServerTask(task);
            }
            catch (ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false, "BasicOwnerInformation", "Unable to call method 'RemoveBasicOwnerInfo':" + e.Message);
            }
            return null;
        }
        /// <summary>
        /// Returns a parameter object that represents the method.
        /// Typed version of RemoveBasicOwnerInfo which imediately can apply set operations
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public RemoveBasicOwnerInfoServerTask RemoveBasicOwnerInfo()
        {
            try
            {
                Proxy.ConfigApi.ConfigurationApiItemWrapper task =  Wrapper.ExecuteMethod("RemoveBasicOwnerInfo");
                return new RemoveBasicOwnerInfoServerTask(task);

            }
            catch (ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false, "BasicOwnerInformation", "Unable to call method 'RemoveBasicOwnerInfo':" + e.Message);
            }
            return null;
        }
    }
}
