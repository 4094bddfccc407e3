/*
 * Holds the alarm matrix plugin's option values in memory and tells listeners when any of them
 * changes. Initialize reads each value once from the stored properties of the parent options
 * plugin, using PropertyParsing.ParseValue with a fallback default. A double-checked lock makes
 * the first successful call the only one that loads. Each property setter stores one value and
 * raises SettingsChanged. UpdateAllSettings replaces every value at once and raises the event a
 * single time. Most values sit in volatile fields, so a thread that reads a property sees the
 * latest value written by another thread.
 */
using System;
using System.Collections.Generic;
using VideoOS.CustomDevelopment.AlarmMatrix.Common;
using VideoOS.Platform;
using System.Drawing;

namespace VideoOS.CustomDevelopment.AlarmMatrix.DRARIVELPlugin.Client
{
    public class OptionSettingsObject
    {
        /// <summary>
        /// Used as the class name in every Logger call made here.
        /// </summary>
        internal static string _className = "OptionSettingsObject";

        /// <summary>
        /// Supplies the stored property strings through ParentGetProperty. The constructor only
        /// keeps this reference, so nothing is loaded until Initialize runs.
        /// </summary>
        private AlarmMatrixOptionsDialogPlugin _parent;

        public delegate void SettingsChangedHandler(object sender, EventArgs e);
        /// <summary>
        /// Starts as an empty delegate, so the event can be raised without a null check, both when
        /// nothing has subscribed and after every subscriber has been removed.
        /// </summary>
        private SettingsChangedHandler _SettingsChanged = delegate { };
        public event SettingsChangedHandler SettingsChanged
        {
            add
            {
                _SettingsChanged += value;
            }
            remove
            {
                _SettingsChanged -= value;
            }
        }

        public OptionSettingsObject(AlarmMatrixOptionsDialogPlugin parent)
        {
            _parent = parent;
        }

