/*
 * Builds the vehicle search filter category from two shared standard filters, color and license
 * plate, plus any custom filters. Both constructors, one taking an Icon and one an icon source,
 * pass the flags and custom filters through ResolveSearchFilters to the base class. The color
 * filter keeps its eight choices in the static Colors list, which feeds the selection
 * configuration, the display text, the id-to-Color conversion and the public
 * VehicleColorSearchFilterColors dictionary. The static GetColorFilterValues and
 * GetLicensePlateFilterValue helpers turn the values a SearchCriteria holds for the shared filter
 * instances into typed VehicleColorFilterValue and VehicleLicensePlateFilterValue objects.
 */
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Media;
using VideoOS.Platform.Resources;
using VideoOS.Platform.Search.FilterConfigurations;
using VideoOS.Platform.Search.FilterValues;
using VideoOS.Platform.Search.FilterValues.Standard;
using Color = System.Windows.Media.Color;
using MediaColors = System.Windows.Media.Colors;

namespace VideoOS.Platform.Search.FilterCategories
{
    /// <summary>
    /// A <see cref="SearchFilterCategory"/> for vehicle search.
    /// </summary>
    public sealed class VehicleSearchFilterCategory : SearchFilterCategory
    {
        /// <summary>
        /// Gets the color simple name.
        /// </summary>
        public static string ColorSearchFilterName
        {
            get { return Strings.VehicleColorSearchFilter_Name; }
        }

        /// <summary>
        /// The vehicle colors by id, each with its name and color.
        /// </summary>
        public static IDictionary<Guid, (string name, Color color)> VehicleColorSearchFilterColors
        {
            // A new dictionary is built on every get, so changes to it do not reach Colors; each
            // entry maps an id to its display name and Color as a named tuple. ToDictionary would
            // throw on a duplicate id, and the ids in Colors are distinct.
            get { return VehicleColorSearchFilter.Colors.ToDictionary(c => c.Item1, c => (c.Item2, c.Item3)); }
        }

        /// <summary>
        /// Gets the license plate simple name.
        /// </summary>
        public static string LicensePlateSearchFilterName
        {
            get { return Strings.VehicleLicensePlateSearchFilter_Name; }
        }

        /// <summary>
        /// Color filter: a searchable list selection over Colors, whose values are
        /// SelectionFilterValue holding the ids of the chosen colors.
        /// </summary>
        internal class VehicleColorSearchFilter : SearchFilter
        {
            /// <summary>
            /// Each entry is an id, its display name from Strings and a System.Windows.Media color;
            /// assigned once by the static constructor.
            /// </summary>
            internal static readonly List<Tuple<Guid, string, Color>> Colors;

            /// <summary>
            /// Static field initializers, _id and then Instance, run before this body, so Colors is
            /// still null while the private constructor runs; that constructor does not use it.
            /// </summary>
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline", Justification = "We only want to sort once, thus we do it in the static ctor.")]
            static VehicleColorSearchFilter()
            {
                Colors = new List<Tuple<Guid, string, Color>>
            {
                new Tuple<Guid, string, Color>(new Guid("B200144B-9774-4661-B89E-3FC52BB99501"), Strings.VehicleColorSearchFilter_ColorWhite, MediaColors.White),
                new Tuple<Guid, string, Color>(new Guid("B200144B-9774-4661-B89E-3FC52BB99502"), Strings.VehicleColorSearchFilter_ColorBeige, MediaColors.Beige),
                new Tuple<Guid, string, Color>(new Guid("B200144B-9774-4661-B89E-3FC52BB99503"), Strings.VehicleColorSearchFilter_ColorYellow, MediaColors.Yellow),
                new Tuple<Guid, string, Color>(new Guid("B200144B-9774-4661-B89E-3FC52BB99504"), Strings.VehicleColorSearchFilter_ColorRed, MediaColors.Red),
                new Tuple<Guid, string, Color>(new Guid("B200144B-9774-4661-B89E-3FC52BB99505"), Strings.VehicleColorSearchFilter_ColorBlue, MediaColors.Blue),
                new Tuple<Guid, string, Color>(new Guid("B200144B-9774-4661-B89E-3FC52BB99506"), Strings.VehicleColorSearchFilter_ColorGreen, MediaColors.Green),
                new Tuple<Guid, string, Color>(new Guid("B200144B-9774-4661-B89E-3FC52BB99507"), Strings.VehicleColorSearchFilter_ColorBlack, MediaColors.Black),
                new Tuple<Guid, string, Color>(new Guid("B200144B-9774-4661-B89E-3FC52BB99508"), Strings.VehicleColorSearchFilter_ColorGrey, MediaColors.Gray)
            };
                // Sorted once by display name under the culture current when the type is first
                // used, so the list shown to users follows that culture's ordering. Colors are
                // found by id, never by position, so the sort does not change which color a stored
                // selection means.
                Colors.Sort(SortAlphabetically);
            }

