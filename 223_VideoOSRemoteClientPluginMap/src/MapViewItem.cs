/*
 * Holds the settings of one map view item and moves them to and from an "iteminfo" XML element.
 * These settings are the map id, the map server id, the display flags, an icon size index and a
 * timeout. The XML constructor reads the attributes back, and both serialize paths write every one
 * of them again. The map server id travels through the base class property store
 * (GetProperty/SetProperty) rather than as an attribute. Most setters raise OnViewSettingChanged
 * only on a real change. NavigationHomeName raises OnHomeMapRenamedEvent instead, which
 * MapPropertiesControl listens to. Drag serialization prefers the ids from an attached
 * MapUserControl over the stored fields.
 */
using Microsoft.Extensions.Logging;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

using VideoOS.Common.Telemetry;
using VideoOS.RemoteClient.Application;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Plugin.Map.Windows;

namespace VideoOS.RemoteClient.Plugin.Map
{
    /// <summary>
    /// ViewItem
    /// </summary>
    internal class MapViewItem : ViewItemBase
    {
        /// <summary>
        /// Used only by the XML constructor, to log attributes that are missing or malformed.
        /// </summary>
        private readonly ILogger _logger = Telemetry.ProcessLoggerFactoryInstance.CreateLogger(Constants.LogClientLogName);
        /// <summary>
        /// Stays Guid.Empty until a map is assigned or loaded from XML.
        /// </summary>
        private Guid _mapGuid = Guid.Empty;
        /// <summary>
        /// The XML constructor resets this to Guid.Empty when the stored property is missing, blank
        /// or unparsable.
        /// </summary>
        private Guid _mapServerId = Guid.Empty;
        private bool _hasBeenInitialized;
        private bool _showName = true;
        private int _iconSizeIndex;
        private bool _zoomIsAllowed = true;
        private bool _autoMaximizeMap;
        /// <summary>
        /// This default of 30 survives loading when parsing stops before the timeoutSeconds
        /// attribute is read.
        /// </summary>
        private int _timeOutSeconds = 30;
        private bool _showPreview = true;
        private bool _showStatus = true;
        private bool _showStatusDetails = true;
        private bool _alarmAutoChange;
        /// <summary>
        /// Unlike the fields above, this one is backed by a setter that raises the change event on
        /// every assignment, even when the value is the same.
        /// </summary>
        private bool _showViewZonesAndPresetsOnHover = false;
        private string _navigationHomeName;

        internal event ViewSettingChanged OnViewSettingChanged;
        /// <summary>
        /// Raised on every NavigationHomeName assignment, with the new name, which may be null.
        /// </summary>
        internal event OnHomeMapRenamedHandler OnHomeMapRenamedEvent;

        protected override bool IsDirtySupported => true;

        /// <summary>
        /// Does this component require reload when recorder configuration refreshes.
        /// </summary>
        /// <param name="recorderDeviceIds">List of recorders having their configuration refreshed.</param>
        /// <returns>true/false</returns>
        public override bool RequiresReloadOnRecorderChange(ISet<Guid> recorderDeviceIds)
        {
            // Always false, whatever recorders are passed, so recorder configuration refreshes
            // never reload this item.
            return false;
        }


        internal Guid MapGuid
        {
            get => _mapGuid;
            set
            {
                // The equality check keeps an unchanged id from raising OnViewSettingChanged,
                // which the delegate's summary ties to a configuration save.
                if (!_mapGuid.Equals(value))
                {
                    _mapGuid = value;
                    FireViewSettingChanged();
                }
            }
        }

        internal string NavigationHomeName
        {
            get => _navigationHomeName;
            set
            {
                // There is no equality check, so assigning the same name still raises the rename
                // event.
                _navigationHomeName = value;
                FireOnHomeMapRenamedEvent(value);
            }
        }

        internal Guid MapServerId
        {
            get => _mapServerId;
            set
            {
                // No change event is raised here. The value only reaches storage when
                // serialization copies it into the base property store.
                _mapServerId = value;
            }
        }
        
        internal VideoOS.RemoteClient.Plugin.Map.Windows.CreateMapPopup CreateMapPopup { get; set;} 

