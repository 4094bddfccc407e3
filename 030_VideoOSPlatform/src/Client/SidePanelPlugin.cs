using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;

namespace VideoOS.Platform.Client
{
    /// <summary>
    /// An util class providing helper functions to enable side panel user control in Client for storing and retrieving options.
    /// </summary>
    public abstract class SidePanelPlugin : PropertyClass
    {
        /// <summary>
        /// This plugin id as defined in the plugin interface.
        /// </summary>
        public abstract Guid Id { get; }

        /// <summary>
        /// This plugin name seen in the side panel.
        /// </summary>
        public abstract string Name { get; }

        /// <summary>
        /// Init the plugin
        /// </summary>
        public abstract void Init();

        /// <summary>
        /// Close the plugin
        /// </summary>
        public abstract void Close();

        /// <summary>
        /// Icon of the plugin. Returns null by default, indicating default icon.
        /// </summary>
        public virtual Image Icon
        {
            get { return null; }
            set { }
        }

        //A backup value that guards against recursion during generation of WPF/WinForms GenerateUserControl methods. This way,
        //the respective GenerateUserControl methods on e.g. SidePanelUserControlWpfWrapper (or a class inheriting from it)
        //will not call back into this class (and overridden versions of the methods) again, preventing a cyclical reference.
        private bool _generateUserControlCalledInternally;

        /// <summary>
        /// To generate control based on the designer
        /// </summary>
        /// <returns></returns>
        public virtual SidePanelUserControl GenerateUserControl()
        {
            // Each generator falls back to the other. The flag makes the inner call return null,
            // so a plugin that overrides neither gets null and a log entry instead of endless
            // recursion.
            if (_generateUserControlCalledInternally)
                return null;
            _generateUserControlCalledInternally = true;
            var wpfUserControl = GenerateWpfUserControl();
            _generateUserControlCalledInternally = false;
            if (wpfUserControl == null)
            {
                EnvironmentManager.Instance.Log(true, "SidePanelPlugin", "GenerateUserControl() called on SidePanelPlugin where both GenerateUserControl and GenerateWpfUserControl have not been overridden");
                return null;
            }
            // Backward compatibility. If the plugin did not wish to inherit from sidepanelwpfusercontrol, create a wrapper class ourselves.
            return new SidePanelWpfUserControlWinFormsWrapper { WpfControl = wpfUserControl };
        }

        /// <summary>
        /// To generate control based on the designer
        /// </summary>
        /// <returns></returns>
        public virtual SidePanelWpfUserControl GenerateWpfUserControl()
        {
            if (_generateUserControlCalledInternally)
                return null;
            _generateUserControlCalledInternally = true;
            var winFormsUserControl = GenerateUserControl();
            _generateUserControlCalledInternally = false;
            if (winFormsUserControl == null)
            {
                EnvironmentManager.Instance.Log(true, "SidePanelPlugin", "GenerateWpfUserControl() called on SidePanelPlugin where both GenerateUserControl and GenerateWpfUserControl have not been overridden");
                return null;
            }

            // Theming is registered before wrapping, so the WinForms control follows the client
            // theme inside WPF.
            ClientControl.Instance.RegisterUIControlForAutoTheming(winFormsUserControl);
            return new SidePanelUserControlWpfWrapper{WinFormsControl = winFormsUserControl};
        }

        /// <summary>
        /// For deciding the plugin place.
        /// </summary>
        [Obsolete("This is a deprecated property. Use SidePanelPlaceDifinitions instead")]
        public virtual SidePanelPluginPlace SidePanelPluginPlace { get { return SidePanelPluginPlace.Undefined; } }

        /// <summary>
        /// For deciding the plugin place.
        /// </summary>
        public virtual List<SidePanelPlaceDefinition> SidePanelPlaceDefinitions
        {
            // A new empty list each time means the panel has no placement unless this is
            // overridden.
            get { return new List<SidePanelPlaceDefinition>(); }
        }

        /// <summary>
        /// Sidepanel plugin should call this method to load plugin settings to xml node structure
        /// Normally this is called in the CreateUserControl method, because you want to generate the correct content based on the configuration
        /// </summary>
        /// <returns>Properties are loaded indicator.</returns>
        public bool LoadProperties(bool userPrivate)
        {
            // The only way to find if there were any properties saved to begin with.
            XmlNode x = Configuration.Instance.GetOptionsConfiguration(Id, userPrivate);
            if (x != null)
            {
                Deserialize(x);
                return true;
            }

            return false;
        }

        /// <summary>
        /// The plugin should call this method to save plugin settings to Configuration.Instance. Note this will not trigger any configuration change events.
        /// </summary>
        public bool SaveProperties(bool userPrivate)
        {
            // Always returns true. Failures from saving are not caught here.
            Configuration.Instance.SaveOptionsConfiguration(Id, userPrivate, SerializeToXmlNode());
            return true;
        }
    }
}