            private static int SortAlphabetically(Tuple<Guid, string, Color> x, Tuple<Guid, string, Color> y)
            {
                return string.Compare(x.Item2, y.Item2, CultureInfo.CurrentCulture, CompareOptions.None);
            }

            /// <summary>
            /// Private, so Instance is the only color filter object; Name is the same text the
            /// category exposes as ColorSearchFilterName.
            /// </summary>
            private VehicleColorSearchFilter()
            {
                Id = _id;
                Name = ColorSearchFilterName;
                Description = Strings.VehicleColorSearchFilter_Description;
            }

            /// <summary>
            /// Static initializers run in textual order and the constructor reads _id, so moving
            /// Instance above this line would give the filter Guid.Empty as its Id.
            /// </summary>
            private static Guid _id = new Guid("{8FC6626A-47E6-41D8-954A-ED50900F5312}");
            internal static SearchFilter Instance { get; } = new VehicleColorSearchFilter();

            /// <summary>
            /// First throws InvalidOperationException when the id is not one of the eight entries.
            /// </summary>
            internal static Color ConvertToColor(Guid arg)
            {
                return Colors.First(c => Equals(c.Item1, arg)).Item3;
            }

            /// <summary>
            /// A new configuration on each call; items are added in the sorted order of Colors,
            /// keyed by id with the display name as text, and the indexer would overwrite a
            /// repeated id rather than throw.
            /// </summary>
            public override FilterConfigurationBase GetFilterConfiguration()
            {
                var configuration = new ListSelectionFilterConfiguration()
                {
                    SearchBoxWatermark = Strings.VehicleColorSearchFilter_SearchWatermark
                };
                foreach (var color in Colors)
                {
                    configuration.Items[color.Item1] = color.Item2;
                }

                return configuration;
            }

            public override FilterValueBase CreateValue()
            {
                // Resetting here gives a new value no selected colors, the same as an explicit
                // reset.
                var value = new SelectionFilterValue();
                ResetValue(value);
                return value;
            }

            public override void ResetValue(FilterValueBase value)
            {
                // The as cast yields null both for a null argument and for any other value type,
                // so both cases throw ArgumentException naming "value".
                var filterValue = value as SelectionFilterValue;
                if (filterValue == null)
                {
                    throw new ArgumentException("Does not match expected type: " + typeof(SelectionFilterValue).Name,
                        "value");
                }

                filterValue.SetSelectedIds(Enumerable.Empty<Guid>());
            }

            public override string GetDisplayValue(FilterValueBase value)
            {
                var filterValue = value as SelectionFilterValue;
                if (filterValue == null)
                {
                    throw new ArgumentException("Does not match expected type: " + typeof(SelectionFilterValue).Name,
                        "value");
                }

                // With no ids selected the not-selected text is returned instead of an empty
                // string.
                if (filterValue.SelectedIds.Count == 0)
                {
                    return Strings.VehicleColorSearchFilter_ColorNotSelected;
                }
                else
                {
                    // Joins the display names in SelectedIds order, so three selected ids give
                    // "nameA, nameB, nameC"; an id missing from Colors makes First throw.
                    return string.Join(", ", filterValue.SelectedIds.Select(id => Colors.First(c => c.Item1 == id).Item2));
                }
            }
        }

        /// <summary>
        /// License plate filter: a free text box limited to 1000 characters, whose values are
        /// StringFilterValue.
        /// </summary>
        internal class VehicleLicensePlateSearchFilter : SearchFilter
        {
            /// <summary>
            /// Private, so Instance is the only license plate filter object.
            /// </summary>
            private VehicleLicensePlateSearchFilter()
            {
                Id = _id;
                Name = LicensePlateSearchFilterName;
                Description = Strings.VehicleLicensePlateSearchFilter_Description;
            }

            /// <summary>
            /// Declared above Instance for the same initialization-order reason as the color
            /// filter's _id.
            /// </summary>
            private static Guid _id = new Guid("{B088FCA5-DA9C-4064-9649-64C15E30A91B}");
            internal static SearchFilter Instance { get; } = new VehicleLicensePlateSearchFilter();

            public override FilterConfigurationBase GetFilterConfiguration()
            {
                return new TextBoxFilterConfiguration()
                {
                    Watermark = Strings.VehicleLicensePlateSearchFilter_Watermark,
                    MaxLength = 1000,
                };
            }

            public override FilterValueBase CreateValue()
            {
                var value = new StringFilterValue();
                ResetValue(value);
                return value;
            }

            public override void ResetValue(FilterValueBase value)
            {
                // Null or any type other than StringFilterValue throws ArgumentException naming
                // "value".
                var filterValue = value as StringFilterValue;
                if (filterValue == null)
                {
                    throw new ArgumentException("Does not match expected type: " + typeof(StringFilterValue).Name,
                        "value");
                }

                // The default is the empty string, so a fresh value holds no plate text.
                filterValue.Text = string.Empty;
            }
        }

