/*
 * Builds the person search filter category from two shared standard filters, age and gender, plus
 * any custom filters the caller passes in. The constructor picks filters through
 * ResolveSearchFilters from a flags value. The static GetAgeFilterValues and GetGenderFilterValues
 * helpers turn the raw values a SearchCriteria holds for those same filter instances into typed
 * PersonAgeFilterValue and PersonGenderFilterValue objects. Each standard filter exists once, as a
 * static Instance, so every category and every lookup shares the same object, and each filter's
 * CreateValue builds its value type and then calls ResetValue to apply its defaults.
 */
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using VideoOS.Platform.Resources;
using VideoOS.Platform.Search.FilterConfigurations;
using VideoOS.Platform.Search.FilterValues;
using VideoOS.Platform.Search.FilterValues.Standard;

namespace VideoOS.Platform.Search.FilterCategories
{
    /// <summary>
    /// A <see cref="SearchFilterCategory"/> for person search.
    /// </summary>
    public sealed class PersonSearchFilterCategory : SearchFilterCategory
    {
        /// <summary>
        /// Gets the age simple name.
        /// </summary>
        public static string AgeSearchFilterName
        {
            get { return Strings.PersonAgeSearchFilter_Name; }
        }

        /// <summary>
        /// Gets the gender simple name.
        /// </summary>
        public static string GenderSearchFilterName
        {
            get { return Strings.PersonGenderSearchFilter_Name; }
        }

        /// <summary>
        /// Age filter: a 0 to 120 range slider in steps of 1, whose values are
        /// DoubleRangeFilterValue.
        /// </summary>
        internal class PersonAgeSearchFilter : SearchFilter
        {
            /// <summary>
            /// Private, so Instance is the only age filter object; Name is the same text the
            /// category exposes as AgeSearchFilterName.
            /// </summary>
            private PersonAgeSearchFilter()
            {
                Id = _id;
                Name = AgeSearchFilterName;
                Description = Strings.PersonAgeSearchFilter_Description;
            }

            /// <summary>
            /// Static initializers run in textual order, so _id must stay above Instance; if
            /// Instance came first, its constructor would read _id while it is still Guid.Empty.
            /// </summary>
            private static Guid _id = new Guid("{E8BC15D8-3C68-457D-9DE7-3CAE6BBD7DBB}");
            internal static SearchFilter Instance { get; } = new PersonAgeSearchFilter();

            public override FilterConfigurationBase GetFilterConfiguration()
            {
                // A new configuration on each call; its bounds match the defaults that ResetValue
                // writes.
                return new RangeSliderFilterConfiguration
                {
                    Minimum = 0,
                    Maximum = 120,
                    StepSize = 1
                };
            }

            public override FilterValueBase CreateValue()
            {
                var value = new DoubleRangeFilterValue();
                // Resetting here gives a new value the same defaults as an explicit reset.
                ResetValue(value);
                return value;
            }

            public override void ResetValue(FilterValueBase value)
            {
                // The as cast yields null both for a null argument and for any other value type,
                // so both cases throw ArgumentException naming "value".
                var filterValue = value as DoubleRangeFilterValue;
                if (filterValue == null)
                {
                    throw new ArgumentException("Does not match expected type: " + typeof (DoubleRangeFilterValue).Name,
                        "value");
                }

                // The default range, 0 to 120, equals the slider's Minimum and Maximum, so a fresh
                // value covers every age.
                filterValue.Low = 0;
                filterValue.High = 120;
            }
        }

        /// <summary>
        /// Gender filter: a list selection over the entries in Genders, whose values are
        /// SelectionFilterValue holding the ids of the selected entries.
        /// </summary>
        internal class PersonGenderSearchFilter : SearchFilter
        {
            private PersonGenderSearchFilter()
            {
                Id = _id;
                Name = GenderSearchFilterName;
                Description = Strings.PersonGenderSearchFilter_Description;
            }

            /// <summary>
            /// Declared above Instance so it is set before the private constructor reads it.
            /// </summary>
            private static Guid _id = new Guid("{D646AFA7-9DA6-4815-AE20-7BC710C6D103}");

            internal static SearchFilter Instance { get; } = new PersonGenderSearchFilter();

