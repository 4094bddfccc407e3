using System;
using System.Drawing;
using System.Windows;
using System.Xml;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.Client
{
    /// <summary>
    /// Base class for WorkSpace plugins
    /// 
    /// Implemented in <see cref="IWorkSpacePluginDefinition"/>.
    /// This class is used for a plugin that handles its own communication
    /// with the Management server etc, for instance to receive events.
    /// </summary>
    public abstract class WorkSpacePlugin : PropertyClass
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
        /// Gets the Icon for the workSpace
        /// </summary>
        public virtual Image Icon
        {
            // The default icon comes from the shared client image list; override this to show a
            // plugin-specific image.
            get { return UI.Util.ImageList.Images[UI.Util.PluginIx]; }
        }

        /// <summary>
        /// Gets if the workSpace is capturing live or playback video
        /// </summary>
        public virtual bool Live
        {
            get { return true; }
        }

        /// <summary>
        /// Should the time line be shown?
        /// </summary>
        public virtual bool ShowTimeline
        {
            get { return true; }
        }

        /// <summary>
        /// Supports setup mode?
        /// </summary>
        public virtual bool IsSetupStateSupported
        {
            get { return false; }
        }

        /// <summary>
        /// The ViewAndLayoutItem
        /// </summary>
        public ViewAndLayoutItem ViewAndLayoutItem
        {
            get { return _viewAndLayoutItem; }
        }

        private ViewAndLayoutItem _viewAndLayoutItem;

        /// <summary>
        /// Called when the WorkSpacePlugin needs to be initialized
        /// 
        /// Needs to complete quickly (don't do unnecessary waiting (like external communication)).
        /// </summary>
        public abstract void Init();

        /// <summary>
        /// Called when the PRIBEZO client needs to close the plugin window
        /// </summary>
        public abstract void Close();

        /// <summary>
        /// Default Constructor
        /// </summary>
        public WorkSpacePlugin()
        {
            // This runs in the base constructor, before any derived constructor body, so a derived
            // Id getter must not depend on fields that a derived constructor sets.
            _viewAndLayoutItem = InternalCommandService.Instance.CreateWorkSpaceViewAndLayoutItem(Id);
            // The default layout is a single rectangle, so the view has one view item slot until a
            // derived class assigns its own Layout.
            _viewAndLayoutItem.Layout = new Rectangle[] { new Rectangle(0, 0, 999, 999) };
        }

        private WorkSpaceNotification _workSpaceNotification = null;
        /// <summary>
        /// Raised if the Notification is changed (SetupNotification to LiveNotification or vice versa)
        /// 
        /// See <see cref="VideoOS.Platform.Messaging.MessageId.Client.WorkSpaceModeChangedIndication"/>
        /// </summary>
        public event EventHandler NotificationChangedEvent;

        /// <summary>
        /// Handle notifications when in Setup mode vs Live mode
        /// </summary>
        public WorkSpaceNotification Notification
        {
            get { return _workSpaceNotification; }
            set
            {
                // The event fires on every assignment, even when the value is unchanged or null.
                // EventArgs carries nothing, so handlers read Notification again.
                _workSpaceNotification = value;
                if (NotificationChangedEvent != null)
                    NotificationChangedEvent(this, new EventArgs());
            }
        }

        /// <summary>
        /// Notification that a ViewItem Configuration has been modified.
        /// 
        /// Only true for ViewItems with "ModifiableConfiguration" Property set true.
        /// The typical case is a PRIBEZO plugin that supports programming its own ViewItem configurations, such as the DrawingPadPlugin WorkSpaceViewItem.
        /// </summary>
        /// <param name="index">ViewItem index</param>
        public virtual void ViewItemConfigurationModified(int index)
        {
        }

        /// <summary>
        /// Load properties from system (typically after creation)
        /// By default use userPrivate = false.
        /// </summary>
        /// <param name="userPrivate">user specific properties (two levels: user specific or system wide)</param>
        /// <returns>true if successful</returns>
        public bool LoadProperties(bool userPrivate)
        {
            // Id and userPrivate select the stored settings, so user-specific and system-wide
            // copies are read separately, and plugins sharing an Id read the same data.
            XmlNode properties = Configuration.Instance.GetOptionsConfiguration(Id, userPrivate);
            if (properties != null)
            {
                Deserialize(properties);
                return true;
            }

            // Nothing is stored yet, so properties keep their current values.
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
            // Returns true whenever the save call does not throw; there is no other failure
            // result.
            Configuration.Instance.SaveOptionsConfiguration(Id, userPrivate, SerializeToXmlNode());
            return true;
        }
    }
}
