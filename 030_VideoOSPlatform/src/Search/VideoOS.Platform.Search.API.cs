using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using VideoOS.Platform.Search.FilterCategories;
using VideoOS.Platform.Search.FilterConfigurations;
using VideoOS.Platform.Search.FilterValues;
using VideoOS.Platform.Search.Results;
using VideoOS.Platform.Util;
using VideoOS.Platform.Messaging;
using SWC = System.Windows.Controls;
using System.Windows.Media;
using System.Windows;
using VideoOS.Platform.Client;
using VideoOS.Platform.Search.FilterValues.Standard;
using System.Collections.ObjectModel;

#pragma warning disable 1591

namespace VideoOS.Platform.Search
{
    /// <summary>
    /// Process-wide registry mapping search result type ids and filter configuration types to the
    /// plug-in that creates their controls. Both maps are filled once in the constructor; later
    /// additions through the internal AddSearchUserControlsPlugin never replace an existing entry.
    /// </summary>
    public class SearchUserControlResolver
    {
        internal static readonly Guid CalbeviaSearchAgentPluginId = new Guid("1A5F5C8F-815B-4C77-8F33-7ECABCE8A431");
        private readonly Dictionary<Type, SearchUserControlsPlugin> _searchFilterConfigurationMappings = new Dictionary<Type, SearchUserControlsPlugin>();

        private readonly Dictionary<Guid, SearchUserControlsPlugin> _searchResultUserControlTypeMappings = new Dictionary<Guid, SearchUserControlsPlugin>();
        /// <summary>
        /// Created lazily on first access with double-checked locking, so the plug-in scan in the
        /// constructor runs at most once.
        /// </summary>
        private static SearchUserControlResolver _instance;
        private static readonly Object _instanceLock = new Object();

        public static SearchUserControlResolver Instance
        {
            get
            {
                // The unlocked check avoids taking the lock on every access once the instance
                // exists; the second check inside the lock keeps two racing threads from both
                // constructing.
                if (_instance == null)
                {
                    lock (_instanceLock)
                    {
                        if (_instance == null)
                            _instance = new SearchUserControlResolver();
                    }
                }

                return _instance;
            }
        }

        private SearchUserControlResolver()
        {
            // This list is changed below by Remove, so whatever the environment hands back loses
            // its platform entry here.
            List<PluginDefinition> pluginDefinitions = EnvironmentManager.Instance.AllPluginDefinitions;
            // Get platform plugin and initialize it first so that the other plugins can override
            // platform provided implementations if necessary.
            PluginDefinition platformPluginDefinition = pluginDefinitions.FirstOrDefault(p => p.Id == CalbeviaSearchAgentPluginId);
            if (platformPluginDefinition != null)
            {
                // Registration overwrites, so whatever registers later wins. Registering the
                // platform plug-in first lets any other plug-in replace its mappings, not the
                // other way round.
                InitializeConfigurationMappings(platformPluginDefinition);
                // Removed so the loop below does not register it a second time and put its
                // mappings back over a third-party override.
                pluginDefinitions.Remove(platformPluginDefinition);
            }

            // After having initialized the platform provided implementations, continue with the rest.
            foreach (PluginDefinition pluginDefinition in pluginDefinitions)
            {
                InitializeConfigurationMappings(pluginDefinition);
            }
        }

        /// <summary>
        /// A definition that is null or exposes no search control plug-ins is skipped silently.
        /// </summary>
        private void InitializeConfigurationMappings(PluginDefinition platformPlugin)
        {
            IEnumerable<SearchUserControlsPlugin> userControlsPlugins = platformPlugin?.SearchUserControlsPlugins;
            if (userControlsPlugins == null)
            {
                return;
            }

            foreach (SearchUserControlsPlugin plugin in userControlsPlugins)
            {
                AddSearchUserControlsPlugin(plugin, true);
            }
        }

        /// <summary>
        /// When two plug-ins claim the same result type or configuration type, overwriteExisting
        /// decides the outcome: true makes the newcomer win, false keeps the earlier one. A null
        /// type list is skipped rather than treated as an error.
        /// </summary>
        private void AddSearchUserControlsPlugin(SearchUserControlsPlugin plugin, bool overwriteExisting)
        {
            if (plugin == null)
            {
                throw new ArgumentNullException("plugin");
            }

            if (plugin.SearchResultUserControlTypes != null)
            {
                foreach (Guid searchResultType in plugin.SearchResultUserControlTypes)
                {
                    if (overwriteExisting || !_searchResultUserControlTypeMappings.ContainsKey(searchResultType))
                    {
                        _searchResultUserControlTypeMappings[searchResultType] = plugin;
                    }
                }
            }

            if (plugin.SearchFilterConfigurationTypes != null)
            {
                foreach (Type filterConfigurationType in plugin.SearchFilterConfigurationTypes)
                {
                    if (overwriteExisting || !_searchFilterConfigurationMappings.ContainsKey(filterConfigurationType))
                    {
                        _searchFilterConfigurationMappings[filterConfigurationType] = plugin;
                    }
                }
            }
        }

