using System;
using System.Xml;
using VideoOS.RemoteClient.Application.Data.Configuration;

namespace VideoOS.RemoteClient.Plugin.VideoWall
{
    /// <summary>
    /// This class contains the information used to describe the VideoWall content holder as a whole.
    /// It contains the unique id of the content, the plugin guid and the settings data that is saved on the server.
    /// </summary>
    /// <seealso cref="VideoOS.RemoteClient.Application.Data.Configuration.ViewItemBase" />
    class VideoWallViewItem : ViewItemBase
    {
        #region Private Fields
        /// <summary>
        /// Name of the XML attribute under "iteminfo" that holds the selected wall GUID.
        /// </summary>
        protected const string PROPERTY_CURRENT_VIDEO_WALL = "selectedvwguid";
        private Guid _selectedVWGuid = Guid.Empty;

        private bool _isShutdown = false;
        #endregion

        #region ViewItemBase implementations

        /// <summary>
        /// Gets a value indicating whether the plugin supports dirty tracking or is always dirty.
        /// </summary>
        protected override bool IsDirtySupported
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Will be called before reload with info about the recorders that are affected.
        /// </summary>
        public override bool RequiresReloadOnRecorderChange(System.Collections.Generic.ISet<Guid> recorderDeviceIds)
        {
            return false;
        }
        #endregion

        #region Internal Properties

        /// <summary>
        /// Property for the guid of the video wall selected for display
        /// </summary>
        internal Guid SelectedVWGuid
        {
            get { return _selectedVWGuid; }
            set { _selectedVWGuid = value; }
        }

        /// <summary>
        /// Property for whether the VideoWall content holder has been shutdown.
        /// Is used in the VideoWallContentHolder to decide if a content holder has been closed.
        /// </summary>
        internal bool IsShutdown
        {
            get { return _isShutdown; }
            set { _isShutdown = value; }
        }
        #endregion Internal Properties

        #region constructor/destructor implementation

        public VideoWallViewItem()
            : this(Guid.NewGuid())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VideoWallViewItem"/> class.
        /// </summary>
        /// <param name="uniqueIdentifier">The unique identifier.</param>
        public VideoWallViewItem(Guid uniqueIdentifier)
            : base(uniqueIdentifier, "VideoWall")
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VideoWallViewItem"/> class and
        /// initializes the class with the XmlNode provided.
        /// </summary>
        /// <param name="viewItemNode">The view item node.</param>
        public VideoWallViewItem(XmlNode viewItemNode) : base(viewItemNode)
        {
            // Missing or empty attributes leave _selectedVWGuid as Guid.Empty.
            XmlNode itemInfo = viewItemNode.SelectSingleNode("iteminfo");

            if (itemInfo != null &&
                itemInfo.Attributes[PROPERTY_CURRENT_VIDEO_WALL] != null &&
                itemInfo.Attributes[PROPERTY_CURRENT_VIDEO_WALL].HasChildNodes)
            {
                // A value that does not parse sets _selectedVWGuid to Guid.Empty, because TryParse
                // writes Empty on failure.
                _ = Guid.TryParse(itemInfo.Attributes[PROPERTY_CURRENT_VIDEO_WALL].InnerText, out _selectedVWGuid);
            }
        }
        #endregion constructor/destructor implementation

        #region ViewItemBase implementation

        /// <summary>
        /// Serialization of the SmartWall view item data. This method is called when after a change is made to the UI,
        /// which is why it is considered an always dirty content. If we want to make this plugin a plugin that can be saved
        /// we need to always save the data on the server and use it when we change configuration.
        /// </summary>
        /// <param name="xmlTextWriter">The xml text writer.</param>
        protected override void SerializeViewItem(XmlTextWriter xmlTextWriter)
        {
            // write the content of the data that this plugin is able to save in the workspace/setup mode
            SerializeViewItemInternal(xmlTextWriter, false);
        }

        protected override void SerializeViewItemForDrag(XmlTextWriter xmlTextWriter)
        {
            // Serialize/Deseralize step is required for correct dragging to work
            SerializeViewItemInternal(xmlTextWriter, true);
        }

        /// <summary>
        /// Data is written only for drag serialization; a normal save writes no iteminfo element,
        /// so the chosen wall is carried only while dragging.
        /// </summary>
        protected void SerializeViewItemInternal(XmlTextWriter xmlTextWriter, bool serializeTemp)
        {
            if (serializeTemp)
            {
                xmlTextWriter.WriteStartElement("iteminfo");
                xmlTextWriter.WriteAttributeString(PROPERTY_CURRENT_VIDEO_WALL, _selectedVWGuid.ToString());
                xmlTextWriter.WriteEndElement();
            }
        }
        #endregion
    }
}
