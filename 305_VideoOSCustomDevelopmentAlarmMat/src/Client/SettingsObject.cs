/*
 * Holds the client plugin's alarm-matrix settings in memory, loads them once from the options XML,
 * and announces changes through SettingsChanged. Initialize first gets the options node from
 * Configuration.Instance. For each setting, the local GetProperty finds the child whose name
 * attribute matches, and its value is passed with a default to PropertyParsing.ParseValue; alarm
 * definitions and SmartWall item entries are appended to the existing collections. After loading,
 * callers change values one property at a time, with each setter raising SettingsChanged, or all
 * together through UpdateAllSettings, which raises it once. The instance int, bool and string
 * fields are volatile, so readers on other threads see the latest write without taking a lock.
 * SmartWallViewItemSettings turns one comma-separated SmartWall item entry into typed values, and
 * ConfigurationString turns them back.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Drawing;
using System.Collections.Concurrent;
using System.Security.Principal;

using VideoOS.CustomDevelopment.AlarmMatrix.Common;

using VideoOS.Platform;
using VideoOS.Platform.Util;

namespace VideoOS.CustomDevelopment.AlarmMatrix.Common.Client
{
    /// <summary>
    /// Global settings class that contains all settings for the ClientPlugin
    /// and which is used for validation of DefaultAlarmMatrixItem settings
    /// </summary>
    public class SettingsObject
    {
        #region Global Settings
        /// <summary>
        /// Passed as the class name to Logger.LogDebug and Logger.LogException in Initialize.
        /// </summary>
        internal static string _className = "SettingsObject"; // This property is used for logging

        /// <summary>
        /// Global settings
        /// </summary>
        private VideoFeeds _liveVideoFeeds = VideoOS.CustomDevelopment.AlarmMatrix.Common.VideoFeeds.AlarmSourceAndRelatedDevices;
        /// <summary>
        /// Like the live feed field above, this starts as AlarmSourceAndRelatedDevices, but
        /// Initialize passes (int)VideoFeeds.AlarmSource, not this start value, as the default for
        /// both feed settings.
        /// </summary>
        private VideoFeeds _playbackVideoFeeds = VideoOS.CustomDevelopment.AlarmMatrix.Common.VideoFeeds.AlarmSourceAndRelatedDevices;
        /// <summary>
        /// Initialize adds one entry per stored alarm definition to this existing collection
        /// instead of replacing it, whereas the AlarmDefinitions setter and UpdateAllSettings swap
        /// in a whole new collection.
        /// </summary>
        private SynchronizedCollection<AlarmDefinitionSetting> _alarmDefinitions = new SynchronizedCollection<AlarmDefinitionSetting>();

        /// <summary>
        /// Object used for locking in "Initialize()" method
        /// </summary>
        private object _initalizeLock = new object();

        /// <summary>
        /// The following properties are declared as volatile, it's uneccasary to use d
        /// complete atomic operations even though the property must be updated atomically
        /// </summary>
        private volatile bool _subscribeToAllAlarmDefinitions = true;
        /// <summary>
        /// The start values 2 and 10 match the defaults that Initialize passes for these two
        /// settings.
        /// </summary>
        private volatile int _preAlarmBuffer = 2;
        private volatile int _loopInterval = 10;
        /// <summary>
        /// Starts as an empty string, while Initialize passes null as the default for the WAV path.
        /// </summary>
        private volatile string _wavFilePath = "";

        /// <summary>
        /// Property names
        /// </summary>
        public static string PropertyPreAlarmBuffer = "PreAlarmBuffer";
        /// <summary>
        /// Each of these names is compared with a child node's name attribute in GetProperty, and
        /// the value attribute of the first match is what gets parsed.
        /// </summary>
        public static string PropertyLoopInterval = "LoopInterval";
        public static string PropertyLiveVideoFeeds = "LiveVideoFeeds";
        public static string PropertyPlaybackVideoFeeds = "PlaybackVideoFeeds";
        public static string PropertySubscribeToAllAlarmDefinitions = "SubscribeToAllAlarmDefinitions";
        /// <summary>
        /// Tells Initialize how many numbered AlarmDefinition entries to read.
        /// </summary>
        public static string PropertyAlarmDefinitionsCount = "AlarmDefinitionsCount";
        /// <summary>
        /// Used as a prefix: the i-th definition is stored under this name plus its index, so with
        /// AlarmDefinitionsCount 3 Initialize reads AlarmDefinition0, AlarmDefinition1 and
        /// AlarmDefinition2.
        /// </summary>
        public static string PropertyAlarmDefinition = "AlarmDefinition";
        public static string PropertyWavFilePath = "WavFilePath";

        #endregion

        #region SmartWall Settings
        private volatile int _smartWallOrFloatingWindowEnabled;
        /// <summary>
        /// Not volatile, unlike the scalar fields; Initialize passes a predicate for this value
        /// that accepts only an FQID whose Kind is View and whose FolderType is No.
        /// </summary>
        private FQID _floatingWindowViewItemFQID;
        private FQID _smartWallMonitorFQID;

        /// <summary>
        /// Initialize appends one item here for each colon-separated entry that parses.
        /// </summary>
        private List<SmartWallViewItemSettings> _smartWallItemConfiguration = new List<SmartWallViewItemSettings>();
        private volatile int _floatingWindowXPos;
        private volatile int _floatingWindowYPos;
        /// <summary>
        /// The 500 by 500 start size matches the defaults Initialize passes for the floating
        /// window.
        /// </summary>
        private volatile int _floatingWindowWidth = 500;
        private volatile int _floatingWindowHeight = 500;
        private volatile int _floatingWindowScreenIndex;
        private volatile int _borderWidth;
        /// <summary>
        /// Colors are kept as ARGB ints because a field of the Color struct type cannot be
        /// volatile; the color properties convert with ToArgb and Color.FromArgb.
        /// </summary>
        private volatile int _borderPrimaryColor;
        private volatile bool _borderFlash;
        private volatile int _borderAlternatingColor;
        private volatile bool _liveOverlayEnabled;
        private volatile int _liveOverlayFontSize = 8;
        /// <summary>
        /// Set only inside Initialize; it is volatile so the unlocked first check there sees a true
        /// written under the lock by another thread.
        /// </summary>
        private volatile bool _isInitialized;

        public static string PropertySmartWallOrFloatingWindowEnabled = "SmartWallOrFloatingWindowEnabled";
        public static string PropertyFloatingWindowViewItem = "FloatingWindowViewItem";
        public static string PropertyFloatingWindowXPos = "FloatingWindowXPos";
        public static string PropertyFloatingWindowYPos = "FloatingWindowYPos";
        public static string PropertyFloatingWindowWidth = "FloatingWindowWidth";
        public static string PropertyFloatingWindowHeight = "FloatingWindowHeight";
        public static string PropertyFloatingWindowScreenIndex = "FloatingWindowScreenIndex";
        public static string PropertySmartWallMonitorFQID = "SmartWallMonitorFQID";
        public static string PropertySmartWallItemConfiguration = "SmartWallItemConfiguration";
        public static string PropertyBorderWidth = "BorderWidth";
        public static string PropertyBorderPrimaryColor = "BorderPrimaryColor";
        /// <summary>
        /// The stored key is FlashEnabled, not BorderFlash, matching the public FlashEnabled
        /// property.
        /// </summary>
        public static string PropertyBorderFlash = "FlashEnabled";
        public static string PropertyBorderAlternatingColor = "BorderAlternatingColor";
        public static string PropertyLiveOverlayEnabled = "LiveOverlayEnabled";
        public static string PropertyLiveOverlayFontSize = "LiveOverlayFontSize";
        #endregion SmartWall Settings

        public delegate void SettingsChangedHandler(object sender, EventArgs e);
        /// <summary>
        /// Raised by every property setter, by UpdateAllSettings and by a loading Initialize call,
        /// always with this object as sender and a new EventArgs; handlers run synchronously on the
        /// thread that made the change.
        /// </summary>
        public event SettingsChangedHandler SettingsChanged;

        #region Global Settings property getters and setters
        /// <summary>
        /// Use these properties to update global settings
        /// </summary>
        public int PreAlarmBuffer
        {
            get
            {
                return _preAlarmBuffer;
            }

            set
            {
                _preAlarmBuffer = value;
                // The setter stores first and raises afterwards, so a handler reading the property
                // sees the new value; assigning the value it already holds still raises the event.
                SettingsChanged?.Invoke(this, new EventArgs());
            }
        }
        public int LoopInterval
        {
            get
            {
                return _loopInterval;
            }

            set
            {
                _loopInterval = value;
                SettingsChanged?.Invoke(this, new EventArgs());
            }
        }

        public VideoFeeds LiveVideoFeeds 
        {
            get
            {
                return _liveVideoFeeds;
            }
            set
            {
                _liveVideoFeeds = value;
                SettingsChanged?.Invoke(this, new EventArgs());
            }
        }

        public VideoFeeds PlaybackVideoFeeds
        {
            get
            {
                return _playbackVideoFeeds;
            }
            set
            {
                _playbackVideoFeeds = value;
                SettingsChanged?.Invoke(this, new EventArgs());
            }
        }

        public bool SubscribeToAllAlarmDefinitions
        {
            get
            {
                return _subscribeToAllAlarmDefinitions;
            }
            set
            {
                _subscribeToAllAlarmDefinitions = value;
                SettingsChanged?.Invoke(this, new EventArgs());
            }
        }

        /// <summary>
        /// Replacing the collection raises SettingsChanged, but adding to or removing from the
        /// returned collection does not.
        /// </summary>
        public SynchronizedCollection<AlarmDefinitionSetting> AlarmDefinitions
        {
            get
            {
                return _alarmDefinitions;
            }

            set
            {
                _alarmDefinitions = value;
                SettingsChanged?.Invoke(this, new EventArgs());
            }
        }

        public string WavFilePath
        {
            get
            {
                return _wavFilePath;
            }

            set
            {
                _wavFilePath = value;
                SettingsChanged?.Invoke(this, new EventArgs());
            }
        }
        #endregion Global Settings property getters and setters

        #region SmartWall Settings property getters and setters
        public int SmartWallOrFloatingWindowEnabled
        {
            get
            {
                return _smartWallOrFloatingWindowEnabled;
            }
            set
            {
                _smartWallOrFloatingWindowEnabled = value;
                SettingsChanged?.Invoke(this, new EventArgs());
            }
        }

        public FQID FloatingWindowViewItemFQID
        {
            get
            {
                return _floatingWindowViewItemFQID;
            }
            set
            {
                _floatingWindowViewItemFQID = value;
                SettingsChanged?.Invoke(this, new EventArgs());
            }
        }

        public FQID SmartWallMonitorFQID
        {
            get
            {
                return _smartWallMonitorFQID;
            }
            set
            {
                _smartWallMonitorFQID = value;
                SettingsChanged?.Invoke(this, new EventArgs());
            }
        }

        /// <summary>
        /// As with AlarmDefinitions, only assigning a new list raises SettingsChanged; changes made
        /// to the returned list are not announced.
        /// </summary>
        public List<SmartWallViewItemSettings> SmartWallItemConfiguration
        {
            get
            {
                return _smartWallItemConfiguration;
            }
            set
            {
                _smartWallItemConfiguration = value;
                SettingsChanged?.Invoke(this, new EventArgs());
            }
        }

        public int FloatingWindowXPos
        {
            get
            {
                return _floatingWindowXPos;
            }
            set
            {
                _floatingWindowXPos = value;
                SettingsChanged?.Invoke(this, new EventArgs());
            }
        }

        public int FloatingWindowYPos
        {
            get
            {
                return _floatingWindowYPos;
            }
            set
            {
                _floatingWindowYPos = value;
                SettingsChanged?.Invoke(this, new EventArgs());
            }
        }

        public int FloatingWindowWidth
        {
            get
            {
                return _floatingWindowWidth;
            }
            set
            {
                _floatingWindowWidth = value;
                SettingsChanged?.Invoke(this, new EventArgs());
            }
        }
        public int FloatingWindowHeight
        {
            get
            {
                return _floatingWindowHeight;
            }
            set
            {
                _floatingWindowHeight = value;
                SettingsChanged?.Invoke(this, new EventArgs());
            }
        }

        public int FloatingWindowScreenIndex
        {
            get
            {
                return _floatingWindowScreenIndex;
            }
            set
            {
                _floatingWindowScreenIndex = value;
                SettingsChanged?.Invoke(this, new EventArgs());
            }
        }

        public int BorderWidth
        {
            get
            {
                return _borderWidth;
            }
            set
            {
                _borderWidth = value;
                SettingsChanged?.Invoke(this, new EventArgs());
            }
        }
        public Color BorderPrimaryColor
        {
            get
            {
                // While the field is still 0, before Initialize or UpdateAllSettings has set it,
                // this returns fully transparent black.
                return Color.FromArgb(_borderPrimaryColor);
            }
            set
            {
                // ToArgb packs alpha, red, green and blue into one int, so a named color such as
                // Color.Red comes back from the getter with the same ARGB value but not as a named
                // color, and Color.Equals then reports them unequal.
                _borderPrimaryColor = value.ToArgb();
                SettingsChanged?.Invoke(this, new EventArgs());
            }
        }
        public bool FlashEnabled
        {
            get
            {
                return _borderFlash;
            }
            set
            {
                _borderFlash = value;
                SettingsChanged?.Invoke(this, new EventArgs());
            }
        }
        public Color BorderAlternatingColor
        {
            get
            {
                return Color.FromArgb(_borderAlternatingColor);
            }
            set
            {
                _borderAlternatingColor = value.ToArgb();
                SettingsChanged?.Invoke(this, new EventArgs());
            }
        }
        public bool LiveOverlayEnabled
        {
            get
            {
                return _liveOverlayEnabled;
            }
            set
            {
                _liveOverlayEnabled = value;
                SettingsChanged?.Invoke(this, new EventArgs());
            }
        }

        public int LiveOverlayFontSize
        {
            get
            {
                return _liveOverlayFontSize;
            }
            set
            {
                _liveOverlayFontSize = value;
                SettingsChanged?.Invoke(this, new EventArgs());
            }
        }

        #endregion SmartWall Settings property getters and setters



        /// <summary>
        /// Use this method to update all settings
        /// </summary>
        public void UpdateAllSettings(int PreAlarmBuffer, int LoopInterval, VideoFeeds LiveVideoFeeds, VideoFeeds PlaybackVideoFeeds, bool SubscribeToAllAlarmDefinitions, SynchronizedCollection<AlarmDefinitionSetting> AlarmDefinitions, string WavFilePath, int SmartWallOrFloatingWindowEnabled, FQID FloatingWindowViewItemFQID, int FloatingWindowXPos, int FloatingWindowYPos, int FloatingWindowWidth, int FloatingWindowHeight, int FloatingWindowScreenIndex, FQID SmartWallMonitorFQID, List<SmartWallViewItemSettings> SmartWallItemConfiguration, int BorderWidth, Color BorderPrimaryColor, bool BorderFlash, Color BorderAlternatingColor, bool LiveOverlayEnabled, int LiveOverlayFontSize)
        {
            // Fields are written directly rather than through the properties, so SettingsChanged
            // fires once at the end instead of once per value; the collections passed in are
            // stored by reference as given.
            _preAlarmBuffer = PreAlarmBuffer;
            _loopInterval = LoopInterval;
            _liveVideoFeeds = LiveVideoFeeds;
            _playbackVideoFeeds = PlaybackVideoFeeds;
            _subscribeToAllAlarmDefinitions = SubscribeToAllAlarmDefinitions;
            _alarmDefinitions = AlarmDefinitions;
            _wavFilePath = WavFilePath;

            _smartWallOrFloatingWindowEnabled = SmartWallOrFloatingWindowEnabled;
            _floatingWindowViewItemFQID = FloatingWindowViewItemFQID;
            _floatingWindowXPos = FloatingWindowXPos;
            _floatingWindowYPos = FloatingWindowYPos;
            _floatingWindowHeight = FloatingWindowHeight;
            _floatingWindowWidth = FloatingWindowWidth;
            _floatingWindowScreenIndex = FloatingWindowScreenIndex;
            _smartWallMonitorFQID = SmartWallMonitorFQID;

            _smartWallItemConfiguration = SmartWallItemConfiguration;

            _borderWidth = BorderWidth;
            // Colors are converted to ARGB ints here in the same way as in the color setters.
            _borderPrimaryColor = BorderPrimaryColor.ToArgb();
            _borderFlash = BorderFlash;
            _borderAlternatingColor = BorderAlternatingColor.ToArgb();
            _liveOverlayEnabled = LiveOverlayEnabled;
            _liveOverlayFontSize = LiveOverlayFontSize;

            // Subscribers are notified only after every field above has been assigned.
            SettingsChanged?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Initialize settings from configuration retrieved from AlarmMatrixOptions configuration in the Management Client
        /// This method should only be called one time
        /// </summary>
        public void Initialize()
        {
            // This unlocked check lets every call after a successful load skip the lock; the
            // second check inside the lock stops a thread that waited on the lock from loading
            // again.
            if (!_isInitialized)
            {
                lock (_initalizeLock)
                {
                    // Double checked lock
                    try
                    {
                        if (!_isInitialized)
                        {
                            // The options node for the alarm matrix dialog; GetProperty reads its
                            // children's name and value attributes.
                            XmlNode xmlNodeOptions = Configuration.Instance.GetOptionsConfiguration(Constants.AlarmMatrixOptiondDialog, true);
                            // Each value is looked up by name and passed to
                            // PropertyParsing.ParseValue together with the default given as the
                            // second argument.
                            _preAlarmBuffer = PropertyParsing.ParseValue(GetProperty(xmlNodeOptions, PropertyPreAlarmBuffer), 2);
                            _loopInterval = PropertyParsing.ParseValue(GetProperty(xmlNodeOptions, PropertyLoopInterval), 10);
                            // VideoFeeds is read as an int and then cast, so the stored number is
                            // the enum ordinal: 0 AlarmSource, 1 RelatedDevices, 2
                            // AlarmSourceAndRelatedDevices.
                            _liveVideoFeeds = (VideoFeeds)PropertyParsing.ParseValue(GetProperty(xmlNodeOptions, PropertyLiveVideoFeeds), (int)VideoFeeds.AlarmSource);
                            _playbackVideoFeeds = (VideoFeeds)PropertyParsing.ParseValue(GetProperty(xmlNodeOptions, PropertyPlaybackVideoFeeds), (int)VideoFeeds.AlarmSource);
                            _subscribeToAllAlarmDefinitions = PropertyParsing.ParseValue(GetProperty(xmlNodeOptions, PropertySubscribeToAllAlarmDefinitions), true);

                            int alarmDefinitionsCount = PropertyParsing.ParseValue(GetProperty(xmlNodeOptions, SettingsObject.PropertyAlarmDefinitionsCount), 0);

                            // With a count of 0 no definitions are read; with 3, keys
                            // AlarmDefinition0 to AlarmDefinition2 are read in order.
                            for (int i = 0; i < alarmDefinitionsCount; i++)
                            {
                                // The lambda given to ParseValue builds an AlarmDefinitionSetting
                                // from the stored string and appends it, so the collection keeps
                                // the stored index order.
                                PropertyParsing.ParseValue(GetProperty(xmlNodeOptions, SettingsObject.PropertyAlarmDefinition + i), (string x) => { _alarmDefinitions.Add(new AlarmDefinitionSetting(x)); });
                            }
                            _wavFilePath = PropertyParsing.ParseValue(GetProperty(xmlNodeOptions, PropertyWavFilePath), (string)null);

                            // SmartWall configuration
                            _smartWallOrFloatingWindowEnabled = PropertyParsing.ParseValue(GetProperty(xmlNodeOptions, PropertySmartWallOrFloatingWindowEnabled), 0);
                            _floatingWindowViewItemFQID = PropertyParsing.ParseValue(GetProperty(xmlNodeOptions, PropertyFloatingWindowViewItem), (FQID)null, (x) => { return x.Kind == Kind.View && x.FolderType == FolderType.No; });
                            _floatingWindowXPos = PropertyParsing.ParseValue(GetProperty(xmlNodeOptions, PropertyFloatingWindowXPos), 0);
                            _floatingWindowYPos = PropertyParsing.ParseValue(GetProperty(xmlNodeOptions, PropertyFloatingWindowYPos), 0);
                            _floatingWindowWidth = PropertyParsing.ParseValue(GetProperty(xmlNodeOptions, PropertyFloatingWindowWidth), 500);
                            _floatingWindowHeight = PropertyParsing.ParseValue(GetProperty(xmlNodeOptions, PropertyFloatingWindowHeight), 500);
                            _floatingWindowScreenIndex = PropertyParsing.ParseValue(GetProperty(xmlNodeOptions, PropertyFloatingWindowScreenIndex), 0);
                            // The predicate here accepts only an FQID whose Kind is
                            // SmartWallMonitor and whose FolderType is No.
                            _smartWallMonitorFQID = PropertyParsing.ParseValue(GetProperty(xmlNodeOptions, PropertySmartWallMonitorFQID), (FQID)null, (x) => { return x.Kind == Kind.SmartWallMonitor && x.FolderType == FolderType.No; });
                            SmartWallViewItemSettings temp = null;
                            // Entries are joined with colons and each entry is comma-separated
                            // inside, so "0,50,1,True,2,True,80:1,50,0,False,0" yields two
                            // entries.
                            string[] settings = PropertyParsing.ParseValue(GetProperty(xmlNodeOptions, PropertySmartWallItemConfiguration), "").Split(':');
                            foreach (string setting in settings)
                            {
                                // Entries that fail TryParse are skipped without logging,
                                // including the single empty string that splitting an empty value
                                // produces.
                                if (SmartWallViewItemSettings.TryParse(setting, out temp))
                                {
                                    _smartWallItemConfiguration.Add(temp);
                                }
                            }

                            _borderWidth = PropertyParsing.ParseValue(GetProperty(xmlNodeOptions, PropertyBorderWidth), 0);
                            // The colors default to the ARGB values of Red and Yellow, unlike the
                            // fields' start value 0.
                            _borderPrimaryColor = PropertyParsing.ParseValue(GetProperty(xmlNodeOptions, PropertyBorderPrimaryColor), Color.Red.ToArgb());
                            _borderFlash = PropertyParsing.ParseValue(GetProperty(xmlNodeOptions, PropertyBorderFlash), false);
                            _borderAlternatingColor = PropertyParsing.ParseValue(GetProperty(xmlNodeOptions, PropertyBorderAlternatingColor), Color.Yellow.ToArgb());
                            _liveOverlayEnabled = PropertyParsing.ParseValue(GetProperty(xmlNodeOptions, PropertyLiveOverlayEnabled), false);
                            _liveOverlayFontSize = PropertyParsing.ParseValue(GetProperty(xmlNodeOptions, PropertyLiveOverlayFontSize), 8);

                            // Raised only by the call that actually loaded the values, and still
                            // inside the lock, so handlers run while other callers of Initialize
                            // wait.
                            SettingsChanged?.Invoke(this, new EventArgs());
                        }
                        // Also set when another thread had already loaded the values; reaching
                        // this line means nothing above threw.
                        _isInitialized = true;
                        Logger.LogDebug(LogEntryLevel.NONE, _className, "Initialize", "Trying to successfully log test message");
                    }
                    catch (Exception xcpt)
                    {
                        // Any exception during loading, including one from a SettingsChanged
                        // handler, is logged and leaves _isInitialized false, so a later call
                        // loads again; values assigned before the exception keep their new
                        // contents.
                        Logger.LogException(_className, "Initialize", xcpt);
                        _isInitialized = false;
                    }
                }
            }

            // Local function to get property from XmlNode
            string GetProperty(XmlNode xmlNode, string propertyName)
            {
                // Returns null when the node is missing or has no children, and also when no child
                // has a matching name; when several children match, the first one wins.
                if ((xmlNode != null) && (xmlNode.ChildNodes != null) && (xmlNode.ChildNodes.Count > 0))
                {
                    foreach (var node in xmlNode.ChildNodes)
                    {
                        // Each child is expected to carry both a name and a value attribute, and
                        // the name comparison is case-sensitive.
                        if (((XmlNode)node).Attributes["name"].Value == propertyName)
                        {
                            return ((XmlNode)node).Attributes["value"].Value;
                        }
                    }
                }
                return null;
            }
        }
    }

    /// <summary>
    /// Settings for one SmartWall view item that cannot change after construction, built either
    /// from separate values or from a comma-separated entry that ConfigurationString reproduces.
    /// </summary>
    public class SmartWallViewItemSettings
    {
        public int Index { get; private set; }
        public int SplitterPosition { get; private set; }
        public AlarmMatrixItemOrientation Orientation { get; private set; }
        public bool ToggleAlarms { get; private set; }
        public int CloseActionIndex { get; private set; }
        public bool ShowAlarmList { get; private set; }
        public int AlarmListHeight { get; private set; }
        /// <summary>
        /// Reports "0" whenever the alarm list is hidden, whatever AlarmListHeight holds, such as
        /// the 55 set for entries parsed without the last two fields.
        /// </summary>
        public string AlarListHeightString
        {
            get
            {
                if (ShowAlarmList)
                {
                    return AlarmListHeight.ToString();
                }
                else
                {
                    return "0";
                }
            }
        }
        public string ConfigurationString
        {
            get
            {
                // The field order is Index, SplitterPosition, Orientation as an int, ToggleAlarms,
                // CloseActionIndex, ShowAlarmList, AlarmListHeight, which is the order the parsing
                // constructor reads; the bools are written as True or False, which bool.Parse
                // accepts back.
                return String.Format("{0},{1},{2},{3},{4},{5},{6}", Index.ToString(), SplitterPosition.ToString(), ((int)Orientation).ToString(), ToggleAlarms.ToString(), CloseActionIndex.ToString(), ShowAlarmList.ToString(), AlarmListHeight.ToString());
            }
        }

        public SmartWallViewItemSettings(int Index, int SplitterPosition, AlarmMatrixItemOrientation Orientation, bool ToggleAlarms, int CloseActionIndex, bool ShowAlarmList, int AlarmListHeight )
        {
            this.Index = Index;
            this.SplitterPosition = SplitterPosition;
            this.Orientation = Orientation;
            this.ToggleAlarms = ToggleAlarms;
            this.CloseActionIndex = CloseActionIndex;
            this.ShowAlarmList = ShowAlarmList;
            this.AlarmListHeight = AlarmListHeight;
        }

        /// <summary>
        /// Returns false with a null result for a null or empty string, or for any entry the
        /// parsing constructor throws on, such as one with fewer than five fields or a non-numeric
        /// index.
        /// </summary>
        public static bool TryParse(string ConfigurationString, out SmartWallViewItemSettings SettingsObject)
        {
            if (string.IsNullOrEmpty(ConfigurationString))
                SettingsObject = null;
            else
            {
                try
                {
                    SettingsObject = new SmartWallViewItemSettings(ConfigurationString);
                    return true;
                }
                catch
                {
                    SettingsObject = null;
                }
            }
            return false;
        }

        private SmartWallViewItemSettings(string ConfigurationString)
        {
            // The first five fields are required; the alarm list fields are read only when the
            // entry has at least seven fields.
            string[] splittedConfigString = ConfigurationString.Split(',');
            Index = int.Parse(splittedConfigString[0]);
            SplitterPosition = int.Parse(splittedConfigString[1]);
            // The cast accepts any int, including one that matches no named Orientation member.
            Orientation = (AlarmMatrixItemOrientation)int.Parse(splittedConfigString[2]);
            ToggleAlarms = bool.Parse(splittedConfigString[3]);
            CloseActionIndex = int.Parse(splittedConfigString[4]);
            // A six-field entry goes to the else branch, so its sixth field is ignored;
            // "2,300,1,True,0" gives Index 2, SplitterPosition 300, Orientation LiveOnTop,
            // ToggleAlarms true, CloseActionIndex 0, no alarm list and height 55.
            if (splittedConfigString.Length > 6)
            {
                ShowAlarmList = bool.Parse(splittedConfigString[5]);
                AlarmListHeight = int.Parse(splittedConfigString[6]);
            }
            else
            {
                ShowAlarmList = false;
                AlarmListHeight = 55;
            }
        }
    }
}