            /// <summary>
            /// Each entry is an id, its display name from Strings and the matching Gender; assigned
            /// once by the static constructor.
            /// </summary>
            internal static readonly List<Tuple<Guid, string, PersonGenderFilterValue.Gender>> Genders;

            /// <summary>
            /// Static field initializers, Instance among them, run before this body, so Genders is
            /// still null while the private constructor runs; that constructor does not touch it.
            /// </summary>
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline", Justification = "We only want to sort once, thus we do it in the static ctor.")]
            static PersonGenderSearchFilter()
            {
                Genders = new List<Tuple<Guid, string, PersonGenderFilterValue.Gender>>
            {
                new Tuple<Guid, string, PersonGenderFilterValue.Gender>(new Guid("E3AEF7EF-FC6F-4334-A308-C464FCB0A101"), Strings.PersonGenderSearchFilter_GenderFemale, PersonGenderFilterValue.Gender.Female),
                new Tuple<Guid, string, PersonGenderFilterValue.Gender>(new Guid("D831B56E-CAF0-4602-8BE6-884DFA566602"), Strings.PersonGenderSearchFilter_GenderMale, PersonGenderFilterValue.Gender.Male)
            };
                // Sorted by display name once, under the culture current when the type is first
                // used; a later culture change does not reorder it. Entries are found by id, so
                // the order only affects presentation.
                Genders.Sort(SortAlphabetically);
            }

            private static int SortAlphabetically(Tuple<Guid, string, PersonGenderFilterValue.Gender> x, Tuple<Guid, string, PersonGenderFilterValue.Gender> y)
            {
                return string.Compare(x.Item2, y.Item2, CultureInfo.CurrentCulture, CompareOptions.None);
            }

            /// <summary>
            /// A new configuration is built on each call, with items added in the sorted order; the
            /// indexer assignment means a repeated id would overwrite rather than throw.
            /// </summary>
            public override FilterConfigurationBase GetFilterConfiguration()
            {
                var configuration = new ListSelectionFilterConfiguration();
                foreach (var color in Genders)
                {
                    configuration.Items[color.Item1] = color.Item2;
                }

                return configuration;
            }

            public override FilterValueBase CreateValue()
            {
                var value = new SelectionFilterValue();
                ResetValue(value);
                return value;
            }

            public override void ResetValue(FilterValueBase value)
            {
                // Same type check as the age filter: null or any type other than
                // SelectionFilterValue throws ArgumentException.
                var filterValue = value as SelectionFilterValue;
                if (filterValue == null)
                {
                    throw new ArgumentException("Does not match expected type: " + typeof (SelectionFilterValue).Name,
                        "value");
                }

                // An empty selection is the default, which GetDisplayValue shows as the
                // not-selected text.
                filterValue.SetSelectedIds(Enumerable.Empty<Guid>());
            }

            /// <summary>
            /// Maps a selection id back to its Gender; First throws InvalidOperationException when
            /// the id is not in Genders.
            /// </summary>
            public static PersonGenderFilterValue.Gender ConvertToGender(Guid arg)
            {
                return Genders.First(g => Equals(g.Item1, arg)).Item3;
            }

            public override string GetDisplayValue(FilterValueBase value)
            {
                var filterValue = value as SelectionFilterValue;
                if (filterValue == null)
                {
                    throw new ArgumentException("Does not match expected type: " + typeof (SelectionFilterValue).Name,
                        "value");
                }

                // With nothing selected the not-selected text is returned instead of an empty
                // string.
                if (filterValue.SelectedIds.Count == 0)
                {
                    return Strings.PersonGenderSearchFilter_GenderNotSelected;
                }
                else
                {
                    // Joins the display names in the order SelectedIds yields them, so two
                    // selected ids give "nameA, nameB"; an id missing from Genders makes First
                    // throw.
                    return string.Join(", ", filterValue.SelectedIds.Select(id => Genders.First(c => c.Item1 == id).Item2));
                }
            }
        }

        /// <summary>
        /// Represents the standard search filters for <see cref="PersonSearchFilterCategory"/>.
        /// </summary>
        [Flags]
        public enum StandardSearchFilters
        {
            /// <summary>
            /// None of the standard filters.
            /// </summary>
            None = 0x00,

            /// <summary>
            /// The age filter.
            /// </summary>
            Age = 0x01,