        /// <summary>
        /// Represents the standard search filters for <see cref="VehicleSearchFilterCategory"/>.
        /// </summary>
        [Flags]
        public enum StandardSearchFilters
        {
            /// <summary>
            /// None of the standard filters.
            /// </summary>
            None = 0x00,

            /// <summary>
            /// The color filter.
            /// </summary>
            Color = 0x01,

            /// <summary>
            /// The license plate filter.
            /// </summary>
            LicensePlate = 0x02,
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VehicleSearchFilterCategory"/> class.
        /// </summary>
        /// <param name="name">The name of the category.</param>
        /// <param name="icon">The icon of the category.</param>
        /// <param name="standardSearchFilters">The standard search filters to include.</param>
        /// <param name="customSearchFilters">The custom search filters to include.</param>
        /// <exception cref="ArgumentNullException"><paramref name="name"/> or <paramref name="icon"/> is <c>null</c>.</exception>
        public VehicleSearchFilterCategory([NotNull] string name, [NotNull] Icon icon, StandardSearchFilters standardSearchFilters, IEnumerable<SearchFilter> customSearchFilters)
            : base(name, icon, ResolveSearchFilters(standardSearchFilters, customSearchFilters))
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VehicleSearchFilterCategory"/> class with an icon source instead of an icon.
        /// </summary>
        public VehicleSearchFilterCategory([NotNull] string name, VideoOS.Platform.UI.Controls.VideoOSIconSourceBase iconSource, StandardSearchFilters standardSearchFilters, IEnumerable<SearchFilter> customSearchFilters)
            : base(name, iconSource, ResolveSearchFilters(standardSearchFilters, customSearchFilters))
        {
        }

        /// <summary>
        /// Standard filters come first, color before license plate, then the custom ones in their
        /// given order; a null custom sequence adds nothing and duplicates are kept. For example,
        /// Color (0x01) adds only the color filter, while LicensePlate | Color (0x03) adds both,
        /// color first, however the flags were combined.
        /// </summary>
        private static IEnumerable<SearchFilter> ResolveSearchFilters(StandardSearchFilters standardSearchFilters, IEnumerable<SearchFilter> customSearchFilters)
        {
            var result = new List<SearchFilter>();

            if (standardSearchFilters.HasFlag(StandardSearchFilters.Color))
            {
                result.Add(VehicleColorSearchFilter.Instance);
            }

            if (standardSearchFilters.HasFlag(StandardSearchFilters.LicensePlate))
            {
                result.Add(VehicleLicensePlateSearchFilter.Instance);
            }

            if (customSearchFilters != null)
            {
                result.AddRange(customSearchFilters);
            }

            return result;
        }

        /// <summary>
        /// Gets a read-only collection that holds all the specified color filter values in <see cref="searchCriteria"/>.
        /// </summary>
        /// <param name="searchCriteria">The search criteria.</param>
        /// <returns>A read-only collection that holds all the specified color filter values in the <see cref="searchCriteria"/>.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="searchCriteria"/> is <c>null</c>.</exception>
        public static IReadOnlyCollection<VehicleColorFilterValue> GetColorFilterValues([NotNull] SearchCriteria searchCriteria)
        {
            if (searchCriteria == null)
            {
                throw new ArgumentNullException(nameof(searchCriteria));
            }

            // Each stored value must be a SelectionFilterValue or the cast throws. The id-to-Color
            // projection is handed over without ToList, so ConvertToColor runs, and fails on an
            // unknown id, only when that sequence is enumerated; the outer ToList and AsReadOnly
            // fix only the list of wrapper objects.
            return searchCriteria.GetFilterValues(VehicleColorSearchFilter.Instance)
                .Select(value => new VehicleColorFilterValue() { Colors = ((SelectionFilterValue)value).SelectedIds.Select(VehicleColorSearchFilter.ConvertToColor) }).ToList().AsReadOnly();
        }

        /// <summary>
        /// Gets a read-only collection that holds all the specified license plate filter values in <see cref="searchCriteria"/>.
        /// </summary>
        /// <param name="searchCriteria">The search criteria.</param>
        /// <returns>A read-only collection that holds all the specified license plate filter values in the <see cref="searchCriteria"/>.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="searchCriteria"/> is <c>null</c>.</exception>
        public static IReadOnlyCollection<VehicleLicensePlateFilterValue> GetLicensePlateFilterValue([NotNull] SearchCriteria searchCriteria)
        {
            if (searchCriteria == null)
            {
                throw new ArgumentNullException(nameof(searchCriteria));
            }

            // Each stored value must be a StringFilterValue or the cast throws; its Text is
            // assigned to LicensePlate without trimming or checks, so a value that was only reset
            // gives an empty string.
            return searchCriteria.GetFilterValues(VehicleLicensePlateSearchFilter.Instance)
                .Select(value => new VehicleLicensePlateFilterValue() { LicensePlate = ((StringFilterValue)value).Text }).ToList().AsReadOnly();
        }
    }
}