        /// <summary>
        /// The outer flag test skips the lock once loading has succeeded. The inner test inside the
        /// lock stops a second thread from loading again after it waited while the first thread
        /// finished. This pattern relies on _isInitialized being volatile.
        /// </summary>
        public void Initialize()
        {
            if (!_isInitialized)
            {
                lock (_initalizeLock)
                {
                    try
                    {
                        if (!_isInitialized)
                        {
                            // A property that is absent or cannot be parsed takes the second
                            // argument as its value, here 2. The reads that follow work the same
                            // way with their own defaults.
                            _preAlarmBuffer = PropertyParsing.ParseValue(_parent.ParentGetProperty(AlarmMatrixOptionsDialogPlugin.PropertyPreAlarmBuffer), 2);
                            _loopInterval = PropertyParsing.ParseValue(_parent.ParentGetProperty(AlarmMatrixOptionsDialogPlugin.PropertyLoopInterval), 10);
                            // Feed choices are stored as the enum's int value and cast back. A
                            // missing value gives AlarmSource, whereas the field initializer gives
                            // AlarmSourceAndRelatedDevices to an object that was never
                            // initialized.
                            _liveVideoFeeds = (VideoFeeds)PropertyParsing.ParseValue(_parent.ParentGetProperty(AlarmMatrixOptionsDialogPlugin.PropertyLiveVideoFeeds), (int)VideoFeeds.AlarmSource);
                            _playbackVideoFeeds = (VideoFeeds)PropertyParsing.ParseValue(_parent.ParentGetProperty(AlarmMatrixOptionsDialogPlugin.PropertyPlaybackVideoFeeds), (int)VideoFeeds.AlarmSource);

                            _subscribeToAllAlarmDefinitions = PropertyParsing.ParseValue(_parent.ParentGetProperty(AlarmMatrixOptionsDialogPlugin.PropertySubscribeToAllAlarmDefinitions), true);

                            // Alarm definitions are stored as a count plus one property per entry.
                            // The key of each entry is PropertyAlarmDefinition with the index
                            // appended. For example, a count of 3 reads the keys ending in 0, 1
                            // and 2.
                            int _loadAlarmDefinitionsCount = PropertyParsing.ParseValue(_parent.ParentGetProperty(AlarmMatrixOptionsDialogPlugin.PropertyAlarmDefinitionsCount), 0);
                            for (int i = 0; i < _loadAlarmDefinitionsCount; i++)
                            {
                                string _loadAlarmDefinitionsString = _parent.ParentGetProperty(AlarmMatrixOptionsDialogPlugin.PropertyAlarmDefinition + i);
                                // The callback appends each parsed string to the existing
                                // collection rather than replacing it.
                                Common.PropertyParsing.ParseValue(_loadAlarmDefinitionsString,
                                    (string y) =>
                                    {
                                        _alarmDefinitions.Add(y);
                                    });
                            }

                            _wavFilePath = PropertyParsing.ParseValue(_parent.ParentGetProperty(AlarmMatrixOptionsDialogPlugin.PropertyWavFilePath), (string)null);

                            _floatingWindowEnabled = PropertyParsing.ParseValue(_parent.ParentGetProperty(AlarmMatrixOptionsDialogPlugin.PropertyFloatingWindowEnabled), false);
                            // The lambda restricts the accepted FQID to a View whose FolderType is
                            // No, so a stored folder or another kind of item is not taken as the
                            // floating window's view.
                            _floatingWindowViewItemFQID = PropertyParsing.ParseValue(_parent.ParentGetProperty(AlarmMatrixOptionsDialogPlugin.PropertyFloatingWindowViewItem), (FQID)null, x => x.Kind == Kind.View && x.FolderType == FolderType.No);
                            _floatingWindowXPos = PropertyParsing.ParseValue(_parent.ParentGetProperty(AlarmMatrixOptionsDialogPlugin.PropertyFloatingWindowXPos), 0);
                            _floatingWindowYPos = PropertyParsing.ParseValue(_parent.ParentGetProperty(AlarmMatrixOptionsDialogPlugin.PropertyFloatingWindowYPos), 0);
                            _floatingWindowWidth = PropertyParsing.ParseValue(_parent.ParentGetProperty(AlarmMatrixOptionsDialogPlugin.PropertyFloatingWindowWidth), 500);
                            _floatingWindowHeight = PropertyParsing.ParseValue(_parent.ParentGetProperty(AlarmMatrixOptionsDialogPlugin.PropertyFloatingWindowHeight), 500);
                            _floatingWindowScreenIndex = PropertyParsing.ParseValue(_parent.ParentGetProperty(AlarmMatrixOptionsDialogPlugin.PropertyFloatingWindowScreenIndex), 0);

                            _borderWidth = PropertyParsing.ParseValue(_parent.ParentGetProperty(AlarmMatrixOptionsDialogPlugin.PropertyBorderWidth), 0);
                            // Colors are stored and held as ARGB integers. Color is a struct, so a
                            // Color field could not be marked volatile.
                            _borderPrimaryColor = PropertyParsing.ParseValue(_parent.ParentGetProperty(AlarmMatrixOptionsDialogPlugin.PropertyBorderPrimaryColor), Color.Red.ToArgb());
                            _borderFlash = PropertyParsing.ParseValue(_parent.ParentGetProperty(AlarmMatrixOptionsDialogPlugin.PropertyBorderFlash), false);
                            _borderAlternatingColor = PropertyParsing.ParseValue(_parent.ParentGetProperty(AlarmMatrixOptionsDialogPlugin.PropertyBorderAlternatingColor), Color.Yellow.ToArgb());

                            _liveOverlayEnabled = PropertyParsing.ParseValue(_parent.ParentGetProperty(AlarmMatrixOptionsDialogPlugin.PropertyLiveOverlayEnabled), false);
                            _liveOverlayFontSize = PropertyParsing.ParseValue(_parent.ParentGetProperty(AlarmMatrixOptionsDialogPlugin.PropertyLiveOverlayFontSize), 8);

                            // Listeners are notified once for the whole load. They run while the
                            // initialize lock is still held.
                            _SettingsChanged(this, new EventArgs());
                        }
                        // This flag is what stops later calls from loading again. It is set only
                        // if every read above completed without throwing.
                        _isInitialized = true;

                        Logger.LogDebug(2, _className, "Initialize", "Trying to successfully log test message");
                        
                    }
                    catch (Exception e)
                    {
                        // After a failure the flag is cleared so that a later call tries to load
                        // again. Any fields assigned before the exception keep their new values.
                        Logger.LogException(_className, "Initialize", e);
                        _isInitialized = false;
                    }
                }
            }
        }