            /// <summary>
            /// The gender filter.
            /// </summary>
            Gender = 0x02,
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PersonSearchFilterCategory"/> class.
        /// </summary>
        /// <param name="name">The name of the category.</param>
        /// <param name="icon">The icon of the category.</param>
        /// <param name="standardSearchFilters">The standard search filters to include.</param>
        /// <param name="customSearchFilters">The custom search filters to include.</param>
        /// <exception cref="ArgumentNullException"><paramref name="name"/> or <paramref name="icon"/> is <c>null</c>.</exception>
        public PersonSearchFilterCategory([NotNull] string name, [NotNull] Icon icon, StandardSearchFilters standardSearchFilters, IEnumerable<SearchFilter> customSearchFilters)
            : base(name, icon, ResolveSearchFilters(standardSearchFilters, customSearchFilters))
        {

        }

        /// <summary>
        /// Standard filters come first, age before gender, then the custom ones in their given
        /// order; a null custom sequence adds nothing and duplicates are kept. For example, Age |
        /// Gender (0x03) yields both standard filters, while None yields only the custom filters.
        /// </summary>
        private static IEnumerable<SearchFilter> ResolveSearchFilters(StandardSearchFilters standardSearchFilters, IEnumerable<SearchFilter> customSearchFilters)
        {
            var result = new List<SearchFilter>();

            if (standardSearchFilters.HasFlag(StandardSearchFilters.Age))
            {
                result.Add(PersonAgeSearchFilter.Instance);
            }

            if (standardSearchFilters.HasFlag(StandardSearchFilters.Gender))
            {
                result.Add(PersonGenderSearchFilter.Instance);
            }

            if (customSearchFilters != null)
            {
                result.AddRange(customSearchFilters);
            }

            return result;
        }

        /// <summary>
        /// Gets a read-only collection that holds all the specified age filter values in <see cref="searchCriteria"/>.
        /// </summary>
        /// <param name="searchCriteria">The search criteria.</param>
        /// <returns>A read-only collection that holds all the specified age filter values in the <see cref="searchCriteria"/>.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="searchCriteria"/> is <c>null</c>.</exception>
        public static IReadOnlyCollection<PersonAgeFilterValue> GetAgeFilterValues([NotNull] SearchCriteria searchCriteria)
        {
            if (searchCriteria == null)
            {
                throw new ArgumentNullException(nameof(searchCriteria));
            }

            // Reads every value stored for the shared age filter instance; each must be a
            // DoubleRangeFilterValue or the cast throws InvalidCastException. The int casts
            // truncate toward zero, so a range of 17.9 to 45.5 becomes ages 17 to 45. ToList runs
            // the projection once and AsReadOnly wraps that list.
            return searchCriteria.GetFilterValues(PersonAgeSearchFilter.Instance)
                .Select(age => new PersonAgeFilterValue() { MinimumAge = (int)((DoubleRangeFilterValue)age).Low, MaximumAge = (int)((DoubleRangeFilterValue)age).High }).ToList().AsReadOnly();
        }

        /// <summary>
        /// Gets a read-only collection that holds all the specified gender filter values in <see cref="searchCriteria"/>.
        /// </summary>
        /// <param name="searchCriteria">The search criteria.</param>
        /// <returns>A read-only collection that holds all the specified gender filter values in the <see cref="searchCriteria"/>.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="searchCriteria"/> is <c>null</c>.</exception>
        public static IReadOnlyCollection<PersonGenderFilterValue> GetGenderFilterValues([NotNull] SearchCriteria searchCriteria)
        {
            if (searchCriteria == null)
            {
                throw new ArgumentNullException(nameof(searchCriteria));
            }

            // Each stored value must be a SelectionFilterValue. The inner projection is handed
            // over without ToList, so LINQ calls ConvertToGender for each id only when that
            // sequence is enumerated, and an unknown id fails at that point rather than here.
            return searchCriteria.GetFilterValues(PersonGenderSearchFilter.Instance)
                .Select(value => new PersonGenderFilterValue() { Genders = ((SelectionFilterValue)value).SelectedIds.Select(PersonGenderSearchFilter.ConvertToGender) }).ToList().AsReadOnly();
        }
    }
}
