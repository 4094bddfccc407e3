using System;
using System.Windows.Controls;
using System.Xml;

namespace VideoOS.Platform.Client
{
    /// <summary>
    /// An util class providing helper functions to enable tab page plugins in settings dialog for storing and retrieving options.
    /// </summary>
    public abstract class SettingsPanelPlugin : PropertyClass
    {
        /// <summary>
        /// This plugin id as defined in the plugin interface.
        /// </summary>
        public abstract Guid Id { get; }

        /// <summary>
        /// This plugin title seen in left side of the setting dialog.
        /// </summary>
        public abstract string Title { get; }

        /// <summary>
        /// To generate control based on the designer
        /// </summary>
        /// <returns></returns>
        public abstract UserControl GenerateUserControl();

        /// <summary>
        /// Before user selects plugin setting and set focus in another panel
        /// </summary>
        public abstract void CloseUserControl();

        /// <summary>
        /// User control init: initialize local variables
        /// </summary>
        public abstract void Init();

        /// <summary>
        /// User control close: de-initialize local variables
        /// </summary>
        public abstract void Close();

        /// <summary>
        /// Save changes or revert to previous saved state and give error messages if changes is not valid
        /// Is called when user clicks OK or Cancel
        /// </summary>
        /// <param name="errorMessage">Can be <see langword="null"/>.</param>
        /// <returns>Save changes succeeded or not</returns>
        public abstract bool TrySaveChanges(out string errorMessage);

        /// <summary>
        /// To load plugin settings to xml node structure
        /// This function should be called in TabControl_Load function, during OptionsForm load.
        /// </summary>
        /// <returns>Properties are loaded indicator.</returns>
        public bool LoadProperties(bool userPrivate)
        {
            // The only way to find if there were any properties saved to begin with.
            XmlNode x = Configuration.Instance.GetOptionsConfiguration(Id, userPrivate);
            // A null node means nothing has been saved yet for this Id and user scope. Properties
            // then keep their defaults and the method returns false.
            if (x != null)
            {
                Deserialize(x);
                return true;
            }

            return false;
        }

        /// <summary>
        /// To save plugin settings.
        /// This function can be called either in TabControl_Load or in OptionsForm_OK_Click.
        /// </summary>
        public void SaveProperties(bool userPrivate)
        {
            // Whatever was saved under this Id and scope is replaced with the current properties.
            Configuration.Instance.SaveOptionsConfiguration(Id, userPrivate, SerializeToXmlNode());
        }

        /// <summary>
        /// The plugin should implement this method to return whether or not help is available. If help is
        /// implemented, a Help button is added to the settings dialog. This can be clicked to start
        /// help in connection to the settings plugin.
        /// </summary>
        /// <returns>False. Override if help is provided.</returns>
        public virtual bool ShowHelp()
        {
            return false;
        }
    }
}
