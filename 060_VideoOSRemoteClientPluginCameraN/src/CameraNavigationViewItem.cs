using System;
using System.Xml;
using VideoOS.RemoteClient.Application;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;

namespace VideoOS.RemoteClient.Plugin.CameraNavigation
{
    /// <summary>
    /// This class defines properties/variables for the ViewItem holding the configuration for each instance of the Camera Navigation.
    /// 
    /// When you select the "CameraNavigation" ViewItem from the "Add item..." menus, you'll create an instance of this class.
    /// When you have more ViewItems of this kind, each ViewItem will have an instance of this class, each with its own set of variables.
    /// </summary>
    public class CameraNavigationViewItem : CameraViewItem
    {
        /// <summary>
        /// Defaults apply to new items and to any attribute missing from saved XML.
        /// </summary>
        protected string _lastKnownHomeMapDisplayName = "";
        protected int _maxCameraIndicators = 10;
        protected string _cameraIndicatorOrientation = "camera";
        protected int _maxPreviewCameras = 10;
        protected int _previewImageQuality = 100;
        /// <summary>
        /// 0 is the stored default frame rate.
        /// </summary>
        protected int _previewFrameRate = 0;
        protected bool _previewMaintainImageAspectRatio = true;
        // The main camera's display settings that the properties panel edits (240's camera view item no longer holds them).
        protected int _imageQuality = 100;
        protected int _frameRate = 0;
        protected bool _showLiveIndicator = true;
        protected bool _keepImageQualityWhenMaximized = false;

        /// <summary>
        /// Created lazily on first access and never serialized, so each loaded item starts with a
        /// fresh navigation state.
        /// </summary>
        private CameraNavigationState _mainWindowTemporaryCameraNavigationState;

        internal CameraNavigationState MainWindowTemporaryCameraNavigationState
        {
            get
            {
                if (_mainWindowTemporaryCameraNavigationState == null)
                {
                    _mainWindowTemporaryCameraNavigationState = new CameraNavigationState();
                } 

                return _mainWindowTemporaryCameraNavigationState;
            }
        }

        /// <summary>
        /// This property on the CameraViewItem is here to remember last known name of the map that was selected in the CameraNavigationViewItem
        /// Even if map is not available, this information may be interesting to store (e.g. for offline configuration of backup users).
        /// </summary>
        public string LastKnownHomeMapDisplayName
        {
            get
            {
                return this._lastKnownHomeMapDisplayName;
            }
            set
            {
                // The event fires only on an actual change. The preview and indicator setters
                // below fire on every assignment, even when the value is the same.
                if (this._lastKnownHomeMapDisplayName != value)
                {
                    this._lastKnownHomeMapDisplayName = value;
                    FirePropertyChangedEvent();
                }
            }
        }

        private string _homeMapId;
        internal string HomeMapId
        {
            get
            {
                return this._homeMapId;
            }
            set
            {
                if (this._homeMapId != value)
                {
                    this._homeMapId = value;
                    FirePropertyChangedEvent();
                }
            }
        }

        private Guid _homeMapServerId;
        internal Guid HomeMapServerId
        {
            get
            {
                return this._homeMapServerId;
            }
            set
            {
                if (this._homeMapServerId != value)
                {
                    this._homeMapServerId = value;
                    FirePropertyChangedEvent();
                }
            }
        }

        /// <summary>
        /// This property on the CameraViewItem is here to remember the number of camera indicators/previews. Default is 10.
        /// </summary>
        public int MaxCameraIndicators
        {
            get
            {
                return this._maxCameraIndicators;
            }
            set
            {
                this._maxCameraIndicators = value;
                FirePropertyChangedEvent();
            }
        }

        /// <summary>
        /// This property is an indication of whether or not the preview camera indicator should be oriented according to the camera or the map.
        /// Default is "camera" which means the preview is oriented according to its own direction.
        /// The other type is "map", which means every preview has the same orientation, which is north on the map.
        /// </summary>
        public string CameraIndicatorOrientation
        {
            get
            {
                return this._cameraIndicatorOrientation;
            }
            set
            {
                this._cameraIndicatorOrientation = value;
                FirePropertyChangedEvent();
            }
        }

