/*
 * Holds one search category's configuration and turns it into what the search needs. It builds a
 * CategorySearchPredicate from the class candidates and the property names of the visible filters.
 * It picks out the caller-supplied custom filters whose IDs are marked visible here, and builds
 * flag sets for the built-in person and vehicle filters. Visibility is found by matching filter
 * IDs against the stored MetadataFilter list, and an ID that is not in the list counts as hidden.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.MetadataSearch.Common;
using VideoOS.MetadataSearch.Plugin.Search.Predicates;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.FilterCategories;

namespace VideoOS.MetadataSearch.Plugin.Configuration
{
    class MetadataCategory
    {
        /// <summary>
        /// Both lists are the sequences passed to the constructor, stored by reference and
        /// enumerated again on every call.
        /// </summary>
        private readonly IEnumerable<string> _classCandidates;
        private readonly IEnumerable<MetadataFilter> _filters;

        public Guid ID { get; }
        public bool Visibility { get; }

        public MetadataCategory(Guid id, bool visibility, IEnumerable<MetadataFilter> filters, IEnumerable<string> classCandidates)
        {
            // An empty GUID is rejected; the ID is compared against Categories.People and
            // Categories.Vehicles below.
            if (id == default(Guid))
                throw new ArgumentException("ID is an empty GUID", nameof(id));

            ID = id;
            Visibility = visibility;
            _filters = filters ?? throw new ArgumentNullException(nameof(filters));
            _classCandidates = classCandidates ?? throw new ArgumentNullException(nameof(classCandidates));
        }

        public CategorySearchPredicate GetCategorySearchPredicate()
        {
            // Property names of all visible filters, flattened in filter order; a name shared by
            // two filters appears twice.
            IEnumerable<string> enabledPropertyNames = GetEnabledFilters().SelectMany(f => f.PropertyNames);
            return new CategorySearchPredicate(_classCandidates, enabledPropertyNames);
        }

        public IEnumerable<SearchFilter> GetCustomFilters(Dictionary<Guid, SearchFilter> customFilters)
        {
            var result = new List<SearchFilter>();

            // The result keeps the dictionary's key order. A custom filter is included only when a
            // MetadataFilter with the same ID exists and is visible; for duplicate IDs the first
            // match decides.
            foreach (Guid filterId in customFilters.Keys)
            {
                bool isVisible = _filters.FirstOrDefault(x => x.ID == filterId)?.Visibility ?? false;
                if (isVisible)
                    result.Add(customFilters[filterId]);
            }

            return result;
        }

        public PersonSearchFilterCategory.StandardSearchFilters GetBuiltInPersonFilters()
        {
            // Starts with no flags, so a category other than People returns 0. Example: Age
            // visible and Gender hidden gives only the Age flag.
            PersonSearchFilterCategory.StandardSearchFilters filters = 0;

            if (ID == Categories.People)
            {
                bool isVisibleAgeFilter = _filters.FirstOrDefault(x => x.ID == Common.Filters.Age)?.Visibility ?? false;
                bool isVisibleGenderFilter = _filters.FirstOrDefault(x => x.ID == Common.Filters.Gender)?.Visibility ?? false;

                if (isVisibleAgeFilter)
                    filters |= PersonSearchFilterCategory.StandardSearchFilters.Age;

                if (isVisibleGenderFilter)
                    filters |= PersonSearchFilterCategory.StandardSearchFilters.Gender;
            }

            return filters;
        }

        public VehicleSearchFilterCategory.StandardSearchFilters GetBuiltInVehicleFilters()
        {
            // Same scheme as the person filters: no flags unless this is the Vehicles category,
            // then Color and LicensePlate are added if visible.
            VehicleSearchFilterCategory.StandardSearchFilters filters = 0;

            if (ID == Categories.Vehicles)
            {
                bool isVisibleColorFilter = _filters.FirstOrDefault(x => x.ID == Common.Filters.VehicleColor)?.Visibility ?? false;
                bool isVisibleLicensePlateFilter = _filters.FirstOrDefault(x => x.ID == Common.Filters.LicensePlate)?.Visibility ?? false;

                if (isVisibleColorFilter)
                    filters |= VehicleSearchFilterCategory.StandardSearchFilters.Color;

                if (isVisibleLicensePlateFilter)
                    filters |= VehicleSearchFilterCategory.StandardSearchFilters.LicensePlate;
            }

            return filters;
        }

        public IEnumerable<MetadataFilter> GetEnabledFilters()
        {
            // Deferred query: visibility is checked again each time the result is enumerated.
            return _filters.Where(f => f.Visibility);
        }
    }
}
