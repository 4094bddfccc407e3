#pragma warning disable 1591

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Holds the playback settings of a client profile. The class declares no fields, so every
    /// value it reports comes from the inherited Wrapper at the moment of the call and nothing is
    /// cached between reads.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
	/// <summary>
	/// This class describes a ClientProfilePlaybackChildItem configuration item with methods and properties specific to this item type
	/// </summary>
	public class ClientProfilePlaybackChildItem : IConfigurationChildItem
	{
		/// <summary>
		/// Builds the item from an existing configuration item and its parent's wrapper. The body
		/// is empty, so all setup is left to the base constructor; the same is true of the path and
		/// FQID constructors below.
		/// </summary>
		internal ClientProfilePlaybackChildItem(ServerId serverId, VideoOS.ConfigurationApi.ClientService.ConfigurationItem clientProfilePlaybackChildItem, VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper parentWrapper) : base (serverId, clientProfilePlaybackChildItem, parentWrapper)
        {}

        /// <summary>
        /// Create a ClientProfilePlaybackChildItem from a path (typically without leading slash)
        /// </summary>
        /// <param name="serverId">identifies the server</param>
        /// <param name="path">Path of the object (without leading slash)</param>
        public ClientProfilePlaybackChildItem(ServerId serverId, string path) : base(serverId, path)
        {
        }

        /// <summary>
        /// Create a ClientProfilePlaybackChildItem from an FQID
        /// </summary>
        /// <param name="fqid">The FQID</param>
        public ClientProfilePlaybackChildItem(FQID fqid) : base(fqid)
        {
        }

        /// <summary>Get a dictionary of possible values for PanesPlaybackTab (value, display)</summary>
		public System.Collections.Generic.Dictionary<string, string> PanesPlaybackTabValues { get { return Wrapper.GetEnumValues("PanesPlaybackTab");} }
        /// <summary>
        /// Set/get the value of PanesPlaybackTab
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public string PanesPlaybackTab
        {
            // Each read goes to Wrapper.GetPropertyValue again, so a value changed through another
            // route is seen on the next read.
            get
            {
                // The key is a string literal, not nameof, so renaming the property does not
                // rename the key. The getter and setter literals must stay identical or they would
                // address different settings.
                string val = Wrapper.GetPropertyValue("PanesPlaybackTab");
                // Returns the wrapper's text without checking it against PanesPlaybackTabValues.
                // Callers that need a known option must look it up in that dictionary themselves.
                return val;
            }
            // No check against PanesPlaybackTabValues is made here either: any string, including
            // null, is handed to the wrapper as is.
            set
            {
                // The write comes before the dirty flag. If SetPropertyValue throws, the next line
                // is skipped and IsDirty keeps its earlier state.
                Wrapper.SetPropertyValue("PanesPlaybackTab", value);
				// IsDirty is set on every assignment, even when the new value equals the current
				// one, because no comparison is made first.
				Wrapper.IsDirty = true;
            }
        }

        /// <summary>Get a dictionary of possible values for PanesPlaybackViews (value, display)</summary>
		public System.Collections.Generic.Dictionary<string, string> PanesPlaybackViewsValues { get { return Wrapper.GetEnumValues("PanesPlaybackViews");} }
        /// <summary>
        /// Set/get the value of PanesPlaybackViews
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public string PanesPlaybackViews
        {
            get
            {
                // Reads the views setting. It is paired with PanesPlaybackViewsLocked below, but
                // the two use separate keys and neither getter consults the other.
                string val = Wrapper.GetPropertyValue("PanesPlaybackViews");
                return val;
            }
            set
            {
                // Setting this string leaves PanesPlaybackViewsLocked untouched. A caller changing
                // both must assign each property.
                Wrapper.SetPropertyValue("PanesPlaybackViews", value);
				Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Set/get the value of PanesPlaybackViewsLocked
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public bool PanesPlaybackViewsLocked
        {
            // Turns the stored text into a bool and falls back to false for anything that does not
            // parse.
            get
            {
                // s may be null or empty if the wrapper holds nothing for this key. bool.TryParse
                // fails on both, which leads to the false return below.
                string s = Wrapper.GetPropertyValue("PanesPlaybackViewsLocked");
                bool b;
                // bool.TryParse is case-insensitive: "True", "true" and "TRUE" all give true,
                // while "1", "yes" or "" fail to parse.
                if (bool.TryParse(s, out b))
                    return b;
                // Unparseable text reads as false, so a stored "1" looks the same here as a stored
                // "False".
                return false;
            }
            set
            {
                // bool.ToString writes "True" or "False". The getter's TryParse reads these back,
                // so setting true and then reading gives true.
                Wrapper.SetPropertyValue("PanesPlaybackViewsLocked", value.ToString());
				// As with the string setters, the flag is raised after the write and without
				// comparing to the old value.
				Wrapper.IsDirty = true;
            }
        }

        /// <summary>Get a dictionary of possible values for PanesPlaybackSystemOverview (value, display)</summary>
		public System.Collections.Generic.Dictionary<string, string> PanesPlaybackSystemOverviewValues { get { return Wrapper.GetEnumValues("PanesPlaybackSystemOverview");} }
        /// <summary>
        /// Set/get the value of PanesPlaybackSystemOverview
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public string PanesPlaybackSystemOverview
        {
            get
            {
                // Returned without comparing it to the keys of PanesPlaybackSystemOverviewValues.
                string val = Wrapper.GetPropertyValue("PanesPlaybackSystemOverview");
                return val;
            }
            set
            {
                // Any string is accepted. Validating against PanesPlaybackSystemOverviewValues is
                // left to the caller.
                Wrapper.SetPropertyValue("PanesPlaybackSystemOverview", value);
				Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Set/get the value of PanesPlaybackSystemOverviewLocked
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public bool PanesPlaybackSystemOverviewLocked
        {
            get
            {
                // Reads its own key ending in Locked, which is separate from the
                // PanesPlaybackSystemOverview key above.
                string s = Wrapper.GetPropertyValue("PanesPlaybackSystemOverviewLocked");
                bool b;
                if (bool.TryParse(s, out b))
                    return b;
                // Missing or malformed text reads as false.
                return false;
            }
            set
            {
                // Stored as "True" or "False", the text that the getter parses back.
                Wrapper.SetPropertyValue("PanesPlaybackSystemOverviewLocked", value.ToString());
				Wrapper.IsDirty = true;
            }
        }

        /// <summary>Get a dictionary of possible values for PanesPlaybackAudio (value, display)</summary>
		public System.Collections.Generic.Dictionary<string, string> PanesPlaybackAudioValues { get { return Wrapper.GetEnumValues("PanesPlaybackAudio");} }
        /// <summary>
        /// Set/get the value of PanesPlaybackAudio
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public string PanesPlaybackAudio
        {
            get
            {
                // Same pass-through read as the other string settings. The text comes back exactly
                // as the wrapper holds it.
                string val = Wrapper.GetPropertyValue("PanesPlaybackAudio");
                return val;
            }
            set
            {
                // The audio setting is written verbatim. Pick a value from
                // PanesPlaybackAudioValues to stay within the options that dictionary lists.
                Wrapper.SetPropertyValue("PanesPlaybackAudio", value);
				Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Set/get the value of PanesPlaybackAudioLocked
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public bool PanesPlaybackAudioLocked
        {
            get
            {
                // A null, empty or non-boolean stored value yields false rather than an exception.
                string s = Wrapper.GetPropertyValue("PanesPlaybackAudioLocked");
                bool b;
                if (bool.TryParse(s, out b))
                    return b;
                return false;
            }
            set
            {
                // The bool is converted with ToString, so this key always receives "True" or
                // "False" from this class.
                Wrapper.SetPropertyValue("PanesPlaybackAudioLocked", value.ToString());
				Wrapper.IsDirty = true;
            }
        }

        /// <summary>Get a dictionary of possible values for PanesPlaybackPrint (value, display)</summary>
		public System.Collections.Generic.Dictionary<string, string> PanesPlaybackPrintValues { get { return Wrapper.GetEnumValues("PanesPlaybackPrint");} }
        /// <summary>
        /// Set/get the value of PanesPlaybackPrint
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public string PanesPlaybackPrint
        {
            get
            {
                // Reads the print pane setting. Its options come from PanesPlaybackPrintValues,
                // which is fetched anew on each access.
                string val = Wrapper.GetPropertyValue("PanesPlaybackPrint");
                return val;
            }
            set
            {
                // Written without validation, then the wrapper is flagged dirty on the next line.
                Wrapper.SetPropertyValue("PanesPlaybackPrint", value);
				Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Set/get the value of PanesPlaybackPrintLocked
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public bool PanesPlaybackPrintLocked
        {
            get
            {
                // Parsed with the same TryParse rule: for example, "false" gives false, "True"
                // gives true and "" gives false.
                string s = Wrapper.GetPropertyValue("PanesPlaybackPrintLocked");
                bool b;
                if (bool.TryParse(s, out b))
                    return b;
                return false;
            }
            set
            {
                // Stores "True" or "False". The matching string setting, PanesPlaybackPrint, is
                // not changed.
                Wrapper.SetPropertyValue("PanesPlaybackPrintLocked", value.ToString());
				Wrapper.IsDirty = true;
            }
        }

        /// <summary>Get a dictionary of possible values for FunctionsPlaybackPrintReportHeadline (value, display)</summary>
		public System.Collections.Generic.Dictionary<string, string> FunctionsPlaybackPrintReportHeadlineValues { get { return Wrapper.GetEnumValues("FunctionsPlaybackPrintReportHeadline");} }
        /// <summary>
        /// Set/get the value of FunctionsPlaybackPrintReportHeadline
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public string FunctionsPlaybackPrintReportHeadline
        {
            get
            {
                // Reads the report-headline option. The headline text itself is a separate key,
                // read by FunctionsPlaybackPrintReportHeadlineText.
                string val = Wrapper.GetPropertyValue("FunctionsPlaybackPrintReportHeadline");
                return val;
            }
            set
            {
                // Changes only the headline option key. FunctionsPlaybackPrintReportHeadlineText
                // keeps whatever the wrapper already holds.
                Wrapper.SetPropertyValue("FunctionsPlaybackPrintReportHeadline", value);
				Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Set/get the value of FunctionsPlaybackPrintReportHeadlineLocked
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public bool FunctionsPlaybackPrintReportHeadlineLocked
        {
            get
            {
                // Reads the lock flag for the headline option. As elsewhere, anything other than a
                // case-insensitive "true" or "false" reads as false.
                string s = Wrapper.GetPropertyValue("FunctionsPlaybackPrintReportHeadlineLocked");
                bool b;
                if (bool.TryParse(s, out b))
                    return b;
                return false;
            }
            set
            {
                // The flag is written as text, so the wrapper only ever receives the strings
                // "True" or "False" from this setter.
                Wrapper.SetPropertyValue("FunctionsPlaybackPrintReportHeadlineLocked", value.ToString());
				Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Set/get the value of FunctionsPlaybackPrintReportHeadlineText
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public string FunctionsPlaybackPrintReportHeadlineText
        {
            get
            {
                // This string has no ...Values companion, so it is treated as free text. Null or
                // empty is returned unchanged.
                string val = Wrapper.GetPropertyValue("FunctionsPlaybackPrintReportHeadlineText");
                return val;
            }
            set
            {
                // The headline text is passed on as given. No length or content check is made
                // here.
                Wrapper.SetPropertyValue("FunctionsPlaybackPrintReportHeadlineText", value);
				Wrapper.IsDirty = true;
            }
        }

        /// <summary>Get a dictionary of possible values for FunctionsPlaybackPrintReportUserInformation (value, display)</summary>
		public System.Collections.Generic.Dictionary<string, string> FunctionsPlaybackPrintReportUserInformationValues { get { return Wrapper.GetEnumValues("FunctionsPlaybackPrintReportUserInformation");} }
        /// <summary>
        /// Set/get the value of FunctionsPlaybackPrintReportUserInformation
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public string FunctionsPlaybackPrintReportUserInformation
        {
            get
            {
                // This setting has a Values dictionary but no Locked partner in this class.
                string val = Wrapper.GetPropertyValue("FunctionsPlaybackPrintReportUserInformation");
                return val;
            }
            set
            {
                // Written verbatim. No lock property exists here to pair it with.
                Wrapper.SetPropertyValue("FunctionsPlaybackPrintReportUserInformation", value);
				Wrapper.IsDirty = true;
            }
        }

        /// <summary>Get a dictionary of possible values for FunctionsPlaybackPrintReportCopyRights (value, display)</summary>
		public System.Collections.Generic.Dictionary<string, string> FunctionsPlaybackPrintReportCopyRightsValues { get { return Wrapper.GetEnumValues("FunctionsPlaybackPrintReportCopyRights");} }
        /// <summary>
        /// Set/get the value of FunctionsPlaybackPrintReportCopyRights
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public string FunctionsPlaybackPrintReportCopyRights
        {
            get
            {
                // Like the user-information setting, this has a Values dictionary and no Locked
                // partner.
                string val = Wrapper.GetPropertyValue("FunctionsPlaybackPrintReportCopyRights");
                return val;
            }
            set
            {
                Wrapper.SetPropertyValue("FunctionsPlaybackPrintReportCopyRights", value);
				Wrapper.IsDirty = true;
            }
        }

        /// <summary>Get a dictionary of possible values for FunctionsPlaybackIndependentPlayback (value, display)</summary>
		public System.Collections.Generic.Dictionary<string, string> FunctionsPlaybackIndependentPlaybackValues { get { return Wrapper.GetEnumValues("FunctionsPlaybackIndependentPlayback");} }
        /// <summary>
        /// Set/get the value of FunctionsPlaybackIndependentPlayback
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public string FunctionsPlaybackIndependentPlayback
        {
            get
            {
                // Reads the independent-playback option as raw text. The allowed values are listed
                // by FunctionsPlaybackIndependentPlaybackValues.
                string val = Wrapper.GetPropertyValue("FunctionsPlaybackIndependentPlayback");
                return val;
            }
            set
            {
                // No lock partner exists for this setting, so only this one key changes.
                Wrapper.SetPropertyValue("FunctionsPlaybackIndependentPlayback", value);
				Wrapper.IsDirty = true;
            }
        }

        /// <summary>Get a dictionary of possible values for FunctionsPlaybackBookmarkMode (value, display)</summary>
		public System.Collections.Generic.Dictionary<string, string> FunctionsPlaybackBookmarkModeValues { get { return Wrapper.GetEnumValues("FunctionsPlaybackBookmarkMode");} }
        /// <summary>
        /// Set/get the value of FunctionsPlaybackBookmarkMode
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public string FunctionsPlaybackBookmarkMode
        {
            get
            {
                // Reads the bookmark mode. Its lock flag is the separate key
                // FunctionsPlaybackBookmarkModeLocked below.
                string val = Wrapper.GetPropertyValue("FunctionsPlaybackBookmarkMode");
                return val;
            }
            set
            {
                // Writing the mode leaves its lock flag untouched.
                Wrapper.SetPropertyValue("FunctionsPlaybackBookmarkMode", value);
				Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Set/get the value of FunctionsPlaybackBookmarkModeLocked
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public bool FunctionsPlaybackBookmarkModeLocked
        {
            get
            {
                // Uses the same parse rule as the other lock flags: null or unparseable text gives
                // false.
                string s = Wrapper.GetPropertyValue("FunctionsPlaybackBookmarkModeLocked");
                bool b;
                if (bool.TryParse(s, out b))
                    return b;
                return false;
            }
            set
            {
                // value.ToString() yields "True" or "False", which the getter above reads back
                // unchanged.
                Wrapper.SetPropertyValue("FunctionsPlaybackBookmarkModeLocked", value.ToString());
				Wrapper.IsDirty = true;
            }
        }

        /// <summary>Get a dictionary of possible values for FunctionsPlaybackBoundingBoxes (value, display)</summary>
		public System.Collections.Generic.Dictionary<string, string> FunctionsPlaybackBoundingBoxesValues { get { return Wrapper.GetEnumValues("FunctionsPlaybackBoundingBoxes");} }
        /// <summary>
        /// Set/get the value of FunctionsPlaybackBoundingBoxes
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public string FunctionsPlaybackBoundingBoxes
        {
            get
            {
                // Reads the bounding-box option as raw text, with no mapping to the display
                // strings of FunctionsPlaybackBoundingBoxesValues.
                string val = Wrapper.GetPropertyValue("FunctionsPlaybackBoundingBoxes");
                return val;
            }
            set
            {
                // The dictionary's display strings are for showing to users. Only the value text
                // passed here is stored.
                Wrapper.SetPropertyValue("FunctionsPlaybackBoundingBoxes", value);
				Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Set/get the value of FunctionsPlaybackBoundingBoxesLocked
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public bool FunctionsPlaybackBoundingBoxesLocked
        {
            get
            {
                // False is also the result when the key holds no value, so "never set" and "set to
                // false" read the same here.
                string s = Wrapper.GetPropertyValue("FunctionsPlaybackBoundingBoxesLocked");
                bool b;
                if (bool.TryParse(s, out b))
                    return b;
                return false;
            }
            set
            {
                // Always writes one of two strings, "True" or "False".
                Wrapper.SetPropertyValue("FunctionsPlaybackBoundingBoxesLocked", value.ToString());
				Wrapper.IsDirty = true;
            }
        }

        /// <summary>Get a dictionary of possible values for PanesPlaybackDRARIVELPlugin (value, display)</summary>
		public System.Collections.Generic.Dictionary<string, string> PanesPlaybackDRARIVELPluginValues { get { return Wrapper.GetEnumValues("PanesPlaybackDRARIVELPlugin");} }
        /// <summary>
        /// Set/get the value of PanesPlaybackDRARIVELPlugin
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public string PanesPlaybackDRARIVELPlugin
        {
            get
            {
                // The key is used exactly as spelled, DRARIVELPlugin included, and the getter and
                // setter literals must match.
                string val = Wrapper.GetPropertyValue("PanesPlaybackDRARIVELPlugin");
                return val;
            }
            set
            {
                // Stored as given, like every other string setting in this class.
                Wrapper.SetPropertyValue("PanesPlaybackDRARIVELPlugin", value);
				Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Set/get the value of PanesPlaybackDRARIVELPluginLocked
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public bool PanesPlaybackDRARIVELPluginLocked
        {
            get
            {
                // Parsed with bool.TryParse, so "TRUE" gives true and "yes" gives false.
                string s = Wrapper.GetPropertyValue("PanesPlaybackDRARIVELPluginLocked");
                bool b;
                if (bool.TryParse(s, out b))
                    return b;
                return false;
            }
            set
            {
                // Last property of the playback item. Like every setter here, it writes the value
                // before raising IsDirty.
                Wrapper.SetPropertyValue("PanesPlaybackDRARIVELPluginLocked", value.ToString());
				Wrapper.IsDirty = true;
            }
        }
    }
}

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Holds the setup settings of a client profile using the same pattern as the playback item: no
    /// own fields, string and bool properties backed by Wrapper keys, and a dirty flag raised by
    /// every setter.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
	/// <summary>
	/// This class describes a ClientProfileSetupChildItem configuration item with methods and properties specific to this item type
	/// </summary>
	public class ClientProfileSetupChildItem : IConfigurationChildItem
	{
		/// <summary>
		/// The body is empty, so setup is left to the base constructor. The path and FQID
		/// constructors below forward to the base in the same way.
		/// </summary>
		internal ClientProfileSetupChildItem(ServerId serverId, VideoOS.ConfigurationApi.ClientService.ConfigurationItem clientProfileSetupChildItem, VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper parentWrapper) : base (serverId, clientProfileSetupChildItem, parentWrapper)
        {}

        /// <summary>
        /// Create a ClientProfileSetupChildItem from a path (typically without leading slash)
        /// </summary>
        /// <param name="serverId">identifies the server</param>
        /// <param name="path">Path of the object (without leading slash)</param>
        public ClientProfileSetupChildItem(ServerId serverId, string path) : base(serverId, path)
        {
        }

        /// <summary>
        /// Create a ClientProfileSetupChildItem from an FQID
        /// </summary>
        /// <param name="fqid">The FQID</param>
        public ClientProfileSetupChildItem(FQID fqid) : base(fqid)
        {
        }

        /// <summary>Get a dictionary of possible values for PanesSetupTab (value, display)</summary>
		public System.Collections.Generic.Dictionary<string, string> PanesSetupTabValues { get { return Wrapper.GetEnumValues("PanesSetupTab");} }
        /// <summary>
        /// Set/get the value of PanesSetupTab
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public string PanesSetupTab
        {
            get
            {
                // Reads the setup tab setting. Each read calls the wrapper again rather than using
                // a stored copy.
                string val = Wrapper.GetPropertyValue("PanesSetupTab");
                return val;
            }
            set
            {
                // Not checked against PanesSetupTabValues. Any string, including null, is passed
                // to the wrapper.
                Wrapper.SetPropertyValue("PanesSetupTab", value);
				Wrapper.IsDirty = true;
            }
        }

        /// <summary>Get a dictionary of possible values for PanesSetupViews (value, display)</summary>
		public System.Collections.Generic.Dictionary<string, string> PanesSetupViewsValues { get { return Wrapper.GetEnumValues("PanesSetupViews");} }
        /// <summary>
        /// Set/get the value of PanesSetupViews
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public string PanesSetupViews
        {
            get
            {
                // The views setting and PanesSetupViewsLocked below are separate keys, and reading
                // one never consults the other.
                string val = Wrapper.GetPropertyValue("PanesSetupViews");
                return val;
            }
            set
            {
                // Changes only the PanesSetupViews key, then flags the wrapper.
                Wrapper.SetPropertyValue("PanesSetupViews", value);
				Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Set/get the value of PanesSetupViewsLocked
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public bool PanesSetupViewsLocked
        {
            get
            {
                // Unparseable or missing text makes this lock flag read as false.
                string s = Wrapper.GetPropertyValue("PanesSetupViewsLocked");
                bool b;
                if (bool.TryParse(s, out b))
                    return b;
                return false;
            }
            set
            {
                // Stores "True" or "False", which the getter parses back case-insensitively.
                Wrapper.SetPropertyValue("PanesSetupViewsLocked", value.ToString());
				Wrapper.IsDirty = true;
            }
        }

        /// <summary>Get a dictionary of possible values for PanesSetupSystemOverview (value, display)</summary>
		public System.Collections.Generic.Dictionary<string, string> PanesSetupSystemOverviewValues { get { return Wrapper.GetEnumValues("PanesSetupSystemOverview");} }
        /// <summary>
        /// Set/get the value of PanesSetupSystemOverview
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public string PanesSetupSystemOverview
        {
            get
            {
                // Raw text of the setup system-overview setting, returned without mapping it to a
                // display string.
                string val = Wrapper.GetPropertyValue("PanesSetupSystemOverview");
                return val;
            }
            set
            {
                // Any string is written. Choose from PanesSetupSystemOverviewValues to keep to the
                // listed options.
                Wrapper.SetPropertyValue("PanesSetupSystemOverview", value);
				Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Set/get the value of PanesSetupSystemOverviewLocked
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public bool PanesSetupSystemOverviewLocked
        {
            get
            {
                // Example: a stored "True" gives true, a stored "1" gives false, and a null gives
                // false.
                string s = Wrapper.GetPropertyValue("PanesSetupSystemOverviewLocked");
                bool b;
                if (bool.TryParse(s, out b))
                    return b;
                return false;
            }
            set
            {
                // Writes the flag as text, then raises IsDirty even if the flag did not change.
                Wrapper.SetPropertyValue("PanesSetupSystemOverviewLocked", value.ToString());
				Wrapper.IsDirty = true;
            }
        }

        /// <summary>Get a dictionary of possible values for PanesSetupOverlayButtons (value, display)</summary>
		public System.Collections.Generic.Dictionary<string, string> PanesSetupOverlayButtonsValues { get { return Wrapper.GetEnumValues("PanesSetupOverlayButtons");} }
        /// <summary>
        /// Set/get the value of PanesSetupOverlayButtons
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public string PanesSetupOverlayButtons
        {
            get
            {
                // PanesSetupOverlayButtons and FunctionsSetupOverlayButtons below share a word but
                // use different keys. Setting one never changes the other.
                string val = Wrapper.GetPropertyValue("PanesSetupOverlayButtons");
                return val;
            }
            set
            {
                // Only the pane key is written here. The function key of the same name stays as it
                // was.
                Wrapper.SetPropertyValue("PanesSetupOverlayButtons", value);
				Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Set/get the value of PanesSetupOverlayButtonsLocked
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public bool PanesSetupOverlayButtonsLocked
        {
            get
            {
                // Lock flag for the overlay-buttons pane, parsed with the same false fallback.
                string s = Wrapper.GetPropertyValue("PanesSetupOverlayButtonsLocked");
                bool b;
                if (bool.TryParse(s, out b))
                    return b;
                return false;
            }
            set
            {
                // Written as "True" or "False".
                Wrapper.SetPropertyValue("PanesSetupOverlayButtonsLocked", value.ToString());
				Wrapper.IsDirty = true;
            }
        }

        /// <summary>Get a dictionary of possible values for PanesSetupProperties (value, display)</summary>
		public System.Collections.Generic.Dictionary<string, string> PanesSetupPropertiesValues { get { return Wrapper.GetEnumValues("PanesSetupProperties");} }
        /// <summary>
        /// Set/get the value of PanesSetupProperties
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public string PanesSetupProperties
        {
            get
            {
                // Reads the properties pane setting as raw text.
                string val = Wrapper.GetPropertyValue("PanesSetupProperties");
                return val;
            }
            set
            {
                // Stored without checking it against PanesSetupPropertiesValues.
                Wrapper.SetPropertyValue("PanesSetupProperties", value);
				Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Set/get the value of PanesSetupPropertiesLocked
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public bool PanesSetupPropertiesLocked
        {
            get
            {
                // A value the wrapper cannot supply or that fails to parse gives false.
                string s = Wrapper.GetPropertyValue("PanesSetupPropertiesLocked");
                bool b;
                if (bool.TryParse(s, out b))
                    return b;
                return false;
            }
            set
            {
                // The lock flag is stored separately from PanesSetupProperties and does not change
                // it.
                Wrapper.SetPropertyValue("PanesSetupPropertiesLocked", value.ToString());
				Wrapper.IsDirty = true;
            }
        }

        /// <summary>Get a dictionary of possible values for FunctionsSetupOverlayButtons (value, display)</summary>
		public System.Collections.Generic.Dictionary<string, string> FunctionsSetupOverlayButtonsValues { get { return Wrapper.GetEnumValues("FunctionsSetupOverlayButtons");} }
        /// <summary>
        /// Set/get the value of FunctionsSetupOverlayButtons
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public string FunctionsSetupOverlayButtons
        {
            get
            {
                // Reads the overlay-buttons function setting, distinct from the
                // PanesSetupOverlayButtons pane key above.
                string val = Wrapper.GetPropertyValue("FunctionsSetupOverlayButtons");
                return val;
            }
            set
            {
                // Writes only the function key, then flags the wrapper dirty.
                Wrapper.SetPropertyValue("FunctionsSetupOverlayButtons", value);
				Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Set/get the value of FunctionsSetupOverlayButtonsLocked
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public bool FunctionsSetupOverlayButtonsLocked
        {
            get
            {
                // Lock flag for the function setting. It uses its own key, not
                // PanesSetupOverlayButtonsLocked.
                string s = Wrapper.GetPropertyValue("FunctionsSetupOverlayButtonsLocked");
                bool b;
                if (bool.TryParse(s, out b))
                    return b;
                return false;
            }
            set
            {
                // bool.ToString gives "True" or "False", and the getter above reads either back.
                Wrapper.SetPropertyValue("FunctionsSetupOverlayButtonsLocked", value.ToString());
				Wrapper.IsDirty = true;
            }
        }

        /// <summary>Get a dictionary of possible values for FunctionsSetupEnableVideoBufferingOption (value, display)</summary>
		public System.Collections.Generic.Dictionary<string, string> FunctionsSetupEnableVideoBufferingOptionValues { get { return Wrapper.GetEnumValues("FunctionsSetupEnableVideoBufferingOption");} }
        /// <summary>
        /// Set/get the value of FunctionsSetupEnableVideoBufferingOption
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public string FunctionsSetupEnableVideoBufferingOption
        {
            get
            {
                // Despite its name, this setting is a string with options from
                // FunctionsSetupEnableVideoBufferingOptionValues. It is returned as text, not
                // converted to a bool.
                string val = Wrapper.GetPropertyValue("FunctionsSetupEnableVideoBufferingOption");
                return val;
            }
            set
            {
                // Pass one of the values listed by FunctionsSetupEnableVideoBufferingOptionValues.
                // The setter itself does not enforce this.
                Wrapper.SetPropertyValue("FunctionsSetupEnableVideoBufferingOption", value);
				Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Set/get the value of FunctionsSetupEnableVideoBufferingOptionLocked
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public bool FunctionsSetupEnableVideoBufferingOptionLocked
        {
            get
            {
                // Parsed with bool.TryParse, so anything other than a case-insensitive "true" or
                // "false" reads as false.
                string s = Wrapper.GetPropertyValue("FunctionsSetupEnableVideoBufferingOptionLocked");
                bool b;
                if (bool.TryParse(s, out b))
                    return b;
                return false;
            }
            set
            {
                // Stores "True" or "False" under the ...Locked key of the buffering option.
                Wrapper.SetPropertyValue("FunctionsSetupEnableVideoBufferingOptionLocked", value.ToString());
				Wrapper.IsDirty = true;
            }
        }

        /// <summary>Get a dictionary of possible values for PanesSetupDRARIVELPlugin (value, display)</summary>
		public System.Collections.Generic.Dictionary<string, string> PanesSetupDRARIVELPluginValues { get { return Wrapper.GetEnumValues("PanesSetupDRARIVELPlugin");} }
        /// <summary>
        /// Set/get the value of PanesSetupDRARIVELPlugin
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public string PanesSetupDRARIVELPlugin
        {
            get
            {
                // The key is spelled DRARIVELPlugin exactly as in the playback item, but this
                // property and that one belong to different child items.
                string val = Wrapper.GetPropertyValue("PanesSetupDRARIVELPlugin");
                return val;
            }
            set
            {
                // Written verbatim and then flagged dirty, like the other string settings.
                Wrapper.SetPropertyValue("PanesSetupDRARIVELPlugin", value);
				Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Set/get the value of PanesSetupDRARIVELPluginLocked
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public bool PanesSetupDRARIVELPluginLocked
        {
            get
            {
                // Missing or malformed text gives false, as for every lock flag in both classes.
                string s = Wrapper.GetPropertyValue("PanesSetupDRARIVELPluginLocked");
                bool b;
                if (bool.TryParse(s, out b))
                    return b;
                return false;
            }
            set
            {
                // Stores "True" or "False".
                Wrapper.SetPropertyValue("PanesSetupDRARIVELPluginLocked", value.ToString());
				Wrapper.IsDirty = true;
            }
        }

        /// <summary>Get a dictionary of possible values for MapEditMaps (value, display)</summary>
		public System.Collections.Generic.Dictionary<string, string> MapEditMapsValues { get { return Wrapper.GetEnumValues("MapEditMaps");} }
        /// <summary>
        /// Set/get the value of MapEditMaps
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public string MapEditMaps
        {
            get
            {
                // The map-editing settings have Values dictionaries but no Locked partners in this
                // class.
                string val = Wrapper.GetPropertyValue("MapEditMaps");
                return val;
            }
            set
            {
                // Written as given. No lock key exists here to update alongside it.
                Wrapper.SetPropertyValue("MapEditMaps", value);
				Wrapper.IsDirty = true;
            }
        }

        /// <summary>Get a dictionary of possible values for MapEditGisMap (value, display)</summary>
		public System.Collections.Generic.Dictionary<string, string> MapEditGisMapValues { get { return Wrapper.GetEnumValues("MapEditGisMap");} }
        /// <summary>
        /// Set/get the value of MapEditGisMap
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public string MapEditGisMap
        {
            get
            {
                // Reads the GIS map editing setting as raw text.
                string val = Wrapper.GetPropertyValue("MapEditGisMap");
                return val;
            }
            set
            {
                // Last setter of the setup item. It writes the value and then raises IsDirty,
                // without comparing to the old value.
                Wrapper.SetPropertyValue("MapEditGisMap", value);
				Wrapper.IsDirty = true;
            }
        }
    }
}
#pragma warning restore 1591 