        internal bool HasBeenInitialized
        {
            get => _hasBeenInitialized;
            set
            {
                // Plain flag with no event. It is persisted as the isInitialized attribute.
                _hasBeenInitialized = value;
            }
        }

        internal bool ShowName
        {
            get => _showName;
            set
            {
                if (value != _showName)
                {
                    _showName = value;
                    FireViewSettingChanged();
                }
            }
        }

        /// <summary>
        /// Holds an index, not a size. It is written and read as an invariant-culture integer in
        /// the iconSize attribute.
        /// </summary>
        internal int SetIconSize
        {
            get => _iconSizeIndex;
            set
            {
                if (value != _iconSizeIndex)
                {
                    _iconSizeIndex = value;
                    FireViewSettingChanged();
                }
            }
        }

        internal bool IsZoomPanAllowed
        {
            get => _zoomIsAllowed;
            set
            {
                if (value != _zoomIsAllowed)
                {
                    _zoomIsAllowed = value;
                    FireViewSettingChanged();
                }
            }
        }

        internal bool AutoMaximizeMap
        {
            get => _autoMaximizeMap;
            set
            {
                if (value != _autoMaximizeMap)
                {
                    _autoMaximizeMap = value;
                    FireViewSettingChanged();
                }
            }
        }

        /// <summary>
        /// No range check is made, so zero or negative values are stored and serialized as given.
        /// </summary>
        internal int TimeoutSeconds
        {
            get => _timeOutSeconds;
            set
            {
                if (value != _timeOutSeconds)
                {
                    _timeOutSeconds = value;
                    FireViewSettingChanged();
                }
            }
        }

        internal bool ShowPreview
        {
            get => _showPreview;
            set
            {
                if (value != _showPreview)
                {
                    _showPreview = value;
                    FireViewSettingChanged();
                }
            }
        }

        private bool _useDefaultDisplaySettingsOnLivePreview = false;

        internal bool UseDefaultDisplaySettingsOnLivePreview
        {
            get => _useDefaultDisplaySettingsOnLivePreview;
            set
            {
                if (value != _useDefaultDisplaySettingsOnLivePreview)
                {
                    _useDefaultDisplaySettingsOnLivePreview = value;
                    FireViewSettingChanged();
                }
            }
        }

        private bool _showTitlebarOnLivePreview = false;

        internal bool ShowTitlebarOnLivePreview
        {
            get => _showTitlebarOnLivePreview;
            set
            {
                if (value != _showTitlebarOnLivePreview)
                {
                    _showTitlebarOnLivePreview = value;
                    FireViewSettingChanged();
                }
            }
        }

        private bool _showLiveIndicatorOnLivePreview = false;

        internal bool ShowLiveIndicatorOnLivePreview
        {
            get => _showLiveIndicatorOnLivePreview;
            set
            {
                if (value != _showLiveIndicatorOnLivePreview)
                {
                    _showLiveIndicatorOnLivePreview = value;
                    FireViewSettingChanged();
                }
            }
        }

        internal bool ShowStatus
        {
            get => _showStatus;
            set
            {
                if (value != _showStatus)
                {
                    _showStatus = value;
                    FireViewSettingChanged();
                }
            }
        }

        internal bool ShowStatusDetails
        {
            get => _showStatusDetails;
            set
            {
                if (value != _showStatusDetails)
                {
                    _showStatusDetails = value;
                    FireViewSettingChanged();
                }
            }
        }

        internal bool AlarmAutoChange
        {
            get => _alarmAutoChange;
            set
            {
                if (value != _alarmAutoChange)
                {
                    _alarmAutoChange = value;
                    FireViewSettingChanged();
                }
            }
        }

