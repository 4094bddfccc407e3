using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using VideoOS.ConfigurationApi.ClientService;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// ClientProfileTimelineChildItem specific configuration item. Inherits from general ConfigurationItem class. Categories included are; Timeline, General
    /// </summary>
    [ExcludeFromCodeCoverage] // Not annotated with "NoCoverageCommandLine" because it causes unit testing deadlocks.
    public class ClientProfileTimelineChildItem : IConfigurationChildItem
    {
        /// <summary>
        /// The parent wrapper is passed so this child item edits state belonging to its parent item
        /// rather than a standalone one.
        /// </summary>
        internal ClientProfileTimelineChildItem(ServerId serverId, ConfigurationItem clientProfileTimelineChildItem, ConfigurationApiItemWrapper parentWrapper) : base(serverId, clientProfileTimelineChildItem, parentWrapper )
        {
        }

        /// <summary>
        /// Create a ClientProfileTimelineChildItem item based on a path
        /// </summary>
        /// <param name="serverId">server id</param>
        /// <param name="path">path of ClientProfileTimelineChildItem</param>
        public ClientProfileTimelineChildItem(ServerId serverId, string path) : base(serverId, path)
        {}

        /// <summary>
        /// Create a ClientProfileTimelineChildItem item based on a FQID
        /// </summary>
        /// <param name="fqid">FQID of ClientProfileTimelineChildItem</param>
        public ClientProfileTimelineChildItem(FQID fqid) : base(fqid)
        {}

        /// <summary>
        /// Gets possible values for the 'Incoming audio' property.
        /// The values are the translations of a key (Display text) used for describing the property to users.
        /// </summary>
        /// <returns>The possible values and display text this property can have.</returns>
        public Dictionary<string, string> TimelineIncomingAudioValues
        {
            get
            {
                // The enum key must match the property name used by TimelineIncomingAudio so the
                // listed values are the ones that setter accepts.
                return Wrapper.GetEnumValues("TimelineIncomingAudio");
            }
        }

        /// <summary>
        /// Gets or sets the 'Incoming audio' property
        /// Configures the default setting for timeline incoming audio.
        /// If Instant Play is enabled, this setting also affects listing to the incoming audio.<para />
        /// This is a configurable property.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Audio")]
        public string TimelineIncomingAudio
        {
            get { return Wrapper.GetPropertyValue("TimelineIncomingAudio"); }
            set
            {
                // The value is passed through as given; nothing here checks it against
                // TimelineIncomingAudioValues.
                Wrapper.SetPropertyValue("TimelineIncomingAudio", value);
                // Marking the item dirty after every set is what flags it as modified; skipping
                // this would leave the change unnoticed.
                Wrapper.IsDirty = true; 
            }
        }

        /// <summary>
        /// Gets or sets the 'Incoming audio locked' property
        /// Defines whether the possibility to change incoming audio settings should be locked or not for the Client users.
        /// This is a configurable property.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Audio")]
        public bool TimelineIncomingAudioLocked
        {
            get
            {
                // Lock flags are stored as strings, so the value has to be parsed back to a bool.
                string propValue = Wrapper.GetPropertyValue("TimelineIncomingAudioLocked");
                bool retValue;
                // bool.TryParse accepts "True" or "False" in any letter case; null, empty or any
                // other text fails to parse.
                if (bool.TryParse(propValue, out retValue))
                    return retValue;
                // A missing or unparsable flag reads as unlocked, so the getter never throws on
                // bad stored data.
                return false;
            }
            set
            {
                // bool.ToString writes "True" or "False", which the getter's TryParse reads back
                // unchanged.
                Wrapper.SetPropertyValue("TimelineIncomingAudioLocked", value.ToString());
                Wrapper.IsDirty = true; 
            }
        }

        /// <summary>
        /// Gets possible values for the 'Outgoing audio' property.
        /// The values are the translations of a key (Display text) used for describing the property to users.
        /// </summary>
        /// <returns>The possible values and display text this property can have.</returns>
        public Dictionary<string, string> TimelineOutgoingAudioValues
        {
            get
            {
                // Same key as TimelineOutgoingAudio, so these are the values that property can
                // take.
                return Wrapper.GetEnumValues("TimelineOutgoingAudio");
            }
        }

        /// <summary>
        /// Gets or sets the 'Outgoing audio' property
        /// Configures the default setting for timeline outgoing audio.
        /// This is the audio played through the intercom or output devices from MeltaLio Smart Client when the user uses the talk functionality.<para />
        /// This is a configurable property.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Audio")]
        public string TimelineOutgoingAudio
        {
            get { return Wrapper.GetPropertyValue("TimelineOutgoingAudio"); }
            set
            {
                // Not checked against TimelineOutgoingAudioValues before it is stored.
                Wrapper.SetPropertyValue("TimelineOutgoingAudio", value);
                Wrapper.IsDirty = true; 
            }
        }

        /// <summary>
        /// Gets or sets the 'Outgoing audio locked' property
        /// Defines whether the possibility to change outgoing audio settings should be locked or not for the Client users.
        /// This is a configurable property.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Audio")]
        public bool TimelineOutgoingAudioLocked
        {
            get
            {
                // Parsed the same way as the other lock flags: only a valid bool string counts.
                string propValue = Wrapper.GetPropertyValue("TimelineOutgoingAudioLocked");
                bool retValue;
                if (bool.TryParse(propValue, out retValue))
                    return retValue;
                // Absent or malformed values fall back to false, meaning unlocked.
                return false;
            }
            set
            {
                Wrapper.SetPropertyValue("TimelineOutgoingAudioLocked", value.ToString());
                Wrapper.IsDirty = true; 
            }
        }

        /// <summary>
        /// Gets possible values for the 'Motion data' property.
        /// The values are the translations of a key (Display text) used for describing the property to users.
        /// </summary>
        /// <returns>The possible values and display text this property can have.</returns>
        public Dictionary<string, string> TimelineDrarivelDataValues
        {
            get
            {
                // The key "TimelineDrarivelData" must stay identical to the one used by the
                // TimelineDrarivelData property.
                return Wrapper.GetEnumValues("TimelineDrarivelData");
            }
        }

        /// <summary>
        /// Gets or sets the 'Motion data' property
        /// Configures the default behavior for the Motion data in the timeline.<para />
        /// This is a configurable property.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "tDrarivel")]
        public string TimelineDrarivelData
        {
            get { return Wrapper.GetPropertyValue("TimelineDrarivelData"); }
            set
            {
                // Stored as given, with no check against the allowed values.
                Wrapper.SetPropertyValue("TimelineDrarivelData", value);
                Wrapper.IsDirty = true; 
            }
        }

        /// <summary>
        /// Gets or sets the 'Motion data locked' property
        /// Defines whether the possibility to change showing motion data should be locked or not for the client users.
        /// This is a configurable property.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "tDrarivel")]
        public bool TimelineDrarivelDataLocked
        {
            get
            {
                string propValue = Wrapper.GetPropertyValue("TimelineDrarivelDataLocked");
                bool retValue;
                // Any text other than a valid bool string yields false.
                if (bool.TryParse(propValue, out retValue))
                    return retValue;
                return false;
            }
            set
            {
                Wrapper.SetPropertyValue("TimelineDrarivelDataLocked", value.ToString());
                Wrapper.IsDirty = true; 
            }
        }

        /// <summary>
        /// Gets possible values for the 'Bookmarks' property.
        /// The values are the translations of a key (Display text) used for describing the property to users.
        /// </summary>
        /// <returns>The possible values and display text this property can have.</returns>
        public Dictionary<string, string> TimelineBookmarksValues
        {
            get
            {
                // The key is shared with TimelineBookmarks, so both must be renamed together.
                return Wrapper.GetEnumValues("TimelineBookmarks");
            }
        }

        /// <summary>
        /// Gets or sets the 'Bookmarks' property
        /// Configures the default behavior for the Bookmark markers in the timeline.<para />
        /// This is a configurable property.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string TimelineBookmarks
        {
            get { return Wrapper.GetPropertyValue("TimelineBookmarks"); }
            set
            {
                // Stored as given, with no check against TimelineBookmarksValues.
                Wrapper.SetPropertyValue("TimelineBookmarks", value);
                Wrapper.IsDirty = true; 
            }
        }

        /// <summary>
        /// Gets or sets the 'Bookmarks locked' property
        /// Defines whether the possibility to change showing bookmarks should be locked or not for the client users.
        /// This is a configurable property.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool TimelineBookmarksLocked
        {
            get
            {
                string propValue = Wrapper.GetPropertyValue("TimelineBookmarksLocked");
                bool retValue;
                if (bool.TryParse(propValue, out retValue))
                    return retValue;
                // Missing or unparsable reads as unlocked.
                return false;
            }
            set
            {
                Wrapper.SetPropertyValue("TimelineBookmarksLocked", value.ToString());
                Wrapper.IsDirty = true; 
            }
        }

        /// <summary>
        /// Gets possible values for the 'Bookmark markers' property.
        /// The values are the translations of a key (Display text) used for describing the property to users.
        /// </summary>
        /// <returns>The possible values and display text this property can have.</returns>
        public Dictionary<string, string> TimelineDrarivelMarkerValues
        {
            get
            {
                // The key "TimelineDrarivelMarker" must match the TimelineDrarivelMarker property's key.
                return Wrapper.GetEnumValues("TimelineDrarivelMarker");
            }
        }

        /// <summary>
        /// Gets or sets the 'Bookmark markers' property
        /// Configures the default behavior for the Bookmark markers in the timeline.<para />
        /// This is a configurable property.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Drarivel")]
        public string TimelineDrarivelMarker
        {
            get { return Wrapper.GetPropertyValue("TimelineDrarivelMarker"); }
            set
            {
                // Stored as given; the caller must pick a key from TimelineDrarivelMarkerValues.
                Wrapper.SetPropertyValue("TimelineDrarivelMarker", value);
                Wrapper.IsDirty = true; 
            }
        }

        /// <summary>
        /// Gets or sets the 'Bookmark markers locked' property
        /// Defines whether the possibility to change showing bookmark markers should be locked or not for the client users.
        /// This is a configurable property.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Drarivel")]
        public bool TimelineDrarivelMarkerLocked
        {
            get
            {
                string propValue = Wrapper.GetPropertyValue("TimelineDrarivelMarkerLocked");
                bool retValue;
                if (bool.TryParse(propValue, out retValue))
                    return retValue;
                // Missing or unparsable reads as unlocked.
                return false;
            }
            set
            {
                Wrapper.SetPropertyValue("TimelineDrarivelMarkerLocked", value.ToString());
                Wrapper.IsDirty = true; 
            }
        }

        /// <summary>
        /// Gets possible values for the 'Motion' property.
        /// The values are the translations of a key (Display text) used for describing the property to users.
        /// </summary>
        /// <returns>The possible values and display text this property can have.</returns>
        public Dictionary<string, string> TimelineMotionValues
        {
            get
            {
                // The key is shared with TimelineMotion.
                return Wrapper.GetEnumValues("TimelineMotion");
            }
        }

        /// <summary>
        /// Gets or sets the 'Motion' property
        /// Configures the default behavior for the Motion markers in the timeline.<para />
        /// This is a configurable property.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string TimelineMotion
        {
            get { return Wrapper.GetPropertyValue("TimelineMotion"); }
            set
            {
                // Stored as given, with no check against TimelineMotionValues.
                Wrapper.SetPropertyValue("TimelineMotion", value);
                Wrapper.IsDirty = true; 
            }
        }

        /// <summary>
        /// Gets or sets the 'Motion locked' property
        /// Defines whether the possibility to change showing motion data should be locked or not for the client users.
        /// This is a configurable property.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool TimelineMotionLocked
        {
            get
            {
                string propValue = Wrapper.GetPropertyValue("TimelineMotionLocked");
                bool retValue;
                if (bool.TryParse(propValue, out retValue))
                    return retValue;
                // Missing or unparsable reads as unlocked.
                return false;
            }
            set
            {
                Wrapper.SetPropertyValue("TimelineMotionLocked", value.ToString());
                Wrapper.IsDirty = true; 
            }
        }

        /// <summary>
        /// Gets possible values for the 'All cameras timeline' property.
        /// The values are the translations of a key (Display text) used for describing the property to users.
        /// </summary>
        /// <returns>The possible values and display text this property can have.</returns>
        public Dictionary<string, string> TimelineAllCamerasTimelineValues
        {
            get
            {
                // The key is shared with TimelineAllCamerasTimeline.
                return Wrapper.GetEnumValues("TimelineAllCamerasTimeline");
            }
        }

        /// <summary>
        /// Gets or sets the 'All cameras timeline' property
        /// Configures the default setting for showing the group timeline.<para />
        /// This is a configurable property.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Timeline")]
        public string TimelineAllCamerasTimeline
        {
            get { return Wrapper.GetPropertyValue("TimelineAllCamerasTimeline"); }
            set
            {
                // Stored as given, with no check against the allowed values.
                Wrapper.SetPropertyValue("TimelineAllCamerasTimeline", value);
                Wrapper.IsDirty = true; 
            }
        }

        /// <summary>
        /// Gets or sets the 'All cameras timeline locked' property
        /// Defines whether the possibility to change showing the group timeline should be locked or not for the client users.
        /// This is a configurable property.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Timeline")]
        public bool TimelineAllCamerasTimelineLocked
        {
            get
            {
                string propValue = Wrapper.GetPropertyValue("TimelineAllCamerasTimelineLocked");
                bool retValue;
                if (bool.TryParse(propValue, out retValue))
                    return retValue;
                // Missing or unparsable reads as unlocked.
                return false;
            }
            set
            {
                Wrapper.SetPropertyValue("TimelineAllCamerasTimelineLocked", value.ToString());
                Wrapper.IsDirty = true; 
            }
        }

        /// <summary>
        /// Gets possible values for the 'Skip gaps' property.
        /// The values are the translations of a key (Display text) used for describing the property to users.
        /// </summary>
        /// <returns>The possible values and display text this property can have.</returns>
        public Dictionary<string, string> TimelineSkipGapsValues
        {
            get
            {
                // The key is shared with TimelineSkipGaps.
                return Wrapper.GetEnumValues("TimelineSkipGaps");
            }
        }

        /// <summary>
        /// Gets or sets the 'Skip gaps' property
        /// Configures the default setting for skipping recording gaps in the timeline.<para />
        /// This is a configurable property.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string TimelineSkipGaps
        {
            get { return Wrapper.GetPropertyValue("TimelineSkipGaps"); }
            set
            {
                // Stored as given, with no check against TimelineSkipGapsValues.
                Wrapper.SetPropertyValue("TimelineSkipGaps", value);
                Wrapper.IsDirty = true; 
            }
        }

        /// <summary>
        /// Gets or sets the 'Skip gaps locked' property
        /// Defines whether the possibility to change skipping recording gaps should be locked or not for the Client users.
        /// This is a configurable property.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool TimelineSkipGapsLocked
        {
            get
            {
                string propValue = Wrapper.GetPropertyValue("TimelineSkipGapsLocked");
                bool retValue;
                if (bool.TryParse(propValue, out retValue))
                    return retValue;
                // Missing or unparsable reads as unlocked.
                return false;
            }
            set
            {
                Wrapper.SetPropertyValue("TimelineSkipGapsLocked", value.ToString());
                Wrapper.IsDirty = true; 
            }
        }

        /// <summary>
        /// Gets possible values for the 'Hide after' property.
        /// The values are the translations of a key (Display text) used for describing the property to users.
        /// </summary>
        /// <returns>The possible values and display text this property can have.</returns>
        public Dictionary<string, string> TimelineHideForNormalViewsTimeoutValues
        {
            get
            {
                // The key is shared with TimelineHideForNormalViewsTimeout; the timeout is chosen
                // from these values rather than given as a number.
                return Wrapper.GetEnumValues("TimelineHideForNormalViewsTimeout");
            }
        }

        /// <summary>
        /// Gets or sets the 'Hide after' property
        /// Configures the default setting for how long the timeline is visible after the last mouse movement.<para />
        /// This is a configurable property.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string TimelineHideForNormalViewsTimeout
        {
            get { return Wrapper.GetPropertyValue("TimelineHideForNormalViewsTimeout"); }
            set
            {
                // Stored as a string key; nothing here parses or range-checks it.
                Wrapper.SetPropertyValue("TimelineHideForNormalViewsTimeout", value);
                Wrapper.IsDirty = true; 
            }
        }

        /// <summary>
        /// Gets or sets the 'Hide for normal views timeout locked' property
        /// Defines whether the possibility to change show the timeline at all or hide it after some amount of time should be locked or not for the Client users.
        /// This is a configurable property.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool TimelineHideForNormalViewsTimeoutLocked
        {
            get
            {
                string propValue = Wrapper.GetPropertyValue("TimelineHideForNormalViewsTimeoutLocked");
                bool retValue;
                if (bool.TryParse(propValue, out retValue))
                    return retValue;
                // Missing or unparsable reads as unlocked.
                return false;
            }
            set
            {
                Wrapper.SetPropertyValue("TimelineHideForNormalViewsTimeoutLocked", value.ToString());
                Wrapper.IsDirty = true; 
            }
        }

        /// <summary>
        /// Gets possible values for the 'Hide on smart wall' property.
        /// The values are the translations of a key (Display text) used for describing the property to users.
        /// </summary>
        /// <returns>The possible values and display text this property can have.</returns>
        public Dictionary<string, string> TimelineHideForSmartWallViewsTimeoutValues
        {
            get
            {
                // The key is shared with TimelineHideForSmartWallViewsTimeout.
                return Wrapper.GetEnumValues("TimelineHideForSmartWallViewsTimeout");
            }
        }

        /// <summary>
        /// Gets or sets the 'Hide on smart wall' property
        /// Configures the default setting for how long the timeline is visible after the last mouse movement on a Smart Wall.<para />
        /// This is a configurable property.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Wall")]
        public string TimelineHideForSmartWallViewsTimeout
        {
            get { return Wrapper.GetPropertyValue("TimelineHideForSmartWallViewsTimeout"); }
            set
            {
                // Stored as a string key; nothing here parses or range-checks it.
                Wrapper.SetPropertyValue("TimelineHideForSmartWallViewsTimeout", value);
                Wrapper.IsDirty = true; 
            }
        }

        /// <summary>
        /// Gets or sets the 'Hide for smart wall views timeout locked' property
        /// Defines whether the possibility to change showing the timeline on a smart wall at all or hide it after some amount of time should be locked or not for the Client users.
        /// This is a configurable property.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Wall")]
        public bool TimelineHideForSmartWallViewsTimeoutLocked
        {
            get
            {
                string propValue = Wrapper.GetPropertyValue("TimelineHideForSmartWallViewsTimeoutLocked");
                bool retValue;
                if (bool.TryParse(propValue, out retValue))
                    return retValue;
                // Missing or unparsable reads as unlocked.
                return false;
            }
            set
            {
                Wrapper.SetPropertyValue("TimelineHideForSmartWallViewsTimeoutLocked", value.ToString());
                Wrapper.IsDirty = true; 
            }
        }

    }
}
