using System;

namespace VideoOS.Platform.Client
{
    /// <summary>
    /// Base class for the window information.
    /// This is the information that an item will get about the window itself 
    /// so that they may use it to control some properties in the window they're placed in, 
    /// get mode information, register selection changes when popping up dialogs or context menus.
    /// </summary>
    /// <remarks>
    /// This will also be used for communication between VideoOS.Platform.Client.ViewItemPlugin (and related classes) 
    /// and the toolbar plugins and related classes in 8.4 ...
    /// </remarks>
    public abstract class WindowInformation
    {
        #region Public properties
        /// <summary>
        /// If the item/control is placed in a Smart Client View or World Window for example
        /// there will be a Item associated with it.
        /// Can be null.
        /// </summary>
        public virtual Item Window
        {
            get { return null; }
        }

        /// <summary>
        /// Windows Id = the guid in the Item.FQID.ObjectId for the Window.
        /// Used for comparision with any received events. In WorldWindow - empty guid.
        /// </summary>
        public virtual Guid WindowId
        {
            get { return Guid.Empty; }
        }

        /// <summary>
        /// What mode the client is running in.
        /// </summary>
        public abstract Mode Mode { get; }

        /// <summary>
        /// If the item/control is placed in a Smart Client View that was shown through the
        /// Smart Client Setup or Smart Client Live/Playback tabs there will be a ViewAndLayoutItem associated with it.
        /// Can be null.
        /// </summary>
        public abstract ViewAndLayoutItem ViewAndLayoutItem { get; }
        #endregion

        /// <summary>
        /// Method for use within the plugin framework to see if an event was sent from “my” window.
        /// “My” being the window this information instance is created for – like a view item plug-in instance for a specific Smart Client View.
        /// It is the implementer of the plugin that should call this method for each event received and if it should be considered for the plugin instance or not.
        /// </summary>
        /// <param name="sender"></param>
        /// <returns>True if the event sender is 'my' window.</returns>
        /// <remarks>
        /// A plugin instance for a specific window should ignore any event that is from another window.
        /// An exception to this is global/general events that are not for a specific window and have no sender set (null.
        /// This can be handled by this method in some cases or the plugin instance can implement such a check themselves in addition to this.
        /// </remarks>
        public bool IsSentFromMyWindow(FQID sender)
        {
            // An empty window id with a null sender is treated as the world window, which accepts
            // global events.
            if (WindowId == Guid.Empty && sender == null) // WorldWindow
                return true;

            // A window id equal to Kind.Window also accepts events that have no sender.
            if (WindowId == VideoOS.Platform.Kind.Window && sender == null)
                return true;

            // Any other case with an empty id or null sender cannot be matched to a specific
            // window, so it is rejected; only an equal ObjectId passes below.
            if (WindowId == Guid.Empty || sender == null)
                return false;

            if (WindowId == sender.ObjectId)
                return true;
            return false;
        }

        /// <summary>
        /// Property that item implementations can use to control which playback controller
        /// they want to send commands to.
        /// </summary>
        /// <value>
        /// Null if item is not placed in a working smart client.
        /// </value>
        /// <remarks>
        /// Should only be used if PlaybackControllerAlwaysAlwaysLinkPopupMenu has been implemented,
        /// otherwise it wont work to control visible popup playback viewers.
        /// </remarks>
        public FQID PlaybackControllerFQID
        {
            // Looked up again on every read, so the result follows the controller currently linked
            // to this window rather than a cached one.
            get 
            {
                return VideoOS.Platform.ClientControl.Instance.GetPlaybackController(this); 
            }
        }

        /// <summary>
        /// Protected constructor.
        /// </summary>
        protected WindowInformation()
        {}
    }
}
