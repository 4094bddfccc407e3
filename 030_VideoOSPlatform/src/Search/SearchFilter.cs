using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Windows.Controls;
using VideoOS.Platform.Search.FilterConfigurations;
using VideoOS.Platform.Search.FilterValues;

namespace VideoOS.Platform.Search
{
    /// <summary>
    /// A filter that the users can execute searches with.
    /// </summary>
    public abstract class SearchFilter
    {
        /// <summary>
        /// Empty constructor to make constructor documentation recognized by the compiler
        /// </summary>
        protected SearchFilter()
        {
        }

        /// <summary>
        /// The UI component that the users can edit filter values with.
        /// </summary>
        /// <returns>A component that can be added to the visual tree - never <c>null</c>.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "The derived implementations of this method may contain quite a bit of logic, thus we keep a method rather than a property.")]
        public abstract FilterConfigurationBase GetFilterConfiguration();

        /// <summary>
        /// Create a new <see cref="FilterValueBase"/> instance that <i>cannot</i> be <c>null</c>.
        /// </summary>
        /// <returns>A value that allow multiple filter values to be submitted to the search agent.</returns>
        public abstract FilterValueBase CreateValue();

        /// <summary>
        /// <para>An unique ID that identifies this <see cref="SearchFilter"/> instance.</para>
        /// <para>Defaults to <see cref="Guid.Empty"/>.</para>
        /// </summary>
        public Guid Id { get; set; } = Guid.Empty;

        /// <summary>
        /// <para>The name of this filter, or <see cref="string.Empty"/> if no name has been set.</para>
        /// <para>Defaults to <see cref="string.Empty"/></para>
        /// </summary>
        public string Name { get; set; } = string.Empty;

        /// <summary>
        /// The description of this filter, or <see cref="string.Empty"/> if no description has been set.
        /// <para>Defaults to <see cref="string.Empty"/>.</para>
        /// </summary>
        public string Description { get; set; } = string.Empty;

        /// <summary>
        /// Determines if this filter can hold multiple values simultaneously.
        /// <para>In other words, the filter UI is allowed to offer the end user to fill-in multiple criteria at once.</para>
        /// </summary>
        public bool MultipleValuesAllowed { get; set; }

        /// <summary>
        /// When set to <c>true</c>, this indicates that the filter edit control will have the inline presentation style.
        /// <para>Deprecated, use the FilterConfiguration.DisplayMode-property.</para>
        /// </summary>
        [Obsolete("Obsolete member. Please set the DisplayMode-property in the return value of the GetFilterConfiguration().")]
        public bool UseInlineEdit { get; set; }

        /// <summary>
        /// Determines if this filter uses a scope-based search model.
        /// </summary>
        /// <remarks>
        /// <para>Defaults to <c>false</c>.</para>
        /// </remarks>
        public bool UsesScopeItems { get; set; }

        /// <summary>
        /// Checks if the specified <paramref name="value"/> indicates an empty filter.
        /// <para>Derived classes can override this to implement their custom checking logic.</para>
        /// </summary>
        /// <param name="value">The <see cref="FilterValueBase"/> derived class to check.</param>
        /// <returns><c>True</c> if the specified <paramref name="value"/> is in a state such that it indicates a filter with no values; otherwise <c>false</c>.</returns>
        public virtual bool IsEmptyValue(FilterValueBase value)
        {
            // The checks run in order and the first matching value type decides; a value of any
            // other type, including null, reaches the final return and is reported as not empty.
            if (value is StringFilterValue stringFilterValue)
            {
                // Text made only of whitespace counts as empty, so a filter whose text holds just
                // spaces is not treated as a criterion.
                return string.IsNullOrWhiteSpace(stringFilterValue.Text);
            }

            // A range value counts as empty only when the configuration is a range slider, because
            // only then are there bounds to compare against; a range checked against any other
            // configuration falls through and is treated as holding a value.
            if ((value is DoubleRangeFilterValue doubleRangeFilterValue) && (this.GetFilterConfiguration() is RangeSliderFilterConfiguration rangeSliderFilterConfiguration))
            {
                // Both ends must sit within 0.0001 of the slider bounds, so a range left at its
                // full extent means no restriction. With Minimum 0 and Maximum 100, a value of
                // 0.00005 to 100 is empty, while 0.5 to 100 is not.
                return Math.Abs(doubleRangeFilterValue.Low - rangeSliderFilterConfiguration.Minimum) < 0.0001 && Math.Abs(doubleRangeFilterValue.High - rangeSliderFilterConfiguration.Maximum) < 0.0001;
            }

            if (value is SelectionFilterValue selectionFilterValue)
            {
                // An empty selection means nothing is restricted; any selected ID, even one, makes
                // the value non-empty.
                return !selectionFilterValue.SelectedIds.Any();
            }

            // Value types that are not recognised above are treated as holding a value, so derived
            // filters with custom value types must override this method to report emptiness.
            return false;
        }

