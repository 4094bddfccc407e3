using System.Collections.Generic;
using System.Xml;

namespace VideoOS.Platform.Admin
{
    /// <summary>
    /// Base class for making a plugin to the tools options dialog tree
    /// </summary>
    public abstract class ToolsOptionsDialogPlugin
    {
        #region Id
        /// <summary>
        /// Returns the Id that identifies this plugin - must have a unique Guid identifier in plugin
        /// </summary>
        public abstract System.Guid Id { get; }
        #endregion

        #region Name
        /// <summary>
        /// Returns the name of the User control (to use for the Category when added to tree)
        /// </summary>
        public abstract string Name { get; }
        #endregion

        /// <summary>
        /// Assigned the default value true. By overriding and returning false, the plugin will show itself as disabled in the 
        /// tree of the Tools Options Dialog.
        /// </summary>
        public virtual bool OptionsEnabled { get { return true; } }

        /// <summary>
        /// Sends request to the Configuration to get the Settings xml segment for the given PluginId
        /// </summary>
        public System.Xml.XmlNode LoadSettingsXml(bool userPrivate)
        {
            // Keyed by this plugin's Id, so two plugins with the same Id would share settings.
            return Configuration.Instance.GetOptionsConfiguration(Id, userPrivate);
        }

        /// <summary>
        /// Sends request to the Configuration to save the Settings xml segment for the given PluginId
        /// </summary>
        /// <returns>true if the custom xml was successfully serialized back to the configuration</returns>
        public bool SaveSettingsXml(XmlNode settings, bool userPrivate)
        {
            // Any exception from the save propagates to the caller; otherwise the result is always
            // true.
            Configuration.Instance.SaveOptionsConfiguration(Id, userPrivate, settings);
            // Always true, so callers needing failure detail must use GetLastSaveError.
            return true;
        }

        /// <summary>
        /// Returns the last error that occurred while saving plugin settings.
        /// </summary>
        /// <returns>Empty string as default</returns>
        public virtual string GetLastSaveError()
        {
            // An empty string means no error to report.
            return "";
        }

        /// <summary>
        /// User control that is displayed when this plugin is selected in the tree
        /// </summary>
        /// <returns>The user control</returns>
        public abstract ToolsOptionsDialogUserControl GenerateUserControl();

        #region Plugin init and close

        /// <summary>
        /// Called when Tools Options Dialog is shown
        /// </summary>
        /// <remarks>
        /// This method can be used to populate UI with information from server.
        /// </remarks>
        public abstract void Init();

        /// <summary>
        /// Called when Tools Options Dialog is closed
        /// </summary>
        /// <remarks>
        /// Cachable data (pr plugin) should be disposed here.
        /// </remarks>
        public abstract void Close();

        /// <summary>
        /// This method will always have to be implemented. For your own implementation
        /// this method will save settings.
        /// User is requesting to save settings.
        /// </summary>
        /// <remarks>
        /// Should commit all changes made in GUI.
        /// </remarks>
        /// <returns>True if the changes were saved</returns>
        public abstract bool SaveChanges();

        /// <summary>
        /// Shows help for the plugin.
        /// </summary>
        /// <returns>False as default</returns>
        public virtual bool ShowHelp()
        {
            // False means the plugin provides no help.
            return false;
        }
        
        #endregion

        /// <summary>
        /// Used to enable plugins to contribute section information to the configuration report.
        /// </summary>
        /// <remarks>The plugin may contribute one or more configuration report sections
        /// If so, GetConfigurationReportProperties will be invoked with the Guid for each section, and the plugin can then
        /// produce the corresponding list of properties. Null is returned as default</remarks>
        /// <returns></returns>
        public virtual Dictionary<System.Guid, string> GetConfigurationReportSections()
        {
            // Null means the plugin adds no sections, so GetConfigurationReportProperties is not
            // asked for any.
            return null;
        }
        
        /// <summary>
        /// Used to enable plugins to specify explicit properties for a configuration report section
        /// </summary>
        /// <param name="sectionId"></param>
        /// <remarks>Overriding this method allows a plugin to produce a list of additional properties
        /// to be added to the configuration report. Null is returned as default.</remarks>
        /// <returns>Dictionary for configuration report</returns>
        public virtual Dictionary<string, string> GetConfigurationReportProperties(System.Guid sectionId)
        {
            // Null means the section has no properties.
            return null;
        }
    }
}
