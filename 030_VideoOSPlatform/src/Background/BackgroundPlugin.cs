using System;
using System.Collections.Generic;
using System.Xml;

namespace VideoOS.Platform.Background
{
    /// <summary>
    /// A background task plugin.
    /// Inherit from the BackgroundPlugin class to make a valid plugin.
    /// </summary>
    /// <remarks>
    /// A background task plugin will be able to run in a specific environment specified in it's definition.
    /// Currently ClientServer is the only target environment supported.
    ///
    /// A background plugin must implement the Id, Name, Init, Close and TargetEnvironments members.
    /// </remarks>
    public abstract class BackgroundPlugin : VideoOS.Platform.Client.PropertyClass
    {
        /// <summary>
        /// Unique Id for the plugin.
        /// </summary>
        public abstract System.Guid Id { get; }

        /// <summary>
        /// Name of the plugin.
        /// </summary>
        public abstract string Name { get; }

        ///<summary>
        /// Initialize this background plugin.
        ///</summary>
        public abstract void Init();

        /// <summary>
        /// Close this background plugin.
        /// </summary>
        public abstract void Close();

        /// <summary>
        /// A list of environments in which this background plugin can run.
        /// </summary>
        /// <remarks>
        /// Currently only ClientServer is supposed to be returned.
        /// </remarks>
        public abstract List<EnvironmentType> TargetEnvironments { get; }

        /// <summary>
        /// Load properties of plugin.
        /// </summary>
        /// <param name="userPrivate">Whether to load Private / SystemWide properties</param>
        /// <returns>Returns true if it was able to load the properties</returns>
        /// <remarks>Default properties has been defined by the Admin application's OptionsTask</remarks>
        public bool LoadProperties(bool userPrivate)
        {
            // Null from the configuration means nothing is stored for this Id; the plugin's
            // current properties are then left as they are.
            XmlNode node = Configuration.Instance.GetOptionsConfiguration(Id, userPrivate);
            if (node != null)
            {
                Deserialize(node);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Load the settings xml of a different background plugin if the background plugin has exposed a definedDataReference "PluginId".
        /// </summary>
        /// <param name="id">The plugin id to load settings from.</param>
        /// <returns></returns>
        public XmlNode LoadSettingsXml(Guid id)
        {
            // Always reads the system-wide (not user-private) settings of the other plugin; null
            // if it has none.
            return Configuration.Instance.GetOptionsConfiguration(id, false);
        }

        /// <summary>
        /// Save properties of plugin.
        /// </summary>
        /// <param name="userPrivate">Whether to save Private / SystemWide properties</param>
        /// <returns>Returns true if it was able to save the properties</returns>
        public bool SaveProperties(bool userPrivate)
        {
            // Always reports true; a failure inside the save is not turned into false here.
            Configuration.Instance.SaveOptionsConfiguration(Id, userPrivate, this.SerializeToXmlNode());
            return true;
        }
    }
}
