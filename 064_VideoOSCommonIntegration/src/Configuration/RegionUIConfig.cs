/*
 * Holds the camera page's region display flags and a 16 by 16 grid of motion-excluded cells, and
 * moves them to and from an XML settings store. The constructor creates the backing Settings
 * object once and applies defaults. LoadConfigFromXml reloads that store, overwrites only the
 * flags whose keys are present, then passes the region entry to the grid. GetConfigAsXml writes
 * every flag and the grid back into the same store before serializing it, so load and save share
 * one Settings instance for the object's lifetime.
 */
using System;
using System.Globalization;

namespace VideoOS.Common.Integration.Configuration
{
	/// <summary>
	/// Used to handle the region buttons for the camera page
	/// </summary>
	public class RegionUIConfig
	{
		/// <summary>
		/// Keys under which each value is stored in the settings XML; renaming one stops previously
		/// saved configurations from being read back.
		/// </summary>
		const string SHOWREGIONS = "ShowRegions";
		const string SHOWGRID = "ShowGrid";
		const string SHOWPRIVACYMASK = "ShowPrivacyMask";
		const string USEREGIONS = "UseRegions";
		const string REGIONSETTINGS = "RegionSettings";

		/// <summary>
		/// Single store reused by both load and save; created only in the constructor.
		/// </summary>
		Settings uiSettings;


		/// <summary>
		/// Whether motion areas excluded and detected motion areas are shown in the video. Even if the value of this property is true, motion area will not be shown if the video has no corrseponding metdata information (for example, live video).
		/// </summary>
		public bool ShowRegions { get; set; }

		/// <summary>
		/// Whether motion detection grid is shown or not in the video. See note for "ShowRegions" property.
		/// </summary>
		public bool ShowGrid { get; set; }

		/// <summary>
		/// Whether privacy mask is show or not in the video.
		/// </summary>
		public bool ShowPrivacyMask { get; set; }

		/// <summary>
		/// Whether excluded motion areas are used in motion detection.
		/// </summary>
		public bool UseRegions { get; set; }

		/// <summary>
		/// Motion detection areas to exclude when computing the motion.
		/// </summary>
		public FillableGridArea MotionExcludedRegions { get; private set; }

		/// <summary>
		/// Default constructor. Sets the object to its default values.
		/// </summary>
		public RegionUIConfig()
		{
			uiSettings = new Settings();
			// Guarantees MotionExcludedRegions is non-null, since both load and save dereference
			// it without a check.
			SetAllValuesToDefault();
		}

		/// <summary>
		/// Sets all the configuration values to the default ones.
		/// </summary>
		public void SetAllValuesToDefault()
		{
			ShowRegions = true;
			ShowGrid = true;
			ShowPrivacyMask = true;
			UseRegions = false;            
			// A new grid object replaces the old one, so code still holding the previous
			// MotionExcludedRegions reference no longer sees the active configuration.
			MotionExcludedRegions = new FillableGridArea(16, 16);
		}

		/// <summary>
		/// Loads configuration from XML.
		/// </summary>
		/// <param name="xmlConfig">The XML representation.</param>
		public void LoadConfigFromXml(string xmlConfig)
		{
			// Drops values from any earlier load before the new XML is read.
			uiSettings.Clear();
			uiSettings.LoadXml(xmlConfig, SettingsLoadMethod.Reload);

            // A missing key leaves the property at its current value (default or previously set),
            // so partial XML only overrides what it contains; text such as "true" or "False"
            // parses case-insensitively, while any other text makes Convert.ToBoolean throw
            // FormatException.
            string showRegions = uiSettings.Get(SHOWREGIONS);
            if (showRegions != null)
                ShowRegions = Convert.ToBoolean(showRegions, CultureInfo.InvariantCulture);

            string showGrid = uiSettings.Get(SHOWGRID);
            if (showGrid != null)
                ShowGrid = Convert.ToBoolean(showGrid, CultureInfo.InvariantCulture);

            string showPrivacyMask = uiSettings.Get(SHOWPRIVACYMASK);
            if (showPrivacyMask != null)
                ShowPrivacyMask = Convert.ToBoolean(showPrivacyMask, CultureInfo.InvariantCulture);

            string useRegions = uiSettings.Get(USEREGIONS);
            if (useRegions != null)
                UseRegions = Convert.ToBoolean(useRegions, CultureInfo.InvariantCulture);


			// Unlike the flags, the region entry is passed on without a null check, so an absent
			// key reaches LoadGridAreaFromXml as null.
			MotionExcludedRegions.LoadGridAreaFromXml(uiSettings.Get(REGIONSETTINGS));
		}

		/// <summary>
		/// Gets the configuration as an XML string
		/// </summary>
		/// <returns>Configuration.</returns>
		public string GetConfigAsXml()
		{
			// Convert.ToString on a bool yields "True" or "False", which Convert.ToBoolean reads
			// back on load; the invariant culture keeps the text identical across machines.
			uiSettings.Set(SHOWREGIONS, Convert.ToString(ShowRegions, CultureInfo.InvariantCulture));
			uiSettings.Set(SHOWGRID, Convert.ToString(ShowGrid, CultureInfo.InvariantCulture));
            uiSettings.Set(SHOWPRIVACYMASK, Convert.ToString(ShowPrivacyMask, CultureInfo.InvariantCulture));
            uiSettings.Set(USEREGIONS, Convert.ToString(UseRegions, CultureInfo.InvariantCulture));

			uiSettings.Set(REGIONSETTINGS, MotionExcludedRegions.GetGridAreaAsXml());


			// Serializes the whole store, including the values just written above.
			return uiSettings.SaveAsXml();
		}
	}
}