        /// <summary>
        /// Late registrations never overwrite, so they cannot displace what was registered at
        /// startup; they only fill in types that nobody claimed yet.
        /// </summary>
        internal void AddSearchUserControlsPlugin(SearchUserControlsPlugin plugin)
        {
            AddSearchUserControlsPlugin(plugin, false);
        }

        /// <summary>
        /// Creates a search result user control based on the specified search result type.
        /// </summary>
        /// <param name="searchResultUserControlType">The search result user control type.</param>
        /// <returns>
        /// A search result user control instance; <c>null</c> if the specified search result user control type is unknown.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Plugin may throw exceptions (of any type) and we do not want to crash because of that.")]
        public SearchResultUserControl CreateSearchResultUserControl(Guid searchResultUserControlType)
        {
            SearchUserControlsPlugin plugin;
            // An unknown type yields null without a log entry. Only failures inside the plug-in
            // are logged.
            if (!_searchResultUserControlTypeMappings.TryGetValue(searchResultUserControlType, out plugin))
            {
                return null;
            }

            try
            {
                SearchResultUserControl control = plugin.CreateSearchResultUserControl(searchResultUserControlType);
                // A null from the plug-in is turned into an exception so it goes through the same
                // logging path as a plug-in that throws.
                if (control == null)
                {
                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Unable to create search result user control for search result type '{0}' using plugin '{1}'", searchResultUserControlType, plugin.Name), "searchResultUserControlType");
                }

                return control;
            }
            catch (Exception ex)
            {
                string caption = string.Format(CultureInfo.CurrentCulture, "{0}.{1}", GetType().Name, "SearchUserControlResolver");
                EnvironmentManager.Instance.Log(true, caption, "Error initializing search result user control from SearchAgentPlugin=\"{0}\" with exception=\"{1}\"", plugin.Name, ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Creates a search filter edit control based on the specified filter configuration.
        /// </summary>
        /// <param name="filterConfiguration">The filter configuration.</param>
        /// <param name="filterValue">The filter value.</param>
        /// <param name="searchScope">The search scope.</param>
        /// <returns>
        /// A search filter edit control instance; <c>null</c> if the specified filter configuration is unknown.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Plugin may throw exceptions (of any type) and we do not want to crash because of that.")]
        [Obsolete("Obsolete method. Use overload instead.")]
        public SearchFilterEditControl CreateSearchFilterEditControl(FilterConfigurationBase filterConfiguration, FilterValueBase filterValue, SearchScope searchScope)
        {
            return CreateSearchFilterEditControl(filterConfiguration, null, filterValue, searchScope);
        }

        /// <summary>
        /// Creates a search filter edit control based on the specified filter configuration.
        /// </summary>
        /// <param name="filterConfiguration">The filter configuration.</param>
        /// <param name="filter">The filter.</param>
        /// <param name="filterValue">The filter value.</param>
        /// <param name="searchScope">The search scope.</param>
        /// <returns>
        /// A search filter edit control instance; <c>null</c> if the specified filter configuration is unknown.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Plugin may throw exceptions (of any type) and we do not want to crash because of that.")]
        public SearchFilterEditControl CreateSearchFilterEditControl(FilterConfigurationBase filterConfiguration, SearchFilter filter, FilterValueBase filterValue, SearchScope searchScope)
        {
            if (filterConfiguration == null)
            {
                return null;
            }

            SearchUserControlsPlugin plugin;
            // The lookup uses the exact runtime type. A subclass of a registered configuration
            // type does not match and gets null.
            if (!_searchFilterConfigurationMappings.TryGetValue(filterConfiguration.GetType(), out plugin))
            {
                return null;
            }

            try
            {
                SearchFilterEditControl control = plugin.CreateSearchFilterEditControl(filterConfiguration);
                if (control == null)
                {
                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Unable to create search filter edit control for filter configuration '{0}' using plugin '{1}'", filterConfiguration.GetType().FullName, plugin.Name), "filterConfiguration");
                }

                // The value and scope are assigned before the configuration is adjusted and set,
                // so the control already has them when it receives its configuration.
                control.FilterValue = filterValue;
                control.SearchScope = searchScope;

                // The configuration passed in is changed in place, not copied. A caller that
                // reuses the same instance will see the adjusted DisplayMode from then on.
                filterConfiguration = AdjustForObsoleteFlags(filterConfiguration, control.SnapToDefaultWidth, filter?.UseInlineEdit ?? false);
                control.FilterConfiguration = filterConfiguration;

                return control;
            }
            catch (Exception ex)
            {
                string caption = string.Format(CultureInfo.CurrentCulture, "{0}.{1}", GetType().Name, "SearchUserControlResolver");
                EnvironmentManager.Instance.Log(true, caption, "Error initializing search filter edit control from SearchAgentPlugin=\"{0}\" with exception=\"{1}\"", plugin.Name, ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Maps two older flags onto DisplayMode. A control with SnapToDefaultWidth false turns the
        /// fixed-width modes into snap-to-parent. An inline-edit filter then turns the in-popup
        /// modes into their inline equivalents. Example: InPopupFixedWidth with both flags active
        /// becomes InPopupSnapToParentWidth, then SnapToParentWidth. The two steps run in this
        /// order, so a filter with both flags always ends in an inline, snapping mode.
        /// </summary>
        private static FilterConfigurationBase AdjustForObsoleteFlags(FilterConfigurationBase filterConfiguration, bool ctrlSnapToDefaultWidth, bool searchFilterUseInlineEdit)
        {
            if (!ctrlSnapToDefaultWidth) // this legacy flag switches modes to non-snapping whenever present
            {
                if (filterConfiguration.DisplayMode == EditControlDisplayMode.FixedWidth)
                {
                    filterConfiguration.DisplayMode = EditControlDisplayMode.SnapToParentWidth;
                }
                else if (filterConfiguration.DisplayMode == EditControlDisplayMode.InPopupFixedWidth)
                {
                    filterConfiguration.DisplayMode = EditControlDisplayMode.InPopupSnapToParentWidth;
                }
            }

            if (searchFilterUseInlineEdit) // this legacy flag switches to inline mode (not in-popup)
            {
                // note: here we let SnapToParentWidth pass through as original SDK was oblivious to that flag
                // the goal here to avoid all in-popup configurations on the SDK side
                if (filterConfiguration.DisplayMode == EditControlDisplayMode.InPopupFixedWidth)
                {
                    filterConfiguration.DisplayMode = EditControlDisplayMode.FixedWidth;
                }
                else if (filterConfiguration.DisplayMode == EditControlDisplayMode.InPopupSnapToParentWidth)
                {
                    filterConfiguration.DisplayMode = EditControlDisplayMode.SnapToParentWidth;
                }
            }

            return filterConfiguration;
        }
    }

    /// <summary>
    /// Search User Control Plugin base class. Needs to be implemented by all custom search result and search filter plug-ins
    /// to be considered by the client application.
    /// </summary>
    public abstract class SearchUserControlsPlugin
    {

        #region ctor

        protected SearchUserControlsPlugin()
        {
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets the unique ID identifying this plug-in.
        /// </summary>
        public abstract Guid Id { get; protected set; }

        /// <summary>
        /// Gets the name for this plug-in as used in the User Interface.
        /// </summary>
        public abstract string Name { get; protected set; }

        /// <summary>
        /// Gets the search result unser control types supported by this plug-in.
        /// </summary>
        public abstract IEnumerable<Guid> SearchResultUserControlTypes { get; protected set; }

        /// <summary>
        /// Gets the search filter configuration types supported by this plug-in.
        /// </summary>
        public abstract IEnumerable<Type> SearchFilterConfigurationTypes { get; protected set; }

        #endregion

        #region Methods

        /// <summary>
        /// Called by the system to create a new instance of the control implementing the specified search result user control type.
        /// </summary>
        /// <param name="searchResultUserControlType">Type of the search result user control.</param>
        /// <returns>
        /// The search result user control instance to be used in the client application.
        /// </returns>
        /// <exception cref="System.ArgumentException">Produce a valid and implemenmentation and throw this exception if the specified control type is not supported.</exception>
        public virtual SearchResultUserControl CreateSearchResultUserControl(Guid searchResultUserControlType)
        {
            return null;
        }

        /// <summary>
        /// Called by the system to create a new instance of the edit control used to configure the specified filter configuration.
        /// </summary>
        /// <param name="filterConfiguration">The filter configuration.</param>
        /// <returns>
        /// The search filter edit control instance to be used in the client application.
        /// </returns>
        /// <exception cref="System.ArgumentException">Produce a valid and implemenmentation and throw this exception if the specified filter configuation is not supported.</exception>
        public virtual SearchFilterEditControl CreateSearchFilterEditControl(FilterConfigurationBase filterConfiguration)
        {
            return null;
        }

        /// <summary>
        /// Called by the system after having loaded the assembly containing the search plug-in but before anyone else uses it.
        /// </summary>
        public virtual void Init()
        {
        }

        /// <summary>
        /// Called by the system right before the client application exits, giving the plug-in a chance to close its communication and release resources.
        /// </summary>
        public virtual void Close()
        {
        }

        #endregion
    }
}

namespace VideoOS.Platform.Search.Results
{
    /// <summary>
    /// Base class for bounding shapes used by search results.
    /// </summary>
    public abstract class BoundingShape
    {
        /// <summary>
        /// The constructor is internal, so only the shape classes in this assembly can derive from
        /// this base.
        /// </summary>
        internal BoundingShape()
        {
        }

        /// <summary>
        /// Gets or sets the line color of the shape adorner.
        /// </summary>
        /// <value>
        /// The line color; <c>null</c> indicates that the bounding shape will not have a border line.
        /// </value>
        public Color? LineColor { get; set; }

        /// <summary>
        /// Gets or sets the fill color of the shape adorner.
        /// </summary>
        /// <value>
        /// The fill color; <c>null</c> indicates that the bounding shape will not have a fill color.
        /// </value>
        public Color? FillColor { get; set; }
    }

    /// <summary>
    /// Rectangle bounding shape.
    /// </summary>
    public sealed class RectangleBoundingShape : BoundingShape
    {
        /// <summary>
        /// Gets or sets the x-coordinate of the left edge of the rectangle.
        /// </summary>
        /// <value>
        /// The x-coordinate.
        /// </value>
        public double X { get; set; }

        /// <summary>
        /// Gets or sets the y-coordinate of the top edge of the rectangle.
        /// </summary>
        /// <value>
        /// The y-coordinate.
        /// </value>
        public double Y { get; set; }

        /// <summary>
        /// Gets or sets the width of the rectangle.
        /// </summary>
        /// <value>
        /// The width.
        /// </value>
        public double Width { get; set; }

        /// <summary>
        /// Gets or sets the height of the rectangle.
        /// </summary>
        /// <value>
        /// The height.
        /// </value>
        public double Height { get; set; }
    }

    /// <summary>
    /// Ellipse bounding shape.
    /// </summary>
    public sealed class EllipseBoundingShape : BoundingShape
    {
        /// <summary>
        /// Gets or sets the x-coordinate of the left edge of the rectangle defining the ellipse.
        /// </summary>
        /// <value>
        /// The x-coordinate.
        /// </value>
        public double X { get; set; }

        /// <summary>
        /// Gets or sets the y-coordinate of the top edge of the rectangle defining the ellipse.
        /// </summary>
        /// <value>
        /// The y-coordinate.
        /// </value>
        public double Y { get; set; }

        /// <summary>
        /// Gets or sets the width (x-radius doubled) of the rectangle defining the ellipse.
        /// </summary>
        /// <value>
        /// The width.
        /// </value>
        public double Width { get; set; }

        /// <summary>
        /// Gets or sets the height (y-radius doubled) of the rectangle defining the ellipse.
        /// </summary>
        /// <value>
        /// The height.
        /// </value>
        public double Height { get; set; }
    }

    /// <summary>
    /// Polygon bounding shape.
    /// </summary>
    public sealed class PolygonBoundingShape : BoundingShape
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PolygonBoundingShape"/> class.
        /// </summary>
        public PolygonBoundingShape()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PolygonBoundingShape"/> class.
        /// </summary>
        /// <param name="points">The points.</param>
        /// <exception cref="System.ArgumentNullException">if <paramref name="points" /> is <c>null</c>.</exception>
        public PolygonBoundingShape(IEnumerable<Point> points)
        {
            // A null sequence throws. An empty sequence gives a polygon with no points.
            if (points == null)
            {
                throw new ArgumentNullException("points");
            }

            foreach (Point point in points)
            {
                Points.Add(point);
            }
        }

        /// <summary>
        /// Gets the points that defines the polygon.
        /// </summary>
        /// <value>
        /// The points.
        /// </value>
        public ICollection<Point> Points { get; } = new Collection<Point>();
    }

    /// <summary>
    /// Name and value pair shown for a search result. Value is never null.
    /// </summary>
    [DebuggerDisplay("{Title}:{Value}")]
    public sealed class ResultProperty
    {
        public string Title { get; }

        public string Value { get; }

        public DateTime DateTimeValue { get; }

        public ResultProperty(string title, string value)
        {
            if (string.IsNullOrEmpty(title))
            {
                throw new ArgumentNullDRARIVELException(nameof(title));
            }

            Title = title;
            // A null value is stored as an empty string, so readers never have to check for null.
            Value = value ?? string.Empty;
        }

        public ResultProperty(string title, DateTime value)
        {
            if (string.IsNullOrEmpty(title))
            {
                throw new ArgumentNullDRARIVELException(nameof(title));
            }

            // Only non-default UTC times are accepted. Value holds the display text in the
            // client's selected time zone and current culture, while DateTimeValue keeps the UTC
            // original.
            if (value == default(DateTime) || value.Kind != DateTimeKind.Utc)
            {
                throw new ArgumentDRARIVELException("DateTime value cannot be empty and must be Utc.");
            }

            Title = title;
            DateTimeValue = value;
            Value = TimeZoneInfo.ConvertTime(DateTimeValue, ClientControl.Instance.SelectedTimeZoneInfo).ToString("G", CultureInfo.CurrentCulture);
        }
    }

    /// <summary>
    /// Helper class defining GUIDs used to identify built-in search result user controls.
    /// </summary>
    public static class SearchResultUserControlTypes
    {
        public static readonly Guid Video = new Guid("47DD7B53-18D2-4141-B51D-6B7CCE9C5622");
    }

}

namespace VideoOS.Platform.Search.FilterValues
{
    /// <summary>
    /// Represents a boolean filter value.
    /// </summary>
    public class BoolFilterValue : FilterValueBase
    {
        private bool _value;

        /// <summary>
        /// Gets or sets the value of the filter.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        public bool Value
        {
            get { return _value; }
            set
            {
                // Setting the value it already has raises no Changed event. The same rule holds
                // for every setter in these value classes.
                if (Equals(_value, value))
                {
                    return;
                }

                _value = value;
                FireChangedEvent();
            }
        }

        // Undocumented on purpose - subclasses should always provide an implementation
        /// <inheritdoc />
        public override string FallbackDisplayValue()
        {
            return Value.ToString(CultureInfo.CurrentCulture);
        }

        // Undocumented on purpose - subclasses should always provide an implementation
        /// <inheritdoc />
        public override string Serialize()
        {
            // bool formatting does not depend on culture, so this produces "True" or "False",
            // which bool.TryParse reads back.
            return string.Format(CultureInfo.CurrentCulture, "{0}", Value);
        }

        // Undocumented on purpose - subclasses should always provide an implementation
        /// <inheritdoc />
        public override bool Deserialize(string data)
        {
            if (bool.TryParse(data, out bool result))
            {
                Value = result;
                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// Represents a double filter value.
    /// </summary>
    public class DoubleFilterValue : FilterValueBase
    {
        private double _value;

        /// <summary>
        /// Gets or sets the value of the filter.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        public double Value
        {
            get { return _value; }
            set
            {
                if (Equals(_value, value))
                {
                    return;
                }

                _value = value;
                FireChangedEvent();
            }
        }

        // Undocumented on purpose - subclasses should always provide an implementation
        /// <inheritdoc />
        public override string FallbackDisplayValue()
        {
            return string.Format(CultureInfo.CurrentCulture, "{0:F3}", Value);
        }

        // Undocumented on purpose - subclasses should always provide an implementation
        /// <inheritdoc />
        public override string Serialize()
        {
            // Invariant culture, so a value saved under one locale parses under another.
            // FallbackDisplayValue, by contrast, is meant for display and uses the current
            // culture.
            return Value.ToString(CultureInfo.InvariantCulture);
        }

        // Undocumented on purpose - subclasses should always provide an implementation
        /// <inheritdoc />
        public override bool Deserialize(string data)
        {
            if (double.TryParse(data, NumberStyles.Number, CultureInfo.InvariantCulture, out double result))
            {
                Value = result;
                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// Represents a double range filter value.
    /// </summary>
    public class DoubleRangeFilterValue : FilterValueBase
    {
        private double _high;
        private double _low;
        /// <summary>
        /// Control character used as separator, chosen so it cannot appear in an
        /// invariant-formatted number. Example: Low 1.5 and High 10 serialize as "1.5", then the
        /// separator, then "10".
        /// </summary>
        private const char _separator = '\u001b';

        /// <summary>
        /// Gets or sets the upper value of the range.
        /// </summary>
        /// <value>
        /// The high value.
        /// </value>
        public double High
        {
            get { return _high; }
            set
            {
                if (Equals(_high, value))
                {
                    return;
                }

                _high = value;
                FireChangedEvent();
            }
        }

        /// <summary>
        /// Gets or sets the lower value of the range.
        /// </summary>
        /// <value>
        /// The low value.
        /// </value>
        public double Low
        {
            get { return _low; }
            set
            {
                if (Equals(_low, value))
                {
                    return;
                }

                _low = value;
                FireChangedEvent();
            }
        }

        // Undocumented on purpose - subclasses should always provide an implementation
        /// <inheritdoc />
        public override string FallbackDisplayValue()
        {
            return string.Format(CultureInfo.CurrentCulture, "{0:F3} - {1:F3}", Low, High);
        }

        // Undocumented on purpose - subclasses should always provide an implementation
        /// <inheritdoc />
        public override string Serialize()
        {
            return Low.ToString(CultureInfo.InvariantCulture) + _separator + High.ToString(CultureInfo.InvariantCulture);
        }

        // Undocumented on purpose - subclasses should always provide an implementation
        /// <inheritdoc />
        public override bool Deserialize(string data)
        {
            if (string.IsNullOrWhiteSpace(data))
            {
                return false;
            }

            string[] splitted = data.Split(new[] { _separator }, StringSplitOptions.None);
            // Exactly two parts must both parse; otherwise false is returned and the current
            // values stay as they were.
            if (splitted.Length == 2 &&
                double.TryParse(splitted[0], NumberStyles.Number, CultureInfo.InvariantCulture, out double tempLow) &&
                double.TryParse(splitted[1], NumberStyles.Number, CultureInfo.InvariantCulture, out double tempHigh))
            {
                // Both fields are set directly so that a successful load raises exactly one
                // Changed event instead of one per bound. Low is not checked against High.
                _low = tempLow;
                _high = tempHigh;
                FireChangedEvent();
                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// Contains the filter value.
    /// </summary>
    public abstract class FilterValueBase
    {
        /// <summary>
        /// Implementations should return a default value for the implementation.
        /// </summary>
        /// <returns>
        /// A default value for the implementation.
        /// </returns>
        public abstract string FallbackDisplayValue();

        /// <summary>
        /// Implementations should create a string containing the value of the instance.
        /// </summary>
        /// <returns>
        /// A string containing the value of the instance.
        /// </returns>
        public abstract string Serialize();

        /// <summary>
        /// Implementations should assign the value of the instance using the provided string.
        /// </summary>
        /// <param name="data">
        /// A string containing a value to be assigned to the instance.
        /// </param>
        /// <returns>
        /// True if assignment succeeded; false otherwise.
        /// </returns>
        public abstract bool Deserialize(string data);

        /// <summary>
        /// Owning filter. It can be set only from inside this assembly.
        /// </summary>
        internal SearchFilter SearchFilter
        {
            get; set;
        }

        /// <summary>
        /// Occurs when the value has been changed.
        /// </summary>
        /// <remarks>
        /// Implementations are responsible for raising this event when the wrapped value is changed.
        /// This notifies consumers that something has changed and the new value can be fetched.
        /// </remarks>
        public event EventHandler Changed;

        /// <summary>
        /// will fire the changed event with 'empty' arguments.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate", Justification = "This enables the event to be fired from subclasses.")]
        protected void FireChangedEvent()
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Represents a region selection filter value.
    /// </summary>
    public class RegionSelectionFilterValue : FilterValueBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RegionSelectionFilterValue"/> class.
        /// </summary>
        public RegionSelectionFilterValue()
        {
            // Subscribing to the collection lets this value raise Changed for added and removed
            // selections, and also for Mask edits on each selection.
            ObservableCollection<RegionSelection> nonReadOnlySelections = new ObservableCollection<RegionSelection>();
            nonReadOnlySelections.CollectionChanged += SelectionsOnCollectionChanged;
            Selections = nonReadOnlySelections;
        }

        /// <summary>
        /// Gets the region selections.
        /// </summary>
        public ICollection<RegionSelection> Selections { get; }

        private void SelectionsOnCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Only Add and Remove reattach handlers. Reset, which Clear raises, and Replace leave
            // the handlers on the old items, but Changed is still fired below.
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
            {
                foreach (RegionSelection addedSelection in e.NewItems)
                {
                    addedSelection.Changed += RegionSelectionOnChanged;
                }
            }

            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
            {
                foreach (RegionSelection removedSelection in e.OldItems)
                {
                    removedSelection.Changed -= RegionSelectionOnChanged;
                }
            }

            FireChangedEvent();
        }

        private void RegionSelectionOnChanged(object sender, EventArgs e)
        {
            FireChangedEvent();
        }

        // Undocumented on purpose - subclasses should always provide an implementation
        /// <inheritdoc />
        public override string FallbackDisplayValue()
        {
            return string.Format(CultureInfo.CurrentCulture, "{0}", Selections.Count);
        }

        [SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times")]
        // Undocumented on purpose - subclasses should always provide an implementation
        /// <inheritdoc />
        public override string Serialize()
        {
            XmlWriterSettings settings = new XmlWriterSettings() { Indent = true, OmitXmlDeclaration = true };
            using (StringWriter stringWriter = new StringWriter(CultureInfo.InvariantCulture))
            using (XmlWriter writer = XmlWriter.Create(stringWriter, settings))
            {
                // Serialize the config.
                writer.WriteStartElement("RegionSelectionFilterValue"); // Root tag

                writer.WriteStartElement("RegionSelections"); // Start of list tag

                foreach (RegionSelection selection in Selections)
                {
                    // Selections without an item or FQID are left out of the output without
                    // notice, so the round trip drops them.
                    if (selection.Item?.FQID != null)
                    {
                        writer.WriteStartElement("RegionSelection"); // Region selection tag

                        selection.Item.FQID.Serialize(writer);

                        writer.WriteStartElement("Size");
                        writer.WriteAttributeString("Width", selection.Size.Width.ToString(CultureInfo.InvariantCulture));
                        writer.WriteAttributeString("Height", selection.Size.Height.ToString(CultureInfo.InvariantCulture));
                        writer.WriteEndElement();
                        writer.WriteElementString("Mask", selection.Mask);

                        writer.WriteEndElement(); // Region selection tag end
                    }
                }

                writer.WriteEndElement(); // End of list tag

                writer.WriteEndElement(); // End of root tag

                writer.Flush();

                return stringWriter.ToString();
            }
        }

        // Undocumented on purpose - subclasses should always provide an implementation
        /// <inheritdoc />
        [SuppressMessage("Microsoft.Design", "CA1031: Catch a more specific exception.",
            Justification = "Deserialization does not assume recovery. Thus any exception leads to bail out.")]
        public override bool Deserialize(string data)
        {
            // Malformed XML throws here, outside the per-element try, so invalid text raises an
            // exception instead of returning false.
            XmlDocument loadedData = new XmlDocument();
            loadedData.LoadXml(data);

            XmlNodeList selections = loadedData.SelectNodes("RegionSelectionFilterValue/RegionSelections/RegionSelection");

            // Loaded selections are appended to the existing ones, not used to replace them. A
            // failure partway leaves the selections added before it in place.
            foreach (XmlElement element in selections)
            {
                try
                {
                    RegionSelection selection = new RegionSelection();

                    selection.Item = Configuration.Instance.GetItem(new FQID(element["FQID"].OuterXml));

                    // An item that no longer resolves makes the whole load fail, not just this one
                    // entry.
                    if (selection.Item == null)
                    {
                        return false;
                    }

                    selection.Mask = element["Mask"].InnerText;

                    XmlAttributeCollection att = element["Size"].Attributes;

                    int width = int.Parse(att["Width"].Value, CultureInfo.InvariantCulture);
                    int height = int.Parse(att["Height"].Value, CultureInfo.InvariantCulture);
                    selection.Size = new System.Drawing.Size(width, height);

                    Selections.Add(selection);
                }
                catch
                {
                    return false;
                }
            }

            return true;
        }
    }

    /// <summary>
    /// Represents a selection that can be assigned to a <see cref="RegionSelectionFilterValue"/>.
    /// </summary>
    public class RegionSelection
    {
        private string _mask;

        /// <summary>
        /// Gets or sets the item.
        /// </summary>
        /// <value>
        /// The item.
        /// </value>
        public Item Item { get; set; }

        /// <summary>
        /// Gets or sets the size.
        /// </summary>
        /// <value>
        /// The size.
        /// </value>
        public System.Drawing.Size Size { get; set; }

        /// <summary>
        /// Gets or sets the mask.
        /// </summary>
        /// <value>
        /// The mask.
        /// </value>
        public string Mask
        {
            get { return _mask; }
            set
            {
                if (Equals(_mask, value))
                {
                    return;
                }

                _mask = value;
                FireChangedEvent();
            }
        }

        internal event EventHandler Changed;

        private void FireChangedEvent()
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Represents a selection filter value.
    /// </summary>
    public class SelectionFilterValue : FilterValueBase
    {
        /// <summary>
        /// Separator between GUIDs in the serialized list. It does not occur in Guid text.
        /// </summary>
        private const char _separator = '\u001b';
        private List<Guid> _selectedIds = new List<Guid>();

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectionFilterValue"/> class.
        /// </summary>
        public SelectionFilterValue()
        {
            SelectedIds = new ReadOnlyCollection<Guid>(_selectedIds);
        }

        /// <summary>
        /// Gets the selected ids.
        /// </summary>
        public IReadOnlyCollection<Guid> SelectedIds { get; }

        // Undocumented on purpose - subclasses should always provide an implementation
        /// <inheritdoc />
        public override string FallbackDisplayValue()
        {
            return string.Format(CultureInfo.CurrentCulture, VideoOS.Platform.Resources.Strings.SelectionFilterValueFallbackDisplayValue, SelectedIds.Count);
        }

        /// <summary>
        /// Replaces the selected ids with the specified ids.
        /// </summary>
        /// <param name="selectedIds">The ids to select; <c>null</c> clears the selection.</param>
        public void SetSelectedIds(IEnumerable<Guid> selectedIds)
        {
            // The sets are compared, not the sequences. Reordering the same ids, or changing only
            // the count of duplicates, does not replace the stored list and raises no Changed
            // event.
            List<Guid> newIds = selectedIds != null ? selectedIds.ToList() : Enumerable.Empty<Guid>().ToList();
            if (_selectedIds.Except(newIds).Any() || newIds.Except(_selectedIds).Any())
            {
                _selectedIds.Clear();
                _selectedIds.AddRange(newIds);
                FireChangedEvent();
            }
        }

        // Undocumented on purpose - subclasses should always provide an implementation
        /// <inheritdoc />
        public override string Serialize()
        {
            return string.Join(_separator.ToString(), SelectedIds.Select(id => id.ToString()).ToList());
        }

        // Undocumented on purpose - subclasses should always provide an implementation
        /// <inheritdoc />
        public override bool Deserialize(string data)
        {
            // An empty string is rejected, so an empty selection, which serializes to "", cannot
            // be loaded back through this method.
            if (string.IsNullOrWhiteSpace(data))
            {
                return false;
            }

            string[] splitted = data.Split(new[] { _separator }, StringSplitOptions.None);
            List<Guid> ids = new List<Guid>(splitted.Length);
            foreach (string part in splitted)
            {
                // One GUID that fails to parse rejects the whole string, and the current selection
                // is kept.
                if (Guid.TryParse(part, out Guid id))
                {
                    ids.Add(id);
                }
                else
                {
                    return false;
                }
            }

            SetSelectedIds(ids);
            return true;
        }
    }

    /// <summary>
    /// Represents a string filter value.
    /// </summary>
    public class StringFilterValue : FilterValueBase
    {
        private string _text = string.Empty;

        /// <summary>
        /// Gets or sets the text value of the filter.
        /// </summary>
        /// <value>
        /// The text value.
        /// </value>
        public string Text
        {
            get { return _text; }
            set
            {
                // Null is rejected so Text is never null. It starts out empty.
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                if (Equals(_text, value))
                {
                    return;
                }

                _text = value;
                FireChangedEvent();
            }
        }

        // Undocumented on purpose - subclasses should always provide an implementation
        /// <inheritdoc />
        public override string FallbackDisplayValue()
        {
            return string.Format(CultureInfo.CurrentCulture, "{0}", Text);
        }

        // Undocumented on purpose - subclasses should always provide an implementation
        /// <inheritdoc />
        public override string Serialize()
        {
            return Text;
        }

        // Undocumented on purpose - subclasses should always provide an implementation
        /// <inheritdoc />
        public override bool Deserialize(string data)
        {
            // Any non-null string is accepted, including an empty one. Only null fails.
            if (data == null)
            {
                return false;
            }

            Text = data;
            return true;
        }
    }


}

namespace VideoOS.Platform.Search.FilterValues.Standard
{
    [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "PersonAge", Justification = "The prefix Person is simply to point out the category. Thus this is the age filter in the person group.")]
    public class PersonAgeFilterValue
    {
        public int MinimumAge { get; internal set; }
        public int MaximumAge { get; internal set; }
    }

    public class PersonGenderFilterValue
    {
        public enum Gender
        {
            Female,
            Male
        }

        public IEnumerable<Gender> Genders { get; internal set; }
    }

    public class VehicleColorFilterValue
    {
        public IEnumerable<Color> Colors { get; internal set; }
    }

    public class VehicleLicensePlateFilterValue
    {
        public string LicensePlate { get; internal set; }
    }
}

namespace VideoOS.Platform.Search.FilterConfigurations
{
    /// <summary>
    /// Represents a checkbox filter configuration.
    /// </summary>
    public sealed class CheckBoxFilterConfiguration : FilterConfigurationBase
    {
        /// <summary>
        /// Gets or sets the text for the check box.
        /// </summary>
        /// <value>
        /// The check box text value.
        /// </value>
        public string CheckBoxTextValue { get; set; }
    }

    /// <summary>
    /// Defines the base functionality of a filter configuration.
    /// </summary>
    public abstract class FilterConfigurationBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FilterConfigurationBase"/> class.
        /// </summary>
        protected FilterConfigurationBase()
        {
        }

        /// <summary>
        /// Gets or sets the display mode for the filter.
        /// </summary>
        public EditControlDisplayMode DisplayMode { get; set; } = EditControlDisplayMode.InPopupSnapToParentWidth;
    }

    /// <summary>
    /// Represents a list selection filter configuration.
    /// </summary>
    public sealed class ListSelectionFilterConfiguration : FilterConfigurationBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ListSelectionFilterConfiguration"/> class.
        /// </summary>
        public ListSelectionFilterConfiguration()
        {
        }

        /// <summary>
        /// Gets or sets the selection options. Key specifies identity while Value controls what is presented to the user.
        /// </summary>
        /// <value>
        /// The items.
        /// </value>
        public Dictionary<Guid, string> Items { get; } = new Dictionary<Guid, string>();

        /// <summary>
        /// Gets or sets the text to be displayed in the search box when search text is empty.
        /// </summary>
        public string SearchBoxWatermark { get; set; }
    }

    /// <summary>
    /// Represents a range slider filter configuration.
    /// </summary>
    public sealed class RangeSliderFilterConfiguration : FilterConfigurationBase
    {
        /// <summary>
        /// Gets or sets the minimum value of the filter.
        /// </summary>
        /// <value>
        /// The minimum value of the slider.
        /// </value>
        public double Minimum { get; set; }

        /// <summary>
        /// Gets or sets the presented (left) minimum value of the filter.
        /// </summary>
        /// <value>
        /// The minimum visible value of the slider.
        /// </value>
        public double RangeMin { get; set; }

        /// <summary>
        /// Gets or sets the maximum value of the filter.
        /// </summary>
        /// <value>
        /// The maximum value of the slider.
        /// </value>
        public double Maximum { get; set; } = 100;

        /// <summary>
        /// Gets or sets the presented (right) maximum value of the filter.
        /// </summary>
        /// <value>
        /// The maximum visible value of the slider.
        /// </value>
        public double RangeMax { get; set; } = 100;

        /// <summary>
        /// Gets or sets the step size of the slider.
        /// </summary>
        /// <value>
        /// The step size.
        /// </value>
        public double StepSize { get; set; } = 1;
    }

    /// <summary>
    /// Represents a region selection filter configuration.
    /// </summary>
    public sealed class RegionSelectionFilterConfiguration : FilterConfigurationBase
    {
        /// <summary>
        /// Gets or sets value for the maximum number of region selections that can be added.
        /// </summary>
        /// <value>
        /// The max selections.
        /// </value>
        public int MaximumRegionsAllowed { get; set; } = int.MaxValue;

        /// <summary>
        /// Gets or sets the maximum regions reached warning.
        /// </summary>
        /// <value>
        /// The maximum regions reached warning.
        /// </value>
        public string MaximumRegionsReachedWarning { get; set; }

        /// <summary>
        /// Gets or sets the header text.
        /// </summary>
        /// <value>
        /// The header text.
        /// </value>
        public string HeaderText { get; set; }

        /// <summary>
        /// Gets or sets the hint text.
        ///  </summary>
        public string HintText { get; set; }
    }

    /// <summary>
    /// Represents a slider filter configuration.
    /// </summary>
    public sealed class SliderFilterConfiguration : FilterConfigurationBase
    {
        /// <summary>
        /// Gets or sets the minimum value of the filter.
        /// </summary>
        /// <value>
        /// The minimum value of the slider.
        /// </value>
        public double Minimum { get; set; }

        /// <summary>
        /// Gets or sets the maximum value of the filter.
        /// </summary>
        /// <value>
        /// The maximum value of the slider.
        /// </value>
        public double Maximum { get; set; } = 100;

        /// <summary>
        /// Gets or sets the step size of the slider.
        /// </summary>
        /// <value>
        /// The step size.
        /// </value>
        public double StepSize { get; set; } = 1;
    }

    /// <summary>
    /// Represents a TextBox filter configuration.
    /// </summary>
    public sealed class TextBoxFilterConfiguration : FilterConfigurationBase
    {
        /// <summary>
        /// Gets or sets the max length.
        /// </summary>
        /// <value>
        /// The max length.
        /// </value>
        public int MaxLength { get; set; } = int.MaxValue;

        /// <summary>
        /// Gets or sets the watermark.
        /// </summary>
        /// <value>
        /// The watermark.
        /// </value>
        public string Watermark { get; set; } = string.Empty;
    }
}

#pragma warning restore 1591