        private VideoFeeds _liveVideoFeeds = VideoFeeds.AlarmSourceAndRelatedDevices;
        /// <summary>
        /// Like the other properties below, the setter notifies listeners on every assignment, even
        /// when the new value equals the old one.
        /// </summary>
        public int PreAlarmBuffer
        {
            get { return _preAlarmBuffer; }
            set { _preAlarmBuffer = value; _SettingsChanged(this, new EventArgs()); }
        }

        private volatile int _preAlarmBuffer = 2;
        public int LoopInterval
        {
            get { return _loopInterval; }
            set { _loopInterval = value; _SettingsChanged(this, new EventArgs()); }
        }

        private volatile int _loopInterval = 10;
        public VideoFeeds LiveVideoFeeds
        {
            get { return _liveVideoFeeds; }
            set { _liveVideoFeeds = value; _SettingsChanged(this, new EventArgs()); }
        }

        private VideoFeeds _playbackVideoFeeds = VideoFeeds.AlarmSourceAndRelatedDevices;
        public VideoFeeds PlaybackVideoFeeds
        {
            get { return _playbackVideoFeeds; }
            set { _playbackVideoFeeds = value; _SettingsChanged(this, new EventArgs()); }
        }

        public bool SubscribeToAllAlarmDefinitions
        {
            get { return _subscribeToAllAlarmDefinitions; }
            set { _subscribeToAllAlarmDefinitions = value; _SettingsChanged(this, new EventArgs()); }
        }
        private volatile bool _subscribeToAllAlarmDefinitions = true;


        private SynchronizedCollection<string> _alarmDefinitions = new SynchronizedCollection<string>();
        /// <summary>
        /// The getter hands out the live collection itself. Adding items through it changes these
        /// settings without raising SettingsChanged; only replacing the whole collection raises the
        /// event.
        /// </summary>
        public SynchronizedCollection<string> AlarmDefinitions
        {
            get { return _alarmDefinitions; }
            set { _alarmDefinitions = value; _SettingsChanged(this, new EventArgs()); }
        }

        public string WavFilePath
        {
            get { return _wavFilePath; }
            set { _wavFilePath = value; _SettingsChanged(this, new EventArgs()); }
        }
        private volatile string _wavFilePath = "";

        public bool FloatingWindowEnabled
        {
            get { return _floatingWindowEnabled; }
            set { _floatingWindowEnabled = value; _SettingsChanged(this, new EventArgs()); }
        }
        private volatile bool _floatingWindowEnabled = false;
        
        public FQID FloatingWindowViewItemFQID
        {
            get { return _floatingWindowViewItemFQID; }
            set { _floatingWindowViewItemFQID = value; _SettingsChanged(this, new EventArgs()); }
        }
        private FQID _floatingWindowViewItemFQID;

        public int FloatingWindowXPos
        {
            get { return _floatingWindowXPos; }
            set { _floatingWindowXPos = value; _SettingsChanged(this, new EventArgs()); }
        }
        private volatile int _floatingWindowXPos = 0;

        public int FloatingWindowYPos
        {
            get { return _floatingWindowYPos; }
            set { _floatingWindowYPos = value; _SettingsChanged(this, new EventArgs()); }
        }
        private volatile int _floatingWindowYPos = 0;

        public int FloatingWindowWidth
        {
            get { return _floatingWindowWidth; }
            set { _floatingWindowWidth = value; _SettingsChanged(this, new EventArgs()); }
        }
        private volatile int _floatingWindowWidth = 500;

        public int FloatingWindowHeight
        {
            get { return _floatingWindowHeight; }
            set { _floatingWindowHeight = value; _SettingsChanged(this, new EventArgs()); }
        }
        private volatile int _floatingWindowHeight = 500;

        public int FloatingWindowScreenIndex
        {
            get { return _floatingWindowScreenIndex; }
            set { _floatingWindowScreenIndex = value; _SettingsChanged(this, new EventArgs()); }
        }
        private volatile int _floatingWindowScreenIndex = 0;

        public int BorderWidth
        {
            get { return _borderWidth; }
            set { _borderWidth = value; _SettingsChanged(this, new EventArgs()); }
        }
        private volatile int _borderWidth = 0;

        /// <summary>
        /// The getter builds a new Color from the stored ARGB value on each read, so the result is
        /// never a named color. For example, the default does not compare equal to Color.Red with
        /// ==, although both have the same ToArgb() value.
        /// </summary>
        public Color BorderPrimaryColor
        {
            get { return Color.FromArgb(_borderPrimaryColor); }
            set { _borderPrimaryColor = value.ToArgb(); _SettingsChanged(this, new EventArgs()); }
        }
        private volatile int _borderPrimaryColor = Color.Red.ToArgb();

