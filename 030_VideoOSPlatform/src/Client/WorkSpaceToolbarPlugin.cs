using System;
using System.Xml;
using VideoOS.Platform.UI;

namespace VideoOS.Platform.Client
{
    /// <summary>
    /// Base class for WorkSpaceToolbar plugins
    /// 
    /// Implemented in <see cref="IWorkSpacePluginDefinition"/>.
    /// </summary>
    public abstract class WorkSpaceToolbarPlugin : PropertyClass
    {
        /// <summary>
        /// Gets a unique Id that identifies the type of plugin
        /// </summary>
        public abstract Guid Id { get; }

        /// <summary>
        /// Gets a description of the plugin (name)
        /// </summary>
        public abstract string Name { get; }

        /// <summary>
        /// Gets a list of placements for the toolbar plugin instance
        /// </summary>
        public WorkSpaceToolbarPlaceDefinition WorkSpaceToolbarPlaceDefinition
        {
            get { return _workSpaceToolbarPlaceDefinition; }
        }
        
        /// <summary>
        /// Created once per instance and exposed without a setter, so callers change placements
        /// through the returned object rather than replacing it.
        /// </summary>
        private WorkSpaceToolbarPlaceDefinition _workSpaceToolbarPlaceDefinition = new WorkSpaceToolbarPlaceDefinition();

        /// <summary>
        /// Gets the placement type of the toolbar plugin
        /// 
        /// Default is toolbar action.
        /// When action, the plugin will be displayed in the upper right corner of a selected workspace
        /// </summary>
        public virtual ToolbarPluginType ToolbarPluginType { get { return ToolbarPluginType.Action; } }

        /// <summary>
        /// Grouping ID for the plugin. 
        /// Null to show in default group.
        /// </summary>
        public virtual Guid? GroupId { get; }

        /// <summary>
        /// Default Constructor
        /// </summary>
        protected WorkSpaceToolbarPlugin()
        {
        }

        /// <summary>
        /// Called when the WorkSpaceToolbarPlugin needs to be initialized
        /// 
        /// Needs to complete quickly (don't do unnecessary waiting (like external communication)).
        /// </summary>
        public abstract void Init();

        /// <summary>
        /// Called when the PRIBEZO client needs to close down the plugin
        /// </summary>
        public abstract void Close();

        /// <summary>
        /// When plugin activated it generates a work space toolbar plugin instance.
        /// Info about it is sent to the plugin in embedded control.
        /// You implement in this method what to do with it.
        /// </summary>
        public abstract WorkSpaceToolbarPluginInstance GenerateWorkSpaceToolbarPluginInstance();


        /// <summary>
        /// Load properties from system (typically after creation)
        /// By default use userPrivate = false.
        /// </summary>
        /// <param name="userPrivate">user specific properties (two levels: user specific or system wide)</param>
        /// <returns>true if successful</returns>
        public bool LoadProperties(bool userPrivate)
        {
            // Id and userPrivate select the stored settings: true reads the user-specific copy,
            // false the system-wide one, and toolbar plugins sharing an Id read the same data.
            XmlNode properties = Configuration.Instance.GetOptionsConfiguration(Id, userPrivate);
            if (properties != null)
            {
                Deserialize(properties);
                return true;
            }

            // Nothing is stored for this Id and scope, so properties keep their current values and
            // the caller gets false.
            return false;
        }

        /// <summary>
        /// Save properties to system (typically after modification)
        /// By default use userPrivate = false.
        /// </summary>
        /// <param name="userPrivate">user specific properties (two levels: user specific or system wide)</param>
        /// <returns>true if successful</returns>
        public bool SaveProperties(bool userPrivate)
        {
            // Serializes the current properties. Returns true whenever the save call does not
            // throw, so callers cannot detect failure from the result alone.
            Configuration.Instance.SaveOptionsConfiguration(Id, userPrivate, SerializeToXmlNode());
            return true;
        }
    }
}