        public int MaxPreviewCameras
        {
            get
            {
                return this._maxPreviewCameras;
            }
            set
            {
                this._maxPreviewCameras = value;
                FirePropertyChangedEvent();
            }
        }

        public int PreviewImageQuality
        {
            get
            {
                return this._previewImageQuality;
            }
            set
            {
                this._previewImageQuality = value;
                FirePropertyChangedEvent();
            }
        }

        public int PreviewFrameRate
        {
            get
            {
                return this._previewFrameRate;
            }
            set
            {
                this._previewFrameRate = value;
                FirePropertyChangedEvent();
            }
        }

        /// <summary>
        /// The main camera's image quality (the properties panel's tags, 100 = full).
        /// </summary>
        public int ImageQuality
        {
            get { return _imageQuality; }
            set { _imageQuality = value; FirePropertyChangedEvent(); }
        }

        /// <summary>
        /// The main camera's frame rate (the properties panel's tags, 0 = unlimited).
        /// </summary>
        public int FrameRate
        {
            get { return _frameRate; }
            set { _frameRate = value; FirePropertyChangedEvent(); }
        }

        public bool ShowLiveIndicator
        {
            get { return _showLiveIndicator; }
            set { _showLiveIndicator = value; FirePropertyChangedEvent(); }
        }

        public bool KeepImageQualityWhenMaximized
        {
            get { return _keepImageQualityWhenMaximized; }
            set { _keepImageQualityWhenMaximized = value; FirePropertyChangedEvent(); }
        }

        public bool PreviewMainTainImageAspectRatio
        {
            get
            {
                return this._previewMaintainImageAspectRatio;
            }
            set
            {
                this._previewMaintainImageAspectRatio = value;
                FirePropertyChangedEvent();
            }
        }

        /// <summary>
        /// Default constructor 
        /// </summary>
        public CameraNavigationViewItem()
            : this(Guid.NewGuid())
        {
        }

        /// <summary>
        /// A new view item under the given unique identifier.
        /// </summary>
        public CameraNavigationViewItem(Guid uniqueIdentifier)
            : base(uniqueIdentifier, "CameraNavigation")
        {
        }

        /// <summary>
        /// HomeMapChangedEvent is raised only through FireHomeMapChanged. Setting HomeMapId does
        /// not raise it, so callers changing the home map must invoke it themselves.
        /// </summary>
        internal delegate void HomeMapChangedHandler();

        /// <summary>
        /// Fired when the home map has been changed.
        /// </summary>
        internal event HomeMapChangedHandler HomeMapChangedEvent;
        internal void FireHomeMapChanged()
        {
            if (HomeMapChangedEvent != null)
            {
                HomeMapChangedEvent();
            }
        }