        /// <summary>
        /// Builds a fresh EventArgs on each call. The null-conditional call skips the event when
        /// nothing has subscribed.
        /// </summary>
        protected internal void FireViewSettingChanged()
        {
            OnViewSettingChanged?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// These strings form the stored XML format. Changing one stops previously saved views from
        /// loading that value.
        /// </summary>
        private const string _xmlItemInfo = "iteminfo";
        private const string _xmlMapGuid = "mapguid";
        private const string _xmlInitialized = "isInitialized";
        private const string _xmlIconSize = "iconSize";
        private const string _xmlShowName = "isShowName";
        private const string _xmlAllowZoom = "isZoomAllowed";
        private const string _xmlAutoMaximizeMap = "isAutoMaximize";
        private const string _xmlSeconds = "timeoutSeconds";
        private const string _xmlShowPreview = "showPreview";
        private const string _xmlUseDefaultDisplaySettingsOnLivePreview = "useDefaultDisplaySettingsOnLivePreview";
        private const string _xmlShowTitlebarOnLivePreview = "showTitlebarOnLivePreview";
        private const string _xmlShowLiveIndicatorOnLivePreview = "showLiveIndicatorOnLivePreview";
        private const string _xmlShowStatus = "showStatus";
        private const string _xmlShowStatusDetails = "showStatusDetails";
        private const string _xmlAlarmAutoChange = "alarmAutoChange";
        private const string _xmlShowViewZonesOnHover = "showViewZonesAndPresetsOnHover";
        /// <summary>
        /// The key of a base class property, not an attribute of the iteminfo element.
        /// </summary>
        private const string _propertyMapServerId = "mapServerId";


        /// <summary>
        /// Constructor for MapViewItem
        /// </summary>
        public MapViewItem()
            : this(Guid.NewGuid())
        {
        }

        /// <summary>
        /// Constructor for MapViewItem
        /// </summary>
        /// <param name="uniqueIdentifier">uniqueIdentifier for the item</param>
        public MapViewItem(Guid uniqueIdentifier)
            :base(uniqueIdentifier, "Map")
        {
        }

        /// <summary>
        /// Constructor for MapViewItem
        /// </summary>
        /// <param name="viewItemNode">information about the stored MapViewItem</param>
        public MapViewItem(XmlNode viewItemNode)
            : base(viewItemNode)
        {
            // Looks for a child element named iteminfo directly under the view item node.
            XmlNode itemInfoNode = viewItemNode.SelectSingleNode(_xmlItemInfo);
            // Without that element or its attributes, every field keeps its default, for example
            // timeout 30 and ShowName true.
            if (itemInfoNode != null && itemInfoNode.Attributes != null && itemInfoNode.Attributes.Count > 0)
            {
                // This line sits outside the try, so a missing mapguid attribute throws
                // NullReferenceException out of the constructor. The setter's change event has no
                // subscribers yet while the object is being built.
                MapGuid = Constants.ConvertStringToGuid(itemInfoNode.Attributes[_xmlMapGuid].InnerText);

                _mapServerId = Guid.Empty;
                string mapServerId = GetProperty(_propertyMapServerId);
                if (!String.IsNullOrWhiteSpace(mapServerId))
                {
                    // TryParse writes Guid.Empty on failure anyway. For example "abc" ends as
                    // Guid.Empty, and the explicit reset only restates that.
                    if (!Guid.TryParse(mapServerId, out _mapServerId))
                    {
                        _mapServerId = Guid.Empty;
                    }
                }

                // Attributes are read in order. When a required one is missing, reading its
                // InnerText throws, which is caught below. Fields read before it keep their loaded
                // values and later ones keep defaults. For example, a missing showPreview leaves
                // initialized, icon size, name, zoom, maximize and timeout loaded, while status,
                // details and the optional flags stay at their defaults.
                try
                {
                    // bool.Parse accepts "True"/"False" in any letter case, which matches what
                    // bool.ToString writes during serialization.
                    _hasBeenInitialized = bool.Parse(itemInfoNode.Attributes[_xmlInitialized].InnerText);
                    _iconSizeIndex = int.Parse(itemInfoNode.Attributes[_xmlIconSize].InnerText, CultureInfo.InvariantCulture);
                    _showName = bool.Parse(itemInfoNode.Attributes[_xmlShowName].InnerText);
                    _zoomIsAllowed = bool.Parse(itemInfoNode.Attributes[_xmlAllowZoom].InnerText);
                    _autoMaximizeMap = bool.Parse(itemInfoNode.Attributes[_xmlAutoMaximizeMap].InnerText);
                    _timeOutSeconds = int.Parse(itemInfoNode.Attributes[_xmlSeconds].InnerText, CultureInfo.InvariantCulture);
                    _showPreview = bool.Parse(itemInfoNode.Attributes[_xmlShowPreview].InnerText);
                    // Optional attribute: when it is absent the field stays false. When its text
                    // is invalid, TryParse writes false into the field.
                    if (itemInfoNode.Attributes[_xmlUseDefaultDisplaySettingsOnLivePreview] != null && itemInfoNode.Attributes[_xmlUseDefaultDisplaySettingsOnLivePreview].InnerText != null) 
                    { 
                        bool.TryParse(itemInfoNode.Attributes[_xmlUseDefaultDisplaySettingsOnLivePreview].InnerText, out _useDefaultDisplaySettingsOnLivePreview); 
                    }
                    if (itemInfoNode.Attributes[_xmlShowTitlebarOnLivePreview] != null && itemInfoNode.Attributes[_xmlShowTitlebarOnLivePreview].InnerText != null)
                    {
                        bool.TryParse(itemInfoNode.Attributes[_xmlShowTitlebarOnLivePreview].InnerText, out _showTitlebarOnLivePreview);
                    }
                    if (itemInfoNode.Attributes[_xmlShowLiveIndicatorOnLivePreview] != null && itemInfoNode.Attributes[_xmlShowLiveIndicatorOnLivePreview].InnerText != null) 
                    { 
                        bool.TryParse(itemInfoNode.Attributes[_xmlShowLiveIndicatorOnLivePreview].InnerText, out _showLiveIndicatorOnLivePreview);
                    }
                    _showStatus = bool.Parse(itemInfoNode.Attributes[_xmlShowStatus].InnerText);
                    _showStatusDetails = bool.Parse(itemInfoNode.Attributes[_xmlShowStatusDetails].InnerText);
                    // Optional attribute, handled the same way: absent leaves false, and invalid
                    // text sets false.
                    if (itemInfoNode.Attributes[_xmlAlarmAutoChange] != null && itemInfoNode.Attributes[_xmlAlarmAutoChange].InnerText != null) 
                    { 
                        bool.TryParse(itemInfoNode.Attributes[_xmlAlarmAutoChange].InnerText, out _alarmAutoChange);
                    }
                    if (itemInfoNode.Attributes[_xmlShowViewZonesOnHover] != null && itemInfoNode.Attributes[_xmlShowViewZonesOnHover].InnerText != null)
                    {
                        bool.TryParse(itemInfoNode.Attributes[_xmlShowViewZonesOnHover].InnerText, out _showViewZonesAndPresetsOnHover);
                    }
                } catch (Exception e) when (e is ArgumentNullException || e is NullReferenceException)
                {
                    _logger.LogError(e, "MAP: Information about the view was not stored correctly on the server.");
                }
                catch (FormatException e)
                {
                    _logger.LogError(e, "MAP: Information about the state of the view was not stored in the correct format on the server.");
                }
            }
        }

        /// <summary>
        /// SerializeViewItemForDrag is used as WorkspaceForDrag for DragDrop of any item
        /// </summary>
        /// <param name="xmlTextWriter">information about any dragged item</param>
        protected override void SerializeViewItemForDrag(XmlTextWriter xmlTextWriter)
        {
            // true makes the map ids come from the live MapUserControl, when one is attached,
            // instead of the stored fields.
            SerializeViewItemInternal(xmlTextWriter, true);
        }

        /// <summary>
        /// SerializeViewItem is used to store all data in XML when storing a MapViewItem
        /// </summary>
        /// <param name="xmlTextWriter">information about the MapViewItem</param>
        protected override void SerializeViewItem(XmlTextWriter xmlTextWriter)
        {
            SerializeViewItemInternal(xmlTextWriter, false);
        }

        private void SerializeViewItemInternal(XmlTextWriter xmlTextWriter, bool serializeTemp)
        {
            xmlTextWriter.WriteStartElement(_xmlItemInfo);
            // With an attached control on the drag path, the control's current map guid and server
            // id are written without changing _mapGuid or _mapServerId. Otherwise, including drag
            // with no control, the stored fields are used.
            if (serializeTemp && _mapUserControl != null)
            {
                xmlTextWriter.WriteAttributeString(_xmlMapGuid, _mapUserControl.MapGuid);
                // Writing XML also has a side effect: the server id goes into the base property
                // store, which the XML constructor reads back through GetProperty.
                SetProperty(_propertyMapServerId, _mapUserControl.GuidMapServerID.ToString());
            }
            else
            {
                xmlTextWriter.WriteAttributeString(_xmlMapGuid, _mapGuid.ToString());
                SetProperty(_propertyMapServerId, _mapServerId.ToString());
            }
            // bool.ToString yields "True"/"False" and the integers use the invariant culture,
            // mirroring the Parse calls in the XML constructor.
            xmlTextWriter.WriteAttributeString(_xmlInitialized, _hasBeenInitialized.ToString());
            xmlTextWriter.WriteAttributeString(_xmlIconSize, _iconSizeIndex.ToString(CultureInfo.InvariantCulture));
            xmlTextWriter.WriteAttributeString(_xmlShowName, _showName.ToString());
            xmlTextWriter.WriteAttributeString(_xmlAllowZoom, _zoomIsAllowed.ToString());
            xmlTextWriter.WriteAttributeString(_xmlAutoMaximizeMap, _autoMaximizeMap.ToString());
            xmlTextWriter.WriteAttributeString(_xmlSeconds, _timeOutSeconds.ToString(CultureInfo.InvariantCulture));
            xmlTextWriter.WriteAttributeString(_xmlShowPreview, _showPreview.ToString());
            xmlTextWriter.WriteAttributeString(_xmlUseDefaultDisplaySettingsOnLivePreview, _useDefaultDisplaySettingsOnLivePreview.ToString()); 
            xmlTextWriter.WriteAttributeString(_xmlShowTitlebarOnLivePreview, _showTitlebarOnLivePreview.ToString());
            xmlTextWriter.WriteAttributeString(_xmlShowLiveIndicatorOnLivePreview, _showLiveIndicatorOnLivePreview.ToString());
            xmlTextWriter.WriteAttributeString(_xmlShowStatus, _showStatus.ToString());
            xmlTextWriter.WriteAttributeString(_xmlShowStatusDetails, _showStatusDetails.ToString());
            xmlTextWriter.WriteAttributeString(_xmlAlarmAutoChange, _alarmAutoChange.ToString());
            // Every attribute is written on every save, so optional ones read with TryParse are
            // present after the first save.
            xmlTextWriter.WriteAttributeString(_xmlShowViewZonesOnHover, _showViewZonesAndPresetsOnHover.ToString());
            xmlTextWriter.WriteEndElement();
        }

        /// <summary>
        /// ViewSettingChanged is a delegate function that is used when a ViewSetting is changed
        /// that will force a configuration save.
        /// </summary>
        /// <param name="sender">the object that triggered the change</param>
        /// <param name="e">event args</param>
        internal delegate void ViewSettingChanged(object sender, EventArgs e);

        internal delegate void OnHomeMapRenamedHandler(string homeMapName);

        private void FireOnHomeMapRenamedEvent(string homeMapName)
        {
            // Passes the name straight through. The call is skipped when there is no subscriber.
            OnHomeMapRenamedEvent?.Invoke(homeMapName);
        }

        private string _selectedPlugin;
        /// <summary>
        /// Held in memory only; it is not serialized.
        /// </summary>
        internal string SelectedPlugin
        {
            get
            {
                return _selectedPlugin;
            }
            set
            {
                _selectedPlugin = value;
            }
        }

        private MapUserControl _mapUserControl;
        /// <summary>
        /// Consulted by drag serialization. A null value makes the drag path fall back to the
        /// stored map and server ids.
        /// </summary>
        internal MapUserControl MapUserControl
        {
            get => _mapUserControl;
            set => _mapUserControl = value;
        }

        internal bool ShowViewZonesAndPresetsOnHover
        {
            get => _showViewZonesAndPresetsOnHover;
            set
            {
                // No equality check here, so every assignment raises OnViewSettingChanged.
                _showViewZonesAndPresetsOnHover = value;
                FireViewSettingChanged();
            }
        }
    }
}
