/*
 * Keeps one camera tile's settings as string properties on the view item base. A persisted default
 * camera and stream are kept apart from temporary current ones, which override them at run time.
 * Both XML construction and Update run ReadItemInfo, which copies old-style attributes into
 * properties when the usingproperties flag is absent or false. Typed getters parse the strings and
 * fall back to defaults on missing or bad values. SerializeViewItemInternal writes everything back
 * as attributes and sets usingproperties; a flag chooses whether the current or the default ids
 * are written. Export helpers identify an item by its current camera id.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using System.Threading.Tasks;
using System.Xml;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Controllers.DigitalZoomController;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.Export;
using VideoOS.RemoteClient.Application.Data.VideoQuality;
using VideoOS.RemoteClient.Data.Export;
using VideoOS.Shared.ServerAPI;
using VideoOS.Platform.Util;
using TimeInterval = VideoOS.Platform.Util.TimeInterval;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType
{
    public class CameraViewItem : ViewItemBase, IOfflineViewItem, ICameraViewItem
    {
        /// <summary>
        /// Setting Context raises ContextChangedEvent.
        /// </summary>
        public enum ViewItemContext
        {
            Normal,
            SmartWall
        }

        /// <summary>
        /// Bit values 1, 2, 4, 8 and 16, so options combine with bitwise or and are tested with
        /// bitwise and.
        /// </summary>
        [Flags]
        public enum ViewItemOptions
        {
            ShowInTimeLine = 1,
            EnableDigitalZoom = 2,
            // Cleared by view items that may not be copied (the carousel plug-in, 204).
            AllowCopyViewItem = 4,
            // Cleared by the matrix view item (137), which raises no aggregated property change of its child properties
            // and keeps no property containers; this version's view items have neither, so the flags only record it.
            AggregatedPropertyChanged = 8,
            UsePropertyContainers = 16
        }

        /// <summary>
        /// PointAndClickMode stores this as an int with default 0, which is the position of
        /// UseDefault.
        /// </summary>
        public enum ViewItemPointAndClickMode
        {
            UseDefault,
            ClickToCenter,
            VirtualJoystick
        }

        /// <summary>
        /// Backed by uint so that All can hold every bit and mask any combination;
        /// ClearViewerSignals forwards the value without checking it.
        /// </summary>
        [Flags]
        public enum ViewerSignalType : uint
        {
            MotionOccurred = 0x00000001,
            // The event signal the clear-event-signal actions take off (this build's own value).
            EventOccurred = 0x00000002,
            All = 0xFFFFFFFF
        }
        /// <summary>
        /// The stored value is a semicolon-separated list of Guids; see DisabledMetadataDeviceIds.
        /// </summary>
        internal const string DisabledMetadataDeviceIdPropertyKey = "DisabledMetadataDeviceIds";
        /// <summary>
        /// Holds a bool string; a missing or unparsable value reads as true.
        /// </summary>
        internal const string ShowBoundingBoxLayersPropertyKey = "ShowBoundingBoxLayers";

        /// <summary>
        /// Holds the current position of the lens ranging from -1 to 1, or null if position is unknown.
        /// (Only used for panoramic cameras which currently is only implemented in range applications).
        /// </summary>
        internal const string PanoramicLensPositionPropertyKey = "PanoramicLensPosition";

        /// <summary>
        /// Holds the current position of the lens when the item is temporary. This is then copied to 
        /// <see cref="PanoramicLensPositionPropertyKey"/> when the item is saved.
        /// </summary>
        public const string PanoramicLensPositionTemporaryPropertyKey = "PanoramicLensPositionTemporary";

        public const string ForceCompositeRenderingTemporaryPropertyKey = "ForceCompositeRenderingTemporary";

        #region Properties
        /// <summary>
        /// Every serialization writes this as true; when a read finds it true, ReadItemInfo skips
        /// the legacy attribute copy.
        /// </summary>
        protected const string PROPERTY_USING_PROPERTIES = "usingproperties"; // this one keep old name for backward compatible
        protected const string PROPERTY_DEFAULT_CAMERA_ID = "cameraid"; // this one keep old name for backward compatible
        /// <summary>
        /// Held as a temporary property, apart from the persisted default camera; while it parses
        /// as a Guid it overrides DefaultCameraId.
        /// </summary>
        protected const string PROPERTY_CURRENT_CAMERA_ID = "currentcameraid";
        protected const string PROPERTY_LAST_KNOWN_CAMERA_DISPLAY_NAME = "lastknowncameradisplayname";
        protected const string PROPERTY_DEFAULT_LIVE_STREAM_ID = "livestreamid"; // this one keep old name for backward compatible
        protected const string PROPERTY_CURRENT_LIVE_STREAM_ID = "currentstreamid";
        protected const string PROPERTY_MAINTAIN_IMAGE_ASPECT_RATIO = "maintainimageaspectratio";
        protected const string PROPERTY_USE_DEFAULT_DISPLAY_SETTINGS = "usedefaultdisplaysettings";
        protected const string PROPERTY_SHOW_TITLEBAR = "showtitlebar";
        protected const string PROPERTY_UPDATE_ON_MOTION_ONLY = "updateonmotiononly";
        protected const string PROPERTY_SOUND_ON_MOTION = "soundonmotion";
        protected const string PROPERTY_SOUND_ON_EVENT = "soundonevent";
        protected const string PROPERTY_SMART_SEARCH_GRID_WIDTH = "smartsearchgridwidth";
        protected const string PROPERTY_SMART_SEARCH_GRID_HEIGHT = "smartsearchgridheight";
        protected const string PROPERTY_SMART_SEARCH_GRID_MASK = "smartsearchgridmask";
        protected const string PROPERTY_POINT_AND_CLICK_MODE = "pointandclickmode";
        private const int DEFAULT_IPIX_SPLIT_MODE = 0;
        private const bool DEFAULT_MAINTAIN_IMAGE_ASPECT_RATIO = true;
        private const bool DEFAULT_USE_DEFAULT_DISPLAY_SETTINGS = true;
        private const bool DEFAULT_SHOW_TITLEBAR = true;
        private const bool DEFAULT_UPDATE_ON_MOTION_ONLY = false;
        private const int DEFAULT_SOUND_ON_MOTION = 0;
        private const int DEFAULT_SOUND_ON_EVENT = 0;
        private const int DEFAULT_SMART_SEARCH_GRID_WIDTH = 0;
        private const int DEFAULT_SMART_SEARCH_GRID_HEIGHT = 0;
        private const int DEFAULT_POINT_AND_CLICK_MODE = 0;
        #endregion
        /// <summary>
        /// Starts as 3 (ShowInTimeLine plus EnableDigitalZoom); only the read-only Options property
        /// exposes it, and this class does not change it afterwards.
        /// </summary>
        protected ViewItemOptions _Options = ViewItemOptions.ShowInTimeLine | ViewItemOptions.EnableDigitalZoom;
        /// <summary>
        /// The SmartWall display flags live in fields, not in properties, so
        /// SerializeViewItemInternal does not write them; their setters raise ContextChangedEvent.
        /// </summary>
        protected bool _showStatusTextSmartWall;
        protected bool _showTitlebarSmartWall = true;
        /// <summary>
        /// Set only when ReadItemInfo parses a videoqualitysettings attribute, or through the
        /// obsolete setter; stays null when the text is absent or fails to load.
        /// </summary>
        protected VideoQualitySettings _videoQualitySettings;
        protected ViewItemContext _viewItemContext = ViewItemContext.Normal;

        public bool UseImprovedVideoRendererOption { get; set; }

        #region Public methods (constructors)

        /// <summary>
        /// Chains to the named constructor with a new Guid and the fixed name "Camera ViewItem".
        /// </summary>
        public CameraViewItem() : this(Guid.NewGuid())
        {
        }

        public CameraViewItem(Guid uniqueIdentifier) : this(uniqueIdentifier, "Camera ViewItem")
        {
        }

        public CameraViewItem(Guid uniqueIdentifier, String name) : base(uniqueIdentifier, name)
        {
        }

        /// <summary>
        /// The base reads the common parts of the node first; ReadItemInfo then needs an iteminfo
        /// child element to be present.
        /// </summary>
        public CameraViewItem(XmlNode viewItemNode) : base(viewItemNode)
        {
            ReadItemInfo(viewItemNode);
        }

        #endregion
        /// <summary>
        /// Reads the iteminfo child. When usingproperties is missing, empty, unparsable or false,
        /// each legacy attribute is copied into the property of the same name. In that case the
        /// current camera is also seeded from the default. The video quality attribute is read in
        /// either case.
        /// </summary>
        private void ReadItemInfo(XmlNode viewItemNode)
        {
            XmlNode viewItemInfoNode = viewItemNode.SelectSingleNode("iteminfo");
            bool usingProperty = false;
            // The attribute must exist and carry content before it is parsed; a value that is not
            // a boolean also leaves usingProperty false.
            if (viewItemInfoNode.Attributes[PROPERTY_USING_PROPERTIES] != null && viewItemInfoNode.Attributes[PROPERTY_USING_PROPERTIES].HasChildNodes) {
                bool.TryParse(viewItemInfoNode.Attributes[PROPERTY_USING_PROPERTIES].InnerText, out usingProperty);
            }
            if (!usingProperty) {
                ReadLegacyProperty(PROPERTY_DEFAULT_CAMERA_ID, viewItemInfoNode);
                // Seeds the run-time camera from the default just read, so CameraId returns that
                // default until something changes it.
                SetTemporaryProperty(PROPERTY_CURRENT_CAMERA_ID, GetProperty(PROPERTY_DEFAULT_CAMERA_ID), true);

                ReadLegacyProperty(PROPERTY_LAST_KNOWN_CAMERA_DISPLAY_NAME, viewItemInfoNode);
                ReadLegacyProperty(PROPERTY_DEFAULT_LIVE_STREAM_ID, viewItemInfoNode);
                ReadLegacyProperty(PROPERTY_MAINTAIN_IMAGE_ASPECT_RATIO, viewItemInfoNode);
                ReadLegacyProperty(PROPERTY_USE_DEFAULT_DISPLAY_SETTINGS, viewItemInfoNode);
                ReadLegacyProperty(PROPERTY_SHOW_TITLEBAR, viewItemInfoNode);
                ReadLegacyProperty(PROPERTY_UPDATE_ON_MOTION_ONLY, viewItemInfoNode);
                ReadLegacyProperty(PROPERTY_SOUND_ON_MOTION, viewItemInfoNode);
                ReadLegacyProperty(PROPERTY_SOUND_ON_EVENT, viewItemInfoNode);
                ReadLegacyProperty(PROPERTY_SMART_SEARCH_GRID_WIDTH, viewItemInfoNode);
                ReadLegacyProperty(PROPERTY_SMART_SEARCH_GRID_HEIGHT, viewItemInfoNode);
                ReadLegacyProperty(PROPERTY_SMART_SEARCH_GRID_MASK, viewItemInfoNode);
                ReadLegacyProperty(PROPERTY_POINT_AND_CLICK_MODE, viewItemInfoNode);
            }
            // The attribute holds an XML document as text. Any failure to load or build the
            // settings sets the field to null instead of throwing.
            if (viewItemInfoNode.Attributes["videoqualitysettings"] != null)
            {
                string videoQualitySettingsString = viewItemInfoNode.Attributes["videoqualitysettings"].InnerText;
                if (!string.IsNullOrEmpty(videoQualitySettingsString))
                {
                    try
                    {
                        XmlDocument doc = new XmlDocument();
                        doc.LoadXml(videoQualitySettingsString);
                        _videoQualitySettings = new VideoQualitySettings(doc);
                    }
                    catch (Exception)
                    {
                        _videoQualitySettings = null;
                    }
                }
            }
        }

        /// <summary>
        /// Re-reads the item after the base update. ReadItemInfo copies only attributes that carry
        /// content, so properties whose attributes are absent keep their previous values.
        /// </summary>
        internal override void Update(XmlNode xmlNode)
        {
            base.Update(xmlNode);
            ReadItemInfo(xmlNode);
        }

        /// <summary>
        /// Returns the position and size in pixels that is used when the camera is zoomed all the way out.
        /// If the ViewItem is not a panoramic camera a default DigitalZoomRectangle is returned. 
        /// </summary>
        internal DigitalZoomRectangle GetPanoramicViewpointHomePositions()
        {
            // All six keys end in the index 0, formatted invariantly, so only the entries with
            // index 0 are read.
            string sizeW = GetProperty("PanoramicViewPointRefSizeWidth_" + Convert.ToString(0, CultureInfo.InvariantCulture));
            string sizeH = GetProperty("PanoramicViewPointRefSizeHeight_" + Convert.ToString(0, CultureInfo.InvariantCulture));
            string x = GetProperty("PanoramicViewPointZoomRectangleX_" + Convert.ToString(0, CultureInfo.InvariantCulture));
            string y = GetProperty("PanoramicViewPointZoomRectangleY_" + Convert.ToString(0, CultureInfo.InvariantCulture));
            string width = GetProperty("PanoramicViewPointZoomRectangleWidth_" + Convert.ToString(0, CultureInfo.InvariantCulture));
            string height = GetProperty("PanoramicViewPointZoomRectangleHeight_" + Convert.ToString(0, CultureInfo.InvariantCulture));
            // A rectangle is built only when all six values exist. For example, reference size
            // 1920 by 1080 with rectangle 0, 0, 1920, 1080 gives
            // DigitalZoomRectangle(Size(1920,1080), Rectangle(0,0,1920,1080)). A stored value that
            // is not an integer makes Convert.ToInt32 throw FormatException.
            if (sizeW != null && sizeH != null && x != null && y != null && width != null && height != null)
            {
                int sw = Convert.ToInt32(sizeW, NumberFormatInfo.InvariantInfo);
                int sh = Convert.ToInt32(sizeH, NumberFormatInfo.InvariantInfo);
                int rx = Convert.ToInt32(x, NumberFormatInfo.InvariantInfo);
                int ry = Convert.ToInt32(y, NumberFormatInfo.InvariantInfo);
                int rw = Convert.ToInt32(width, NumberFormatInfo.InvariantInfo);
                int rh = Convert.ToInt32(height, NumberFormatInfo.InvariantInfo);
                return new DigitalZoomRectangle(new Size(sw, sh), new Rectangle(rx, ry, rw, rh));
            }
            // If any key is missing, the result is a default-constructed rectangle, never null.
            return new DigitalZoomRectangle();
        }

        public event EventHandler CameraIdChangedEvent;

        /// <summary>
        /// Virtual so subclasses can report several cameras; here the set holds only the current
        /// CameraId.
        /// </summary>
        public virtual IEnumerable<Guid> AlternativeCameraIds
        {
            get { return new[] { CameraId }; }
        }

        /// <summary>
        /// Returns true as soon as any alternative camera id is among the changed recorder devices;
        /// an empty set gives false.
        /// </summary>
        public override bool RequiresReloadOnRecorderChange(ISet<Guid> recorderDeviceIds)
        {
            foreach (Guid cameraId in AlternativeCameraIds)
            {
                if (recorderDeviceIds.Contains(cameraId))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Raised by the CameraId setter after the new id is stored, so handlers that read CameraId
        /// see the new value.
        /// </summary>
        protected virtual void FireCameraIdChangedEvent()
        {
            if (CameraIdChangedEvent != null)
            {
                CameraIdChangedEvent(this, new EventArgs());
            }
        }

        public event EventHandler ContextChangedEvent;

        /// <summary>
        /// Raised by the setters of Context, ShowStatusTextSmartWall and ShowTitlebarSmartWall on
        /// every assignment, even when the value does not change.
        /// </summary>
        protected virtual void FireContextChangedEvent()
        {
            if (ContextChangedEvent != null)
            {
                ContextChangedEvent(this, new EventArgs());
            }
        }

        /// <summary>
        /// Carries the signal mask to ClearViewerSignalsEvent handlers. All handlers share one
        /// instance, so a change made through the setter is seen by later handlers.
        /// </summary>
        internal class ViewerSignalsEventArgs : EventArgs
        {
            private ViewerSignalType _signals;
            public ViewerSignalsEventArgs(ViewerSignalType signals)
            {
                this._signals = signals;
            }

            public ViewerSignalType Signals
            {
                get { return _signals; }
                set { _signals = value; }
            }
        }
        internal event EventHandler<ViewerSignalsEventArgs> ClearViewerSignalsEvent;

        /// <summary>
        /// Ask viewers to clear one or more signals according to enum
        /// <see cref="VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.CameraViewItem.ViewerSignalType"/>
        /// </summary>
        /// <param name="signals">
        /// enum that specifies the signals to clear.
        /// Given an enum value like <see cref="VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.CameraViewItem.ViewerSignalType.MotionOccurred"/>, all ViewItems listening to that signal will clear them.
        /// The enum is a flag enum so more than one event can be cleared by doing a bit-wise or of the event e.g. 
        /// <code>
        /// ClearViewerSignals(ViewerSignalType.MotionOccurred | ViewerSignalType.&lt;OtherSignalType&gt;);
        /// </code>
        /// or all events
        /// <code>
        /// ClearViewerSignals(ViewerSignalType.All);
        /// </code>
        /// </param>
        public void ClearViewerSignals(ViewerSignalType signals)
        {
            // With no subscribers the call does nothing; the mask goes out as given, including
            // zero.
            if (ClearViewerSignalsEvent != null)
            {
                ClearViewerSignalsEvent(this, new ViewerSignalsEventArgs(signals));
            }
        }

        #region Public Properties

        protected override bool IsDirtySupported
        {
            get { return true; }
        }

        public ViewItemContext Context
        {
            get { return _viewItemContext; }
            set
            {
                _viewItemContext = value;
                FireContextChangedEvent();
            }
        }

        /// <summary>
        /// An absent or malformed stored id reads as Guid.Empty, because a failed TryParse leaves
        /// the out value empty.
        /// </summary>
        public Guid DefaultCameraId
        {
            get
            {
                string strCameraId = GetProperty(PROPERTY_DEFAULT_CAMERA_ID);
                Guid.TryParse(strCameraId, out Guid cameraId);
                return cameraId;
            }
            set
            {
                SetProperty(PROPERTY_DEFAULT_CAMERA_ID, value.ToString());
            }
        }

        /// <summary>
        /// The temporary current id wins when it parses; otherwise the persisted default is
        /// returned, so an unset item reports Guid.Empty. Setting changes only the temporary value.
        /// DefaultCameraId stays as it was until a temporary serialization (drag or export) copies
        /// the current id into it.
        /// </summary>
        public Guid CameraId
        {
            get
            {
                var currentCameraId = (string)GetTemporaryProperty(PROPERTY_CURRENT_CAMERA_ID);
                if (Guid.TryParse(currentCameraId, out Guid cameraId))
                {
                    return cameraId;
                }
                return DefaultCameraId;
            }
            set
            {
                SetTemporaryProperty(PROPERTY_CURRENT_CAMERA_ID, value.ToString());
                FireCameraIdChangedEvent();
            }
        }

        /// <summary>
        /// A missing or whitespace-only name comes back as an empty string, never null.
        /// </summary>
        public string LastKnownDefaultCameraDisplayName
        {
            get
            {
                String cameraDisplayName = GetProperty(PROPERTY_LAST_KNOWN_CAMERA_DISPLAY_NAME);
                if (!string.IsNullOrWhiteSpace(cameraDisplayName))
                    return cameraDisplayName;
                return "";
            }
            set
            {
                SetProperty(PROPERTY_LAST_KNOWN_CAMERA_DISPLAY_NAME, value);
            }
        }
        /// <summary>
        /// Marked obsolete as an error, so any compile-time use fails; it only forwards to
        /// LastKnownDefaultCameraDisplayName.
        /// </summary>
        [Obsolete("Use LastKnownDefaultCameraDisplayName instead.", true)]
        public string LastKnownCameraDisplayName
        {
            get
            {
                return LastKnownDefaultCameraDisplayName;
            }
            set
            {
                LastKnownDefaultCameraDisplayName = value;
            }
        }

        public Guid DefaultLiveStreamId
        {
            get
            {
                string strStreamCameraId = GetProperty(PROPERTY_DEFAULT_LIVE_STREAM_ID);
                Guid.TryParse(strStreamCameraId, out Guid streamId);
                return streamId;
            }
            set
            {
                SetProperty(PROPERTY_DEFAULT_LIVE_STREAM_ID, value.ToString());
            }
        }

        /// <summary>
        /// Follows the same default and current pattern as CameraId, but setting it raises no
        /// event.
        /// </summary>
        public Guid LiveStreamId
        {
            get
            {
                var strCurrentStreamId = (string)GetTemporaryProperty(PROPERTY_CURRENT_LIVE_STREAM_ID);
                if (Guid.TryParse(strCurrentStreamId, out Guid streamId))
                {
                    return streamId;
                }
                return DefaultLiveStreamId;
            }
            set
            {
                SetTemporaryProperty(PROPERTY_CURRENT_LIVE_STREAM_ID, value.ToString());
            }
        }

        /// <summary>
        /// Bool settings are stored as "True" or "False" by bool.ToString and read with
        /// bool.TryParse, which ignores case; a bad value falls back to the matching DEFAULT_
        /// constant.
        /// </summary>
        public bool MainTainImageAspectRatio
        {
            get { return GetBoolProperty(PROPERTY_MAINTAIN_IMAGE_ASPECT_RATIO, DEFAULT_MAINTAIN_IMAGE_ASPECT_RATIO); }
            set { SetProperty(PROPERTY_MAINTAIN_IMAGE_ASPECT_RATIO, value.ToString()); }
        }

        public bool UseDefaultDisplaySettings
        {
            get { return GetBoolProperty(PROPERTY_USE_DEFAULT_DISPLAY_SETTINGS, DEFAULT_USE_DEFAULT_DISPLAY_SETTINGS); }
            set { SetProperty(PROPERTY_USE_DEFAULT_DISPLAY_SETTINGS, value.ToString()); }
        }

        public bool ShowTitlebar
        {
            get { return GetBoolProperty(PROPERTY_SHOW_TITLEBAR, DEFAULT_SHOW_TITLEBAR); }
            set { SetProperty(PROPERTY_SHOW_TITLEBAR, value.ToString()); }
        }

        public bool ShowStatusTextSmartWall
        {
            get { return _showStatusTextSmartWall; }
            set { _showStatusTextSmartWall = value; FireContextChangedEvent(); }
        }

        public bool ShowTitlebarSmartWall
        {
            get { return _showTitlebarSmartWall; }
            set { _showTitlebarSmartWall = value; FireContextChangedEvent(); }
        }

        public bool UpdateOnMotionOnly
        {
            get { return GetBoolProperty(PROPERTY_UPDATE_ON_MOTION_ONLY, DEFAULT_UPDATE_ON_MOTION_ONLY); }
            set { SetProperty(PROPERTY_UPDATE_ON_MOTION_ONLY, value.ToString()); }
        }

        /// <summary>
        /// Ints are written invariantly and read with int.TryParse; for example, a stored "abc"
        /// reads back as 0.
        /// </summary>
        public int SoundOnMotion
        {
            get { return GetIntProperty(PROPERTY_SOUND_ON_MOTION, DEFAULT_SOUND_ON_MOTION); }
            set { SetProperty(PROPERTY_SOUND_ON_MOTION, value.ToString(CultureInfo.InvariantCulture)); }
        }

        public int SoundOnEvent
        {
            get { return GetIntProperty(PROPERTY_SOUND_ON_EVENT, DEFAULT_SOUND_ON_EVENT); }
            set { SetProperty(PROPERTY_SOUND_ON_EVENT, value.ToString(CultureInfo.InvariantCulture)); }
        }

        /// <summary>
        /// Width and height are read separately, each defaulting to 0, so an item with no stored
        /// grid reports 0 by 0.
        /// </summary>
        public Size SmartSearchGridSize
        {
            get
            {
                int width = GetIntProperty(PROPERTY_SMART_SEARCH_GRID_WIDTH, DEFAULT_SMART_SEARCH_GRID_WIDTH);
                int height = GetIntProperty(PROPERTY_SMART_SEARCH_GRID_HEIGHT, DEFAULT_SMART_SEARCH_GRID_HEIGHT);
                return new Size(width, height);
            }
            // Setting a size replaces the mask with width times height '1' characters; for
            // example, 4 by 3 gives twelve. Any earlier mask is lost. A negative product makes the
            // string constructor throw.
            set
            {
                SetProperty(PROPERTY_SMART_SEARCH_GRID_WIDTH, value.Width.ToString(CultureInfo.InvariantCulture));
                SetProperty(PROPERTY_SMART_SEARCH_GRID_HEIGHT, value.Height.ToString(CultureInfo.InvariantCulture));
                SetProperty(PROPERTY_SMART_SEARCH_GRID_MASK, new string('1', (value.Width * value.Height)));
            }
        }

        /// <summary>
        /// The setter raises the general property change. SerializeViewItemInternal does not write
        /// this field back.
        /// </summary>
        [Obsolete("CameraViewItem.VideoQualitySettings has been deprecated and only kept for backward compatibility for parsing old view item configurations")]
        public VideoQualitySettings VideoQualitySettings
        {
            get { return _videoQualitySettings; }
            set
            {
                _videoQualitySettings = value;
                FirePropertyChangedEvent();
            }
        }

        /// <summary>
        /// The mask is one character per grid cell, so its length must equal width times height.
        /// </summary>
        public string SmartSearchGridMask
        {
            get
            {
                // When no mask is stored, an all-'1' mask sized from the current grid is built but
                // not saved; a 0 by 0 grid gives the empty string.
                string gridMask = GetProperty(PROPERTY_SMART_SEARCH_GRID_MASK);
                // if mask is null then set all grid cells in the old region to 1
                if (gridMask == null)
                {
                    Size oldSize = SmartSearchGridSize;
                    gridMask = new string('1', (oldSize.Width * oldSize.Height));
                }
                return gridMask;
            }
            set
            {
                Size newSize = SmartSearchGridSize;
                // A mask of the wrong length is ignored without an error, so set
                // SmartSearchGridSize before the mask.
                if (value.Length == (newSize.Width * newSize.Height))
                {
                    SetProperty(PROPERTY_SMART_SEARCH_GRID_MASK, value);
                }
            }
        }

        public int PointAndClickMode
        {
            get { return GetIntProperty(PROPERTY_POINT_AND_CLICK_MODE, DEFAULT_POINT_AND_CLICK_MODE); }
            set { SetProperty(PROPERTY_POINT_AND_CLICK_MODE, value.ToString(CultureInfo.InvariantCulture)); }
        }

        public ViewItemOptions Options => _Options;

        /// <summary>
        /// The stored last known name is used only for the persisted default camera on a
        /// non-temporary item. Any other camera takes its name from the server configuration, and a
        /// camera unknown there gives an empty string.
        /// </summary>
        public string CurrentCameraDisplayName
        {
            get
            {
                Guid cameraId = CameraId;
                // When default camera is offline, the LastKnownDefaultCameraDisplayName should be shown in titlebar.
                if (cameraId == DefaultCameraId && !IsTemporary)
                    return LastKnownDefaultCameraDisplayName;

                // Goes through the application-wide controller chain, so this path needs that
                // chain in place.
                IServerConfiguration config = GetServerConfiguration();
                Camera cameraInfo = config.GetCamera(cameraId);
                if (cameraInfo != null)
                    return cameraInfo.Name;

                return string.Empty; // To show nothing in titlebar.
            }
        }

        /// <summary>
        /// The setter discards assignments; the name is always derived from the camera.
        /// </summary>
        public override string DisplayName
        {
            get { return CurrentCameraDisplayName; }
            set { /* Ignored */ }
        }

        /// <summary>
        /// A missing or unparsable value means true, so layers show unless turned off. The setter
        /// notifies with the key so listeners can tell which property changed.
        /// </summary>
        public bool ShowBoundingBoxLayers
        {
            get
            {
                string propertyValue = GetProperty(ShowBoundingBoxLayersPropertyKey);
                if (!string.IsNullOrWhiteSpace(propertyValue) && bool.TryParse(propertyValue, out bool propertyValueBool))
                {
                    return propertyValueBool;
                }
                else
                {
                    return true;
                }
            }
            set
            {
                SetProperty(ShowBoundingBoxLayersPropertyKey, value.ToString());
                FirePropertyChangedEvent(ShowBoundingBoxLayersPropertyKey);
            }
        }

        /// <summary>
        /// Parsed afresh on every read, and entries that are not Guids are skipped; for example,
        /// "a;;" followed by one valid Guid yields just that Guid. Setting null clears the stored
        /// value. An empty collection stores an empty string, which also reads back as an empty
        /// list.
        /// </summary>
        public ReadOnlyCollection<Guid> DisabledMetadataDeviceIds
        {
            get
            {
                List<Guid> deviceIds = new List<Guid>();
                var deviceIdsString = GetProperty(DisabledMetadataDeviceIdPropertyKey);
                if (!String.IsNullOrWhiteSpace(deviceIdsString))
                {
                    string[] deviceIdGuids = deviceIdsString.Split(';');
                    foreach (var idString in deviceIdGuids)
                    {
                        if (Guid.TryParse(idString, out Guid deviceId))
                        {
                            deviceIds.Add(deviceId);
                        }
                    }
                }
                return new ReadOnlyCollection<Guid>(deviceIds);
            }
            set
            {
                if (value == null)
                {
                    SetProperty(DisabledMetadataDeviceIdPropertyKey, null);
                }
                else
                {
                    var deviceIdsString = String.Join(";", value);
                    SetProperty(DisabledMetadataDeviceIdPropertyKey, deviceIdsString);
                }
                FirePropertyChangedEvent(DisabledMetadataDeviceIdPropertyKey);
            }
        }

        #endregion

        /// <summary>
        /// Builds the per-device export entry from the current camera. A live digital zoom is kept
        /// only when exporting the current view and not fully zoomed out. Without a live zoom, the
        /// panoramic home viewpoint is used, whatever currentView is, unless it is fully zoomed
        /// out. The lens position prefers the temporary value over the saved one.
        /// </summary>
        protected override ExportDeviceSetting BuildExportDeviceSetting(bool currentView)
        {
            ExportDeviceSetting result = new ExportDeviceSetting();
            result.DeviceId = CameraId;
            result.DeviceName = CurrentCameraDisplayName;
            var digitalZoomRectangle = DigitalZoomController.GetCurrentDigitalZoomRectangle(this);
            if (digitalZoomRectangle != null)
            {
                if (digitalZoomRectangle.ZoomedAllOut || currentView == false)
                    digitalZoomRectangle = null;
            }
            else
            {
                digitalZoomRectangle = GetPanoramicViewpointHomePositions(); //non-zoom
                if (digitalZoomRectangle != null)
                {
                    // Is zoomed all the way out, so just set the digitalZoomRectangle to null to not show in export UI.
                    if (digitalZoomRectangle.ZoomedAllOut)
                        digitalZoomRectangle = null;
                }
            }
            result.DigitalZoomRectangle = digitalZoomRectangle;
            // The as cast yields null for a temporary value that is not a string, and that also
            // falls back to the saved property.
            String panoramicLensPosition = GetTemporaryProperty(PanoramicLensPositionTemporaryPropertyKey) as String;
            if (String.IsNullOrWhiteSpace(panoramicLensPosition))
                panoramicLensPosition = GetProperty(PanoramicLensPositionPropertyKey);
            result.PanoramicLensPosition = panoramicLensPosition;
            return result;
        }

        /// <summary>
        /// Copies one attribute into the property of the same name. Absent or empty attributes are
        /// skipped, so the property keeps its earlier value.
        /// </summary>
        protected void ReadLegacyProperty(string propertyNode, XmlNode xmlNode)
        {
            if (xmlNode.Attributes[propertyNode] != null && xmlNode.Attributes[propertyNode].HasChildNodes)
            {
                SetProperty(propertyNode, xmlNode.Attributes[propertyNode].InnerText, false);
            }
        }

        /// <summary>
        /// A missing or unparsable value returns defaultValue; parsing ignores case.
        /// </summary>
        protected bool GetBoolProperty(string propertyName, Boolean defaultValue)
        {
            if (bool.TryParse(GetProperty(propertyName), out bool val))
                return val;
            return defaultValue;
        }

        protected int GetIntProperty(string propertyName, int defaultValue)
        {
            if (int.TryParse(GetProperty(propertyName), out int val))
                return val;
            return defaultValue;
        }

        /// <summary>
        /// A lighter export description that holds only the current camera id and name, without
        /// zoom or lens data.
        /// </summary>
        public override ExportSettings CreateSimpleExportSettings()
        {
            return new ExportSettings()
            {
                ExportDeviceSetting = new ExportDeviceSetting()
                {
                    DeviceId = CameraId,
                    DeviceName = CurrentCameraDisplayName
                }
            };
        }

        /// <summary>
        /// Asks about recordings of the current camera, not the default one.
        /// </summary>
        public override Task<bool> HasDataAvailableForTimeAsync(TimeInterval timeInterval)
        {
            return HasDataAvailableForTimeAsync(CameraId, timeInterval);
        }

        /// <summary>
        /// Two items match for export when they have exactly the same run-time type and show the
        /// same current camera, so a subclass instance never equals a plain CameraViewItem.
        /// </summary>
        public override bool EqualsForExport(ViewItemBase other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            if (other.GetType() != GetType())
            {
                return false;
            }
            var otherCameraViewItem = (other as CameraViewItem);
            return this.CameraId == otherCameraViewItem.CameraId;
        }

        /// <summary>
        /// Hashes only CameraId, which agrees with EqualsForExport: items that match always share a
        /// hash.
        /// </summary>
        public override int GetHashCodeForExport()
        {
            return CameraId.GetHashCode();
        }

        /// <summary>
        /// Both the virtual IncludeInExport and the export selection check on the current camera
        /// must allow it.
        /// </summary>
        public override bool CanBeExported()
        {
            return this.IncludeInExport && ExportSelectionHelper.ExportIsAllowed(this.CameraId);
        }

        private IServerConfiguration GetServerConfiguration()
        {
            return Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration;
        }

        protected override void SerializeViewItem(XmlTextWriter xmlTextWriter)
        {
            SerializeViewItemInternal(xmlTextWriter, false);
        }

        protected override void SerializeViewItemForDrag(XmlTextWriter xmlTextWriter)
        {
            SerializeViewItemInternal(xmlTextWriter, true);
        }

        /// <summary>
        /// With serializeTemp true, the current camera and stream are written as the defaults and
        /// also stored into the default properties, so the item then treats them as saved. With
        /// false, the stored defaults are written unchanged. Values are written through their
        /// getters, so missing settings are saved as their defaults. The SmartWall fields and the
        /// video quality settings are not written.
        /// </summary>
        protected void SerializeViewItemInternal(XmlTextWriter xmlTextWriter, bool serializeTemp)
        {
            xmlTextWriter.WriteStartElement("iteminfo");
            if (serializeTemp)
            {
                xmlTextWriter.WriteAttributeString(PROPERTY_DEFAULT_CAMERA_ID, CameraId.ToString());
                SetProperty(PROPERTY_DEFAULT_CAMERA_ID, CameraId.ToString(), false);
            }
            else
            {
                xmlTextWriter.WriteAttributeString(PROPERTY_DEFAULT_CAMERA_ID, DefaultCameraId.ToString());
            }
            xmlTextWriter.WriteAttributeString(PROPERTY_LAST_KNOWN_CAMERA_DISPLAY_NAME, LastKnownDefaultCameraDisplayName);

            if (serializeTemp)
            {
                xmlTextWriter.WriteAttributeString(PROPERTY_DEFAULT_LIVE_STREAM_ID, LiveStreamId.ToString());
                SetProperty(PROPERTY_DEFAULT_LIVE_STREAM_ID, LiveStreamId.ToString(), false);
            }
            else
            {
                xmlTextWriter.WriteAttributeString(PROPERTY_DEFAULT_LIVE_STREAM_ID, DefaultLiveStreamId.ToString());
            }

            xmlTextWriter.WriteAttributeString(PROPERTY_MAINTAIN_IMAGE_ASPECT_RATIO, MainTainImageAspectRatio.ToString(CultureInfo.InvariantCulture));
            xmlTextWriter.WriteAttributeString(PROPERTY_USE_DEFAULT_DISPLAY_SETTINGS, UseDefaultDisplaySettings.ToString(CultureInfo.InvariantCulture));
            xmlTextWriter.WriteAttributeString(PROPERTY_SHOW_TITLEBAR, ShowTitlebar.ToString(CultureInfo.InvariantCulture));
            xmlTextWriter.WriteAttributeString(PROPERTY_UPDATE_ON_MOTION_ONLY, UpdateOnMotionOnly.ToString(CultureInfo.InvariantCulture));
            xmlTextWriter.WriteAttributeString(PROPERTY_SOUND_ON_MOTION, SoundOnMotion.ToString(CultureInfo.InvariantCulture));
            xmlTextWriter.WriteAttributeString(PROPERTY_SOUND_ON_EVENT, SoundOnEvent.ToString(CultureInfo.InvariantCulture));
            xmlTextWriter.WriteAttributeString(PROPERTY_SMART_SEARCH_GRID_WIDTH, SmartSearchGridSize.Width.ToString(CultureInfo.InvariantCulture));
            xmlTextWriter.WriteAttributeString(PROPERTY_SMART_SEARCH_GRID_HEIGHT, SmartSearchGridSize.Height.ToString(CultureInfo.InvariantCulture));
            // When no mask is stored, this writes the all-'1' mask built by the getter.
            xmlTextWriter.WriteAttributeString(PROPERTY_SMART_SEARCH_GRID_MASK, SmartSearchGridMask.ToString(CultureInfo.InvariantCulture));
            xmlTextWriter.WriteAttributeString(PROPERTY_POINT_AND_CLICK_MODE, PointAndClickMode.ToString(CultureInfo.InvariantCulture));
            // Marks the output so that a later ReadItemInfo skips the legacy attribute copy.
            xmlTextWriter.WriteAttributeString(PROPERTY_USING_PROPERTIES, true.ToString());

            // Lets subclasses add attributes to the same iteminfo element before it is closed.
            AddSerializationAttributes(xmlTextWriter);

            xmlTextWriter.WriteEndElement();
        }

        protected virtual void AddSerializationAttributes(XmlTextWriter xmlTextWriter)
        {
        }

        #region IPluginExporter Members

        /// <summary>
        /// Virtual so subclasses can withhold themselves from export through CanBeExported.
        /// </summary>
        public virtual bool IncludeInExport
        {
            get { return true; }
        }

        #endregion

        #region IExternalPlugin Members

        /// <summary>
        /// Export writes the current camera and stream as the defaults; dataDirectory is not used.
        /// </summary>
        public void SerializeViewItemExport(XmlTextWriter xmlTextWriter, string dataDirectory)
        {
            SerializeViewItemInternal(xmlTextWriter, true);
        }

        /// <summary>
        /// Offline serialization writes the saved defaults, not the current values.
        /// </summary>
        public void SerializeViewItemOffline(XmlTextWriter xmlTextWriter, string dataDirectory)
        {
            SerializeViewItemInternal(xmlTextWriter, false);
        }

        public void InitializeOffline(string dataDirectory)
        {
        }

        #endregion
    }
}