        /// <summary>
        /// Load all relevant information from an Xml block (typically from a Workspace configuration file)
        /// </summary>
        /// <param name="viewItemNode">Xml block containing information written by the AddSerializationAttributes() method</param>
        public CameraNavigationViewItem(XmlNode viewItemNode)
            : base(viewItemNode)
        {
            // Each attribute is optional, and an absent one leaves the field default in place, so
            // XML saved without newer settings still loads.
            XmlNode itemInfo = viewItemNode.SelectSingleNode("iteminfo");
            if (itemInfo.Attributes["lastknownhomemapdisplayname"] != null)
            {
                this._lastKnownHomeMapDisplayName = itemInfo.Attributes["lastknownhomemapdisplayname"].InnerText;
            }

            if (itemInfo.Attributes["homemapid"] != null)
            {
                this._homeMapId = itemInfo.Attributes["homemapid"].InnerText;
            }

            if (itemInfo.Attributes["homemapserverid"] != null)
            {
                // Text that is not a valid Guid makes the Guid constructor throw, and the
                // exception propagates out of the constructor.
                this._homeMapServerId = new Guid(itemInfo.Attributes["homemapserverid"].InnerText);
            }

            // Attribute names are case-sensitive and must match the writer exactly, including the
            // capital C in "maxCameraindicators".
            if (itemInfo.Attributes["maxCameraindicators"] != null)
            {
                // Int32.Parse throws FormatException on non-numeric text and OverflowException on
                // values outside the Int32 range. The same applies to the other numeric attributes
                // below.
                _maxCameraIndicators = Int32.Parse(itemInfo.Attributes["maxCameraindicators"].InnerText);
            }

            if (itemInfo.Attributes["cameraindicatororientation"] != null)
            {
                _cameraIndicatorOrientation = itemInfo.Attributes["cameraindicatororientation"].InnerText;
            }

            if (itemInfo.Attributes["maxpreviewcameras"] != null)
            {
                _maxPreviewCameras = Int32.Parse(itemInfo.Attributes["maxpreviewcameras"].InnerText);
            }

            if (itemInfo.Attributes["previewimagequality"] != null)
            {
                _previewImageQuality = Int32.Parse(itemInfo.Attributes["previewimagequality"].InnerText);
            }

            if (itemInfo.Attributes["previewframerate"] != null)
            {
                _previewFrameRate = Int32.Parse(itemInfo.Attributes["previewframerate"].InnerText);
            }

            if (itemInfo.Attributes["previewmaintainimageaspectratio"] != null)
            {
                // bool.Parse ignores case, so it accepts the "True" and "False" text that the
                // writer produces.
                _previewMaintainImageAspectRatio = bool.Parse(itemInfo.Attributes["previewmaintainimageaspectratio"].InnerText);
            }

            if (itemInfo.Attributes["imagequality"] != null)
            {
                _imageQuality = Int32.Parse(itemInfo.Attributes["imagequality"].InnerText);
            }

            if (itemInfo.Attributes["framerate"] != null)
            {
                _frameRate = Int32.Parse(itemInfo.Attributes["framerate"].InnerText);
            }

            if (itemInfo.Attributes["showliveindicator"] != null)
            {
                _showLiveIndicator = bool.Parse(itemInfo.Attributes["showliveindicator"].InnerText);
            }

            if (itemInfo.Attributes["keepimagequalitywhenmaximized"] != null)
            {
                _keepImageQualityWhenMaximized = bool.Parse(itemInfo.Attributes["keepimagequalitywhenmaximized"].InnerText);
            }
        }

        /// <summary>
        /// Write Xml data to hold the necessary information to re-create this object at a later point in time.
        /// 
        /// NOTE: The writing will start with an element belonging to this actual object (even before the call to the base method)
        /// 
        /// </summary>
        /// <param name="xmlTextWriter"></param>
        protected override void AddSerializationAttributes(XmlTextWriter xmlTextWriter)
        {
            // Every field is written on every save, so reloading never falls back to defaults for
            // a field that this method wrote.
            xmlTextWriter.WriteAttributeString("lastknownhomemapdisplayname", _lastKnownHomeMapDisplayName);
            // A null home map id is written as an empty attribute value, so it reads back as an
            // empty string rather than null.
            xmlTextWriter.WriteAttributeString("homemapid", _homeMapId);
            xmlTextWriter.WriteAttributeString("homemapserverid", _homeMapServerId.ToString());
            xmlTextWriter.WriteAttributeString("maxCameraindicators", _maxCameraIndicators.ToString());
            xmlTextWriter.WriteAttributeString("cameraindicatororientation", _cameraIndicatorOrientation.ToString());
            xmlTextWriter.WriteAttributeString("maxpreviewcameras", _maxPreviewCameras.ToString());
            xmlTextWriter.WriteAttributeString("previewimagequality", _previewImageQuality.ToString());
            xmlTextWriter.WriteAttributeString("previewframerate", _previewFrameRate.ToString());
            // bool.ToString() yields "True" or "False", which bool.Parse accepts on load.
            xmlTextWriter.WriteAttributeString("previewmaintainimageaspectratio", _previewMaintainImageAspectRatio.ToString());
            xmlTextWriter.WriteAttributeString("imagequality", _imageQuality.ToString());
            xmlTextWriter.WriteAttributeString("framerate", _frameRate.ToString());
            xmlTextWriter.WriteAttributeString("showliveindicator", _showLiveIndicator.ToString());
            xmlTextWriter.WriteAttributeString("keepimagequalitywhenmaximized", _keepImageQualityWhenMaximized.ToString());
        }
    }
}