        public bool BorderFlash
        {
            get { return _borderFlash; }
            set { _borderFlash = value; _SettingsChanged(this, new EventArgs()); }
        }
        private volatile bool _borderFlash = false;

        public Color BorderAlternatingColor
        {
            get { return Color.FromArgb(_borderAlternatingColor); }
            set { _borderAlternatingColor = value.ToArgb(); _SettingsChanged(this, new EventArgs()); }
        }
        private volatile int _borderAlternatingColor = Color.Yellow.ToArgb();


        public bool LiveOverlayEnabled
        {
            get { return _liveOverlayEnabled; }
            set { _liveOverlayEnabled = value; _SettingsChanged(this, new EventArgs()); }
        }
        private volatile bool _liveOverlayEnabled = false;

        public int LiveOverlayFontSize
        {
            get { return _liveOverlayFontSize; }
            set { _liveOverlayFontSize = value; _SettingsChanged(this, new EventArgs()); }
        }
        private volatile int _liveOverlayFontSize = 8;





        /// <summary>
        /// The fields are assigned directly rather than through the property setters, so listeners
        /// get one SettingsChanged after all values are updated instead of one event per value. The
        /// parameters share the property names, which is why each assignment targets the underscore
        /// field.
        /// </summary>
        public void UpdateAllSettings(int PreAlarmBuffer, int LoopInterval,
            VideoFeeds LiveVideoFeeds, VideoFeeds PlaybackVideoFeeds,
            bool SubscribeToAllAlarmDefinitions, SynchronizedCollection<string> AlarmDefinitions, string WavFilePath,
            bool FloatingWindowEnabled, FQID FloatingWindowViewItemFQID,
            int FloatingWindowXPos, int FloatingWindowYPos, int FloatingWindowWidth, int FloatingWindowHeight, int FloatingWindowScreenIndex,
            int BorderWidth, Color BorderPrimaryColor, bool BorderFlash, Color BorderAlternatingColor, bool LiveOverlayEnabled, int LiveOverlayFontSize)
        {
            _preAlarmBuffer = PreAlarmBuffer;
            _loopInterval = LoopInterval;
            _liveVideoFeeds = LiveVideoFeeds;
            _playbackVideoFeeds = PlaybackVideoFeeds;

            _subscribeToAllAlarmDefinitions = SubscribeToAllAlarmDefinitions;
            // The caller's collection instance is stored by reference, so later changes the caller
            // makes to it show up here.
            _alarmDefinitions = AlarmDefinitions;
            _wavFilePath = WavFilePath;

            _floatingWindowEnabled = FloatingWindowEnabled;
            _floatingWindowViewItemFQID = FloatingWindowViewItemFQID;
            _floatingWindowXPos = FloatingWindowXPos;
            _floatingWindowYPos = FloatingWindowYPos;
            _floatingWindowHeight = FloatingWindowHeight;
            _floatingWindowWidth = FloatingWindowWidth;
            _floatingWindowScreenIndex = FloatingWindowScreenIndex;

            _borderWidth = BorderWidth;
            // Colors are reduced to ARGB integers to match the volatile backing fields.
            _borderPrimaryColor = BorderPrimaryColor.ToArgb();
            _borderFlash = BorderFlash;
            _borderAlternatingColor = BorderAlternatingColor.ToArgb();

            _liveOverlayEnabled = LiveOverlayEnabled;
            _liveOverlayFontSize = LiveOverlayFontSize;

            _SettingsChanged(this, new EventArgs());
        }

        /// <summary>
        /// Serializes first-time loading in Initialize. It is not used by the setters or by
        /// UpdateAllSettings.
        /// </summary>
        private object _initalizeLock = new object();
        private volatile bool _isInitialized = false;
    }

    /// <summary>
    /// The numeric values are what gets stored and cast back in Initialize, so changing them would
    /// alter the meaning of saved settings.
    /// </summary>
    public enum VideoFeeds { AlarmSource = 0, RelatedDevices = 1, AlarmSourceAndRelatedDevices = 2 };
    public enum AlarmMatrixItemOrientation { LiveOnLeft = 0, LiveOnTop = 1, LiveOnRight = 2, LiveOnBottom = 3 };
}