        /// <summary>
        /// Gets the filter value as text for the UI representation.
        /// <para>Derived classes can override this to make a custom text representation, e.g. for culture.</para>
        /// </summary>
        /// <param name="value">The <see cref="FilterValueBase"/> derived class to convert into a string.</param>
        /// <returns>The specified <paramref name="value"/> as a UI-suitable string representation.</returns>
        public virtual string GetDisplayValue(FilterValueBase value)
        {
            // Unlike IsEmptyValue, this method rejects null outright rather than falling back to a
            // default answer.
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            // The default text comes from the value itself; derived filters override this method
            // to give culture-specific formatting.
            return value.FallbackDisplayValue();
        }

        /// <summary>
        /// Reset filter value after use. The client application will invoke this method so the filter can restore values, e.g. when the filter uses background images.
        /// </summary>
        /// <param name="value">Filter value that the client application is done using. Should be one created by <see cref="CreateValue"/></param>
        public abstract void ResetValue(FilterValueBase value);
    }

    /// <summary>
    /// A collection of <see cref="SearchFilter"/>s that share a common <see cref="Name"/>, <see cref="Icon"/> and <see cref="Filters"/>.
    /// </summary>
    public abstract class SearchFilterCategory
    {
        /// <summary>
        /// Gets the name of this <see cref="SearchFilterCategory"/> instance.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Gets the search agent plug-in ID for this <see cref="VideoOS.Platform.Search.SearchFilterCategory"/> instance.
        /// </summary>
        public Guid SearchAgentPluginId { get; internal set; }

        /// <summary>
        /// The icon of this <see cref="SearchFilterCategory"/>, or <c>null</c> when undefined.
        /// </summary>
        public Icon Icon { get; }

        /// <summary>
        /// The icon source of this <see cref="SearchFilterCategory"/>, or <c>null</c> when undefined.
        /// </summary>
        public VideoOS.Platform.UI.Controls.VideoOSIconSourceBase IconSource { get; }

        /// <summary>
        /// Gets the <see cref="VideoOS.Platform.Search.SearchFilter"/>s as defined by this <see cref="VideoOS.Platform.Search.SearchFilterCategory"/>.
        /// </summary>
        public IEnumerable<SearchFilter> Filters { get; }

        /// <summary>
        /// Creates a new <see cref="SearchFilterCategory"/> instance.
        /// </summary>
        /// <param name="name">The name of this <see cref="SearchFilterCategory"/> instance. Must no be <c>null</c> or empty.</param>
        /// <param name="icon">The icon of this <see cref="SearchFilterCategory"/> - if not <c>null</c>.</param>
        /// <param name="filters">The <see cref="SearchFilter"/>s that this category should contain - if not <c>null</c>.</param>
        /// <exception cref="ArgumentException">The specified <paramref name="name"/> is <c>null</c> or empty.</exception>
        protected SearchFilterCategory(string name, Icon icon, IEnumerable<SearchFilter> filters)
        {
            // Whitespace-only names are rejected as well, which is stricter than the null-or-empty
            // rule stated in the documentation.
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new ArgumentException("Cannot be null or empty", nameof(name));
            }

            this.Name = name;
            // The icon may be null and is stored unchanged.
            this.Icon = icon;
            // A null filter list becomes an empty sequence, so callers can enumerate Filters
            // without a null check; a non-null sequence is kept as given, not copied.
            this.Filters = filters ?? Enumerable.Empty<SearchFilter>();
        }

        /// <summary>
        /// Creates a new <see cref="SearchFilterCategory"/> instance with an icon source instead of an icon.
        /// </summary>
        protected SearchFilterCategory(string name, VideoOS.Platform.UI.Controls.VideoOSIconSourceBase iconSource, IEnumerable<SearchFilter> filters)
            : this(name, (Icon)null, filters)
        {
            this.IconSource = iconSource;
        }
    }

    /// <summary>
    /// A UI component that can be shown in a <see cref="SearchFilter"/> UI presentation.
    /// </summary>
    public abstract class SearchFilterEditControl : UserControl
    {
        /// <summary>
        /// When set to <c>true</c>, this signals that the control should fill the available horizontal space.
        /// <para>Defaults to <c>true</c>.</para>
        /// </summary>
        [Obsolete("Obsolete member. Please use the FilterConfiguration.DisplayMode-property instead.")]
        public bool SnapToDefaultWidth { get; set; } = true;

        /// <summary>
        /// Gets the search filter value created by the plugin as returned by
        /// <see cref="VideoOS.Platform.Search.SearchFilter.CreateValue()"/>.
        /// </summary>
        public FilterValues.FilterValueBase FilterValue { get; internal set; }

        /// <summary>
        /// Gets the search scope of the control, for filter controls where the search scope is exposed.
        /// </summary>
        public SearchScope SearchScope { get; internal set; }

        /// <summary>
        /// Gets the filter configuration associated with this edit control.
        /// </summary>
        public FilterConfigurationBase FilterConfiguration { get; internal set; }

        /// <summary>
        /// Invoked when the filter edit control is about to be created and initiated.
        /// </summary>
        public virtual void Init()
        {
        }

        /// <summary>
        /// Invoked when the filter edit control is being closed and is about to be disposed.
        /// </summary>
        public virtual void Close()
        {
        }
    }

}
