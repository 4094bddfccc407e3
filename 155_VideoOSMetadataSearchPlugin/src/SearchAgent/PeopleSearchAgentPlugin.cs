/*
 * Builds the people search agent. It takes the People category from the configuration and, for
 * each enabled metadata filter it recognizes, creates a search filter, a value provider over that
 * filter and a filter definition. The constructor fills two parallel lists in InitializeFilters:
 * one of SearchFilter objects and one of IFilterDefinition objects, each pairing a property name,
 * a value provider and a predicate factory. Only after that does it build the
 * PersonSearchFilterCategory around the custom filter list. Each CreateSearchDefinition call then
 * wraps the same category, definition list and id generator in a new MetadataSearchDefinition for
 * the given scope.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Windows.Media;
using VideoOS.MetadataSearch.Common;
using VideoOS.MetadataSearch.Plugin.Configuration;
using VideoOS.MetadataSearch.Plugin.Search;
using VideoOS.MetadataSearch.Plugin.Search.ColorHandling;
using VideoOS.MetadataSearch.Plugin.Search.FilterDefinitions;
using VideoOS.MetadataSearch.Plugin.Search.FilterValueProviders;
using VideoOS.MetadataSearch.Plugin.Search.Filters;
using VideoOS.MetadataSearch.Plugin.Search.PredicateFactories;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.FilterConfigurations;
using VideoOS.Platform.Search.FilterCategories;
using VideoOS.Platform.Search.SearchFilters;
using ColorBuckets = VideoOS.MetadataSearch.Plugin.Search.ColorHandling.ColorBuckets;

namespace VideoOS.MetadataSearch.Plugin.SearchAgent
{
    /// <summary>
    /// Derives from SearchAgentPlugin for the People category, and every filter and definition it
    /// holds is fixed during construction. The attribute excludes the class from code-coverage
    /// measurement.
    /// </summary>
    [ExcludeFromCodeCoverage]
    sealed class PeopleSearchAgentPlugin : SearchAgentPlugin
    {
        /// <summary>
        /// Set once, in the constructor, after InitializeFilters has run. The protected setter
        /// keeps code outside the class hierarchy from replacing it.
        /// </summary>
        public override SearchFilterCategory SearchFilterCategory { get; protected set; }
        /// <summary>
        /// The auto-property initializer runs before the constructor body, so Id already holds
        /// Categories.People when the IdGenerator is created. It matches the ID used to pick
        /// _category.
        /// </summary>
        public override Guid Id { get; protected set; } = Categories.People;
        /// <summary>
        /// nameof yields the literal "PeopleSearchAgentPlugin", so renaming the class also changes
        /// this Name.
        /// </summary>
        public override string Name { get; protected set; } = nameof(PeopleSearchAgentPlugin);
        /// <summary>
        /// FaceValue and HumanFaceValue are the two strings attached to the single item of the Face
        /// filter. That filter is the only list here whose item carries more than one value.
        /// </summary>
        public const string FaceValue = "Face";
        /// <summary>
        /// These are public const fields, so their values are compiled into any assembly that
        /// references them. Changing one means rebuilding those callers too.
        /// </summary>
        public const string HumanFaceValue = "HumanFace";
        /// <summary>
        /// Value of the single item in each yes/no filter: Glasses, Gloves, Hat, Helmet, Mask,
        /// Scarf, Beard, Mustache and Sideburn. Each of these is compared with a full-match
        /// predicate.
        /// </summary>
        public const string WearTrueValue = "true";
        /// <summary>
        /// Value of the Other item in every list that has one: top and bottom category, grain and
        /// style, bag category and shoes category. Hair Length and Face have no Other item.
        /// </summary>
        public const string OtherValue = "Other";

        /// <summary>
        /// The People entry of the configuration's categories. It supplies the enabled filters and
        /// the built-in person filters, and it is shared by every search definition this plugin
        /// creates.
        /// </summary>
        private readonly MetadataCategory _category;
        /// <summary>
        /// Kept after construction because each new search definition is handed the same
        /// configuration.
        /// </summary>
        private readonly IMetadataSearchConfiguration _configuration;
        /// <summary>
        /// Filled only by InitializeFilters, with one SearchFilter for each recognized enabled
        /// filter except Age and Gender. The same list instance is passed to
        /// PersonSearchFilterCategory.
        /// </summary>
        private readonly IList<SearchFilter> _customSearchFilters = new List<SearchFilter>();
        /// <summary>
        /// A single generator, seeded with Id, shared by every MetadataSearchDefinition the plugin
        /// creates.
        /// </summary>
        private readonly IIdGenerator _idGenerator;
        /// <summary>
        /// Holds one definition for each recognized enabled filter, in the order GetEnabledFilters
        /// returns them. The list is passed to every SearchPredicateDefinition.
        /// </summary>
        private readonly IList<IFilterDefinition> _filterDefinitions = new List<IFilterDefinition>();

        /// <summary>
        /// Needs a configuration whose Categories contain an entry with the People ID. The steps
        /// run in a fixed order: check the argument, pick the category, create the id generator,
        /// build the filters, then build the category that uses them.
        /// </summary>
        public PeopleSearchAgentPlugin(IMetadataSearchConfiguration configuration)
        {
            // A null configuration throws ArgumentNullException before any other field is set.
            _configuration = configuration ?? throw new ArgumentNullException(nameof(configuration));
            // First throws InvalidOperationException when no category has the People ID, so such a
            // configuration cannot produce this plugin. If several entries have that ID, the first
            // one is used.
            _category = _configuration.Categories.First(x => x.ID == Categories.People);
            // Relies on Id already holding Categories.People from its initializer.
            _idGenerator = new IdGenerator(Id);

            // Must run before PersonSearchFilterCategory is built, so _customSearchFilters already
            // holds the custom filters when it is passed in. Any exception thrown in there aborts
            // construction.
            InitializeFilters();

            // The built-in person filters come from _category, and the custom ones from the list
            // that InitializeFilters just filled. The second argument is passed as null.
            SearchFilterCategory = new PersonSearchFilterCategory(
                "PersonSearchFilterCategory",
                null,
                _category.GetBuiltInPersonFilters(),
                _customSearchFilters);
        }

        /// <summary>
        /// Called for each search with a scope. Each call creates a fresh MetadataSearchDefinition
        /// and SearchPredicateDefinition, but they all share the plugin's configuration, category,
        /// definition list and id generator.
        /// </summary>
        public override SearchDefinition CreateSearchDefinition(SearchScope searchScope)
        {
            // The SearchPredicateDefinition combines the People category with every filter
            // definition built during construction, whichever filters a given search actually
            // uses.
            return new MetadataSearchDefinition(
                searchScope,
                _configuration,
                new SearchPredicateDefinition(_category, _filterDefinitions),
                _idGenerator);
        }

        /// <summary>
        /// Walks the enabled filters of the People category and matches each ID against a chain of
        /// checks. Every branch ends in continue, except the last one, so one metadata filter adds
        /// at most one entry to each list. An ID that matches no branch is skipped without error
        /// and leaves no trace in either list.
        /// </summary>
        private void InitializeFilters()
        {
            // The order of the enabled filters decides the order of both lists. Running this loop
            // a second time would add every entry again, and in the shown code it is called only
            // from the constructor.
            foreach (MetadataFilter filter in _category.GetEnabledFilters())
            {
                // Age adds nothing to _customSearchFilters. Its range definition gets a null first
                // argument and takes its values from AgeValueProvider, with
                // AgeSearchPredicateFactory building the predicate.
                if (filter.ID.Equals(Filters.Age))
                {
                    var filterValueProvider = new AgeValueProvider();
                    var searchPredicateFactory = new AgeSearchPredicateFactory();
                    var filterDefinition = new RangeFilterDefinition(null, filterValueProvider, searchPredicateFactory);
                    _filterDefinitions.Add(filterDefinition);
                    continue;
                }

                // Gender also adds no custom SearchFilter. Its values come from
                // GenderValueProvider and are compared by full match.
                if (filter.ID.Equals(Filters.Gender))
                {
                    var filterValueProvider = new GenderValueProvider();
                    var searchPredicateFactory = new FullMatchSearchPredicateFactory();
                    // Only the first entry of the filter's PropertyNames is used. First throws if
                    // that collection is empty, which would abort the whole constructor; the same
                    // holds in every list and color branch below.
                    var filterDefinition = new ListSelectionFilterDefinition<string>(filter.PropertyNames.First(), filterValueProvider, searchPredicateFactory);
                    _filterDefinitions.Add(filterDefinition);
                    continue;
                }

                // Height is the only range filter built here with its own SearchFilter. It uses a
                // slider from 0 to 250 in steps of 1, and its selected range is preset to the
                // whole 0–250 span.
                if (filter.ID.Equals(Filters.Height))
                {
                    var heightFilter = new RangeSearchFilter(
                        Filters.Height,
                        string.Format(CultureInfo.CurrentUICulture, Resources.Strings.CentimetreUnitFormat, Common.Resources.Strings.HeightSearchFilterName), // include unit since it is hard to tell in slider
                        new RangeSliderFilterConfiguration
                        {
                            Minimum = 0,
                            Maximum = 250,
                            StepSize = 1,
                            RangeMin = 0,
                            RangeMax = 250
                        },
                        false);

                    // The provider wraps the same heightFilter instance that is added to
                    // _customSearchFilters below, so the filter and its definition refer to one
                    // object.
                    var filterValueProvider = new RangeFilterValueProvider(heightFilter, 1);
                    var searchPredicateFactory = new HeightSearchPredicateFactory();
                    // Like Age, this uses a RangeFilterDefinition with a null first argument. The
                    // list and color branches instead pass the metadata property name.
                    var filterDefinition = new RangeFilterDefinition(null, filterValueProvider, searchPredicateFactory);

                    _customSearchFilters.Add(heightFilter);
                    _filterDefinitions.Add(filterDefinition);
                    continue;
                }

                // Face offers exactly one selectable item, under the Faces.Face Guid.
                if (filter.ID.Equals(Filters.Face))
                {
                    // Uses the Dictionary<Guid, (string, string[])> form rather than the (string,
                    // string) form used by every other list. The one item therefore holds both
                    // FaceValue and HumanFaceValue.
                    var faceFilter = new ListSelectionSearchFilter(Filters.Face,
                        Common.Resources.Strings.FaceSearchFilterName,
                        new Dictionary<Guid, (string, string[])>
                    {
                        { Faces.Face, (Faces.GetValue(), new[] { FaceValue, HumanFaceValue }) }
                    });

                    // The value provider wraps faceFilter itself, the same instance that is added
                    // to _customSearchFilters.
                    var filterValueProvider = new ListSelectionValueProvider(faceFilter);
                    var searchPredicateFactory = new FullMatchSearchPredicateFactory();
                    var filterDefinition = new ListSelectionFilterDefinition<string>(filter.PropertyNames.First(), filterValueProvider, searchPredicateFactory);

                    _customSearchFilters.Add(faceFilter);
                    _filterDefinitions.Add(filterDefinition);
                    continue;
                }

                // Clothing Top Category
                if (filter.ID.Equals(Filters.ClothingTopCategory))
                {
                    // Each category list maps an item Guid to a pair: a text from the category's
                    // GetValue and a value string. The value string is the nameof the member, for
                    // example nameof(ClothingTopCategories.LongSleeve) gives "LongSleeve", or
                    // OtherValue for the Other item.
                    var filter1 = new ListSelectionSearchFilter(Filters.ClothingTopCategory,
                        Common.Resources.Strings.TopTypeSearchFilterName,
                        new Dictionary<Guid, (string, string)>
                                            {
                            { ClothingTopCategories.LongSleeve, (ClothingTopCategories.GetValue(ClothingTopCategories.LongSleeve), nameof(ClothingTopCategories.LongSleeve)) },
                            { ClothingTopCategories.ShortSleeve, (ClothingTopCategories.GetValue(ClothingTopCategories.ShortSleeve), nameof(ClothingTopCategories.ShortSleeve)) },
                            { ClothingTopCategories.Other, (ClothingTopCategories.GetValue(ClothingTopCategories.Other), OtherValue) }
                                            });

                    // The value provider wraps the same ListSelectionSearchFilter instance that is
                    // stored in _customSearchFilters. The definition below pairs it with the first
                    // property name and a full-match factory.
                    var filter2 = new ListSelectionValueProvider(filter1);
                    var filter3 = new ListSelectionFilterDefinition<string>(filter.PropertyNames.First(), filter2, new FullMatchSearchPredicateFactory());

                    // In every custom branch the two lists grow together, so each custom filter
                    // and its definition are added in the same iteration.
                    _customSearchFilters.Add(filter1);
                    _filterDefinitions.Add(filter3);
                    continue;
                }

                // Clothing Top Grain
                if (filter.ID.Equals(Filters.ClothingTopGrain))
                {
                    // Same shape as the top category list. Because the value strings come from
                    // nameof, renaming a ClothingTopGrains member also changes the string its item
                    // carries.
                    var filter1 = new ListSelectionSearchFilter(Filters.ClothingTopGrain,
                        Common.Resources.Strings.TopGrainSearchFilterName,
                        new Dictionary<Guid, (string, string)>
                                            {
                            { ClothingTopGrains.Stria, (ClothingTopGrains.GetValue(ClothingTopGrains.Stria), nameof(ClothingTopGrains.Stria)) },
                            { ClothingTopGrains.Plaid, (ClothingTopGrains.GetValue(ClothingTopGrains.Plaid), nameof(ClothingTopGrains.Plaid)) },
                            { ClothingTopGrains.PureColour, (ClothingTopGrains.GetValue(ClothingTopGrains.PureColour), nameof(ClothingTopGrains.PureColour)) },
                            { ClothingTopGrains.Decal, (ClothingTopGrains.GetValue(ClothingTopGrains.Decal), nameof(ClothingTopGrains.Decal)) },
                            { ClothingTopGrains.Other, (ClothingTopGrains.GetValue(ClothingTopGrains.Other), OtherValue) }
                                            });

                    var filter2 = new ListSelectionValueProvider(filter1);
                    var filter3 = new ListSelectionFilterDefinition<string>(filter.PropertyNames.First(), filter2, new FullMatchSearchPredicateFactory());

                    _customSearchFilters.Add(filter1);
                    _filterDefinitions.Add(filter3);
                    continue;
                }

                // Clothing Top Style
                if (filter.ID.Equals(Filters.ClothingTopStyle))
                {
                    // Six style items. The Other item uses OtherValue instead of
                    // nameof(ClothingTopStyles.Other); both give the string "Other".
                    var filter1 = new ListSelectionSearchFilter(Filters.ClothingTopStyle,
                        Common.Resources.Strings.TopStyleSearchFilterName,
                        new Dictionary<Guid, (string, string)>
                                            {
                            { ClothingTopStyles.Tailor, (ClothingTopStyles.GetValue(ClothingTopStyles.Tailor), nameof(ClothingTopStyles.Tailor)) },
                            { ClothingTopStyles.Jacket, (ClothingTopStyles.GetValue(ClothingTopStyles.Jacket), nameof(ClothingTopStyles.Jacket)) },
                            { ClothingTopStyles.Sweater, (ClothingTopStyles.GetValue(ClothingTopStyles.Sweater), nameof(ClothingTopStyles.Sweater)) },
                            { ClothingTopStyles.Overcoat, (ClothingTopStyles.GetValue(ClothingTopStyles.Overcoat), nameof(ClothingTopStyles.Overcoat)) },
                            { ClothingTopStyles.Dress, (ClothingTopStyles.GetValue(ClothingTopStyles.Dress), nameof(ClothingTopStyles.Dress)) },
                            { ClothingTopStyles.Other, (ClothingTopStyles.GetValue(ClothingTopStyles.Other), OtherValue) }
                                            });

                    var filter2 = new ListSelectionValueProvider(filter1);
                    var filter3 = new ListSelectionFilterDefinition<string>(filter.PropertyNames.First(), filter2, new FullMatchSearchPredicateFactory());

                    _customSearchFilters.Add(filter1);
                    _filterDefinitions.Add(filter3);
                    continue;
                }

                // Clothing Top Color
                if (filter.ID.Equals(Filters.ClothingTopColor))
                {
                    // Color filters pass one palette, here ClothingTopColors.Colors, both to the
                    // ColorSearchFilter and to GetColorBuckets. The colors offered and the buckets
                    // used by the predicate therefore come from the same source, and editing only
                    // one of the two places would make them differ.
                    var filter1 = new ColorSearchFilter(Filters.ClothingTopColor,
                        Common.Resources.Strings.TopColorSearchFilterName,
                        ClothingTopColors.Colors);

                    // ColorValueProvider wraps this color filter, and its values feed a
                    // ListSelectionFilterDefinition typed on Color rather than string.
                    var filter2 = new ColorValueProvider(filter1);
                    // Instead of a full-match factory, ColorSearchPredicateFactory is given a
                    // ColorBucketResolver over the buckets built from the palette.
                    var filter3 = new ListSelectionFilterDefinition<Color>(filter.PropertyNames.First(), filter2, 
                        new ColorSearchPredicateFactory(new ColorBucketResolver(ColorBuckets.GetColorBuckets(ClothingTopColors.Colors))));

                    // The color filter and its definition are stored exactly as in the list
                    // branches, so both kinds of filter reach the category and the search
                    // definitions the same way.
                    _customSearchFilters.Add(filter1);
                    _filterDefinitions.Add(filter3);

                    continue;
                }

                // Clothing Bottom Category
                if (filter.ID.Equals(Filters.ClothingBottomCategory))
                {
                    // Mirrors the top category branch: item Guids come from
                    // ClothingBottomCategories, value strings from nameof, and the Other item maps
                    // to OtherValue.
                    var filter1 = new ListSelectionSearchFilter(Filters.ClothingBottomCategory,
                        Common.Resources.Strings.BottomTypeSearchFilterName,
                        new Dictionary<Guid, (string, string)>
                                            {
                            { ClothingBottomCategories.Trousers, (ClothingBottomCategories.GetValue(ClothingBottomCategories.Trousers), nameof(ClothingBottomCategories.Trousers)) },
                            { ClothingBottomCategories.Shorts, (ClothingBottomCategories.GetValue(ClothingBottomCategories.Shorts), nameof(ClothingBottomCategories.Shorts)) },
                            { ClothingBottomCategories.Skirt, (ClothingBottomCategories.GetValue(ClothingBottomCategories.Skirt), nameof(ClothingBottomCategories.Skirt)) },
                            { ClothingBottomCategories.Other, (ClothingBottomCategories.GetValue(ClothingBottomCategories.Other), OtherValue) }
                                            });

                    var filter2 = new ListSelectionValueProvider(filter1);
                    var filter3 = new ListSelectionFilterDefinition<string>(filter.PropertyNames.First(), filter2, new FullMatchSearchPredicateFactory());

                    _customSearchFilters.Add(filter1);
                    _filterDefinitions.Add(filter3);
                    continue;
                }

                // Clothing Bottom Grain
                if (filter.ID.Equals(Filters.ClothingBottomGrain))
                {
                    // Same items as the top grain list, but keyed by ClothingBottomGrains Guids.
                    // The two filters stay separate even though their nameof value strings are
                    // identical, such as "Stria" in both.
                    var filter1 = new ListSelectionSearchFilter(Filters.ClothingBottomGrain,
                        Common.Resources.Strings.BottomGrainSearchFilterName,
                        new Dictionary<Guid, (string, string)>
                                            {
                            { ClothingBottomGrains.Stria, (ClothingBottomGrains.GetValue(ClothingBottomGrains.Stria), nameof(ClothingBottomGrains.Stria)) },
                            { ClothingBottomGrains.Plaid, (ClothingBottomGrains.GetValue(ClothingBottomGrains.Plaid), nameof(ClothingBottomGrains.Plaid)) },
                            { ClothingBottomGrains.PureColour, (ClothingBottomGrains.GetValue(ClothingBottomGrains.PureColour), nameof(ClothingBottomGrains.PureColour)) },
                            { ClothingBottomGrains.Decal, (ClothingBottomGrains.GetValue(ClothingBottomGrains.Decal), nameof(ClothingBottomGrains.Decal)) },
                            { ClothingBottomGrains.Other, (ClothingBottomGrains.GetValue(ClothingBottomGrains.Other), OtherValue) }
                                            });

                    var filter2 = new ListSelectionValueProvider(filter1);
                    var filter3 = new ListSelectionFilterDefinition<string>(filter.PropertyNames.First(), filter2, new FullMatchSearchPredicateFactory());

                    _customSearchFilters.Add(filter1);
                    _filterDefinitions.Add(filter3);
                    continue;
                }

                // Clothing Bottom Style
                if (filter.ID.Equals(Filters.ClothingBottomStyle))
                {
                    // The FormalPants item carries a literal value string rather than nameof, so
                    // renaming that member leaves its value unchanged. Jeans and Other follow the
                    // usual pattern.
                    var filter1 = new ListSelectionSearchFilter(Filters.ClothingBottomStyle,
                        Common.Resources.Strings.BottomStyleSearchFilterName,
                        new Dictionary<Guid, (string, string)>
                                            {
                            { ClothingBottomStyles.FormalPants, (ClothingBottomStyles.GetValue(ClothingBottomStyles.FormalPants), "FornalPants") },
                            { ClothingBottomStyles.Jeans, (ClothingBottomStyles.GetValue(ClothingBottomStyles.Jeans), nameof(ClothingBottomStyles.Jeans)) },
                            { ClothingBottomStyles.Other, (ClothingBottomStyles.GetValue(ClothingBottomStyles.Other), OtherValue) }
                                            });

                    var filter2 = new ListSelectionValueProvider(filter1);
                    var filter3 = new ListSelectionFilterDefinition<string>(filter.PropertyNames.First(), filter2, new FullMatchSearchPredicateFactory());

                    _customSearchFilters.Add(filter1);
                    _filterDefinitions.Add(filter3);
                    continue;
                }

                // Clothing Bottom Color
                if (filter.ID.Equals(Filters.ClothingBottomColor))
                {
                    // Bottom color repeats the color pattern, with ClothingBottomColors.Colors as
                    // the single palette for both the filter and its buckets.
                    var filter1 = new ColorSearchFilter(Filters.ClothingBottomColor,
                        Common.Resources.Strings.BottomColorSearchFilterName,
                        ClothingBottomColors.Colors);

                    var filter2 = new ColorValueProvider(filter1);
                    var filter3 = new ListSelectionFilterDefinition<Color>(filter.PropertyNames.First(), filter2, 
                        new ColorSearchPredicateFactory(new ColorBucketResolver(ColorBuckets.GetColorBuckets(ClothingBottomColors.Colors))));

                    _customSearchFilters.Add(filter1);
                    _filterDefinitions.Add(filter3);

                    continue;
                }

                // Hair Length
                if (filter.ID.Equals(Filters.HairLength))
                {
                    // Hair length has three items and, unlike the clothing lists, no Other entry,
                    // so only Long, Medium and Short can be chosen.
                    var filter1 = new ListSelectionSearchFilter(Filters.HairLength,
                        Common.Resources.Strings.HairLengthSearchFilterName,
                        new Dictionary<Guid, (string, string)>
                                            {
                            { HairLengths.Long, (HairLengths.GetValue(HairLengths.Long), nameof(HairLengths.Long)) },
                            { HairLengths.Medium, (HairLengths.GetValue(HairLengths.Medium), nameof(HairLengths.Medium)) },
                            { HairLengths.Short, (HairLengths.GetValue(HairLengths.Short), nameof(HairLengths.Short)) },
                                            });

                    var filter2 = new ListSelectionValueProvider(filter1);
                    var filter3 = new ListSelectionFilterDefinition<string>(filter.PropertyNames.First(), filter2, new FullMatchSearchPredicateFactory());

                    _customSearchFilters.Add(filter1);
                    _filterDefinitions.Add(filter3);
                    continue;
                }

                // Hair Color
                if (filter.ID.Equals(Filters.HairColor))
                {
                    // Hair color uses HairColors.Colors for the filter's choices and for the
                    // buckets of its predicate.
                    var filter1 = new ColorSearchFilter(Filters.HairColor,
                        Common.Resources.Strings.HairColorSearchFilterName,
                        HairColors.Colors);

                    var filter2 = new ColorValueProvider(filter1);
                    var filter3 = new ListSelectionFilterDefinition<Color>(filter.PropertyNames.First(), filter2, 
                        new ColorSearchPredicateFactory(new ColorBucketResolver(ColorBuckets.GetColorBuckets(HairColors.Colors))));

                    _customSearchFilters.Add(filter1);
                    _filterDefinitions.Add(filter3);

                    continue;
                }

                // Bag Category
                if (filter.ID.Equals(Filters.BagCategory))
                {
                    // Bag category items are keyed by BagCategories Guids, and their values are
                    // the member names through nameof, or OtherValue.
                    var filter1 = new ListSelectionSearchFilter(Filters.BagCategory,
                        Common.Resources.Strings.BagCategorySearchFilterName,
                        new Dictionary<Guid, (string, string)>
                                            {
                            { BagCategories.SingleShoulderBag, (BagCategories.GetValue(BagCategories.SingleShoulderBag), nameof(BagCategories.SingleShoulderBag)) },
                            { BagCategories.Backpack, (BagCategories.GetValue(BagCategories.Backpack), nameof(BagCategories.Backpack)) },
                            { BagCategories.Other, (BagCategories.GetValue(BagCategories.Other), OtherValue) }
                                            });

                    var filter2 = new ListSelectionValueProvider(filter1);
                    var filter3 = new ListSelectionFilterDefinition<string>(filter.PropertyNames.First(), filter2, new FullMatchSearchPredicateFactory());

                    _customSearchFilters.Add(filter1);
                    _filterDefinitions.Add(filter3);
                    continue;
                }

                // Bag Color
                if (filter.ID.Equals(Filters.BagColor))
                {
                    // Bag color follows the color pattern with BagColors.Colors.
                    var filter1 = new ColorSearchFilter(Filters.BagColor,
                        Common.Resources.Strings.BagColorSearchFilterName,
                        BagColors.Colors);

                    var filter2 = new ColorValueProvider(filter1);
                    var filter3 = new ListSelectionFilterDefinition<Color>(filter.PropertyNames.First(), filter2, 
                        new ColorSearchPredicateFactory(new ColorBucketResolver(ColorBuckets.GetColorBuckets(BagColors.Colors))));

                    _customSearchFilters.Add(filter1);
                    _filterDefinitions.Add(filter3);
                    continue;
                }

                // Bag
                if (filter.ID.Equals(Filters.Bag))
                {
                    // Bag offers one item under a fixed Guid. Below, it is paired with
                    // PropertyExistsPredicateFactory rather than a full-match factory, unlike the
                    // single-item filters that carry WearTrueValue.
                    var filter1 = new ListSelectionSearchFilter(Filters.Bag,
                        Common.Resources.Strings.BagFilterName,
                        new Dictionary<Guid, (string, string)>
                                            {
                            { new Guid("{9A087AA2-DAE6-4F8C-BC3A-0DDF1CB1E379}"), (Common.Resources.Strings.HasBagFilterItem, string.Empty) }
                                            });

                    var filter2 = new ListSelectionValueProvider(filter1);
                    // This is the only PropertyExistsPredicateFactory created in the method; every
                    // other list branch uses FullMatchSearchPredicateFactory.
                    var filter3 = new ListSelectionFilterDefinition<string>(filter.PropertyNames.First(), filter2, new PropertyExistsPredicateFactory());

                    _customSearchFilters.Add(filter1);
                    _filterDefinitions.Add(filter3);
                    continue;
                }

                // Glasses
                if (filter.ID.Equals(Filters.Glasses))
                {
                    // Glasses starts the yes/no filters. Each has one item under its own fixed
                    // Guid, a resource text, the value WearTrueValue and a full-match predicate.
                    var filter1 = new ListSelectionSearchFilter(Filters.Glasses,
                        Common.Resources.Strings.GlassesFilterName,
                        new Dictionary<Guid, (string, string)>
                                            {
                            { new Guid("{BC0F3A49-A850-493F-8059-F28BB86687CA}"), (Common.Resources.Strings.HasGlassesFilterItem, WearTrueValue) }
                                            });

                    var filter2 = new ListSelectionValueProvider(filter1);
                    var filter3 = new ListSelectionFilterDefinition<string>(filter.PropertyNames.First(), filter2, new FullMatchSearchPredicateFactory());

                    _customSearchFilters.Add(filter1);
                    _filterDefinitions.Add(filter3);
                    continue;
                }

                // Gloves
                if (filter.ID.Equals(Filters.Gloves))
                {
                    // Gloves repeats the yes/no pattern with its own item Guid and resource text.
                    var filter1 = new ListSelectionSearchFilter(Filters.Gloves,
                        Common.Resources.Strings.GlovesFilterName,
                        new Dictionary<Guid, (string, string)>
                                            {
                            { new Guid("{AB8D4DD4-0270-4479-AF2B-8EF24ED8D419}"), (Common.Resources.Strings.HasGlovesFilterItem, WearTrueValue) }
                                            });

                    var filter2 = new ListSelectionValueProvider(filter1);
                    var filter3 = new ListSelectionFilterDefinition<string>(filter.PropertyNames.First(), filter2, new FullMatchSearchPredicateFactory());

                    _customSearchFilters.Add(filter1);
                    _filterDefinitions.Add(filter3);
                    continue;
                }

                // Gloves Color
                if (filter.ID.Equals(Filters.GlovesColor))
                {
                    // Gloves color uses GloveColors.Colors for both the filter and the buckets.
                    var filter1 = new ColorSearchFilter(Filters.GlovesColor,
                        Common.Resources.Strings.GlovesColorFilterName,
                        GloveColors.Colors);

                    var filter2 = new ColorValueProvider(filter1);
                    var filter3 = new ListSelectionFilterDefinition<Color>(filter.PropertyNames.First(), filter2, 
                        new ColorSearchPredicateFactory(new ColorBucketResolver(ColorBuckets.GetColorBuckets(GloveColors.Colors))));

                    _customSearchFilters.Add(filter1);
                    _filterDefinitions.Add(filter3);

                    continue;
                }

                // Hat
                if (filter.ID.Equals(Filters.Hat))
                {
                    // Hat is another yes/no filter whose single item carries WearTrueValue.
                    var filter1 = new ListSelectionSearchFilter(Filters.Hat,
                        Common.Resources.Strings.HatFilterName,
                        new Dictionary<Guid, (string, string)>
                                            {
                            { new Guid("{64ADE355-87E0-4C93-ADD3-36B20B1A3B3A}"), (Common.Resources.Strings.HasHatFilterItem, WearTrueValue) }
                                            });

                    var filter2 = new ListSelectionValueProvider(filter1);
                    var filter3 = new ListSelectionFilterDefinition<string>(filter.PropertyNames.First(), filter2, new FullMatchSearchPredicateFactory());

                    _customSearchFilters.Add(filter1);
                    _filterDefinitions.Add(filter3);
                    continue;
                }

                // Hat Color
                if (filter.ID.Equals(Filters.HatColor))
                {
                    // Hat color takes its choices and its buckets from HatColors.Colors.
                    var filter1 = new ColorSearchFilter(Filters.HatColor,
                        Common.Resources.Strings.HatColorFilterName,
                        HatColors.Colors);

                    var filter2 = new ColorValueProvider(filter1);
                    var filter3 = new ListSelectionFilterDefinition<Color>(filter.PropertyNames.First(), filter2, 
                        new ColorSearchPredicateFactory(new ColorBucketResolver(ColorBuckets.GetColorBuckets(HatColors.Colors))));

                    _customSearchFilters.Add(filter1);
                    _filterDefinitions.Add(filter3);

                    continue;
                }

                // Helmet
                if (filter.ID.Equals(Filters.Helmet))
                {
                    // Helmet follows the same yes/no pattern, with its own item Guid.
                    var filter1 = new ListSelectionSearchFilter(Filters.Helmet,
                        Common.Resources.Strings.HelmetFilterName,
                        new Dictionary<Guid, (string, string)>
                                            {
                            { new Guid("{935A776F-0FB1-46BE-BDEE-06BACA0AD47E}"), (Common.Resources.Strings.HasHelmetFilterItem, WearTrueValue) }
                                            });

                    var filter2 = new ListSelectionValueProvider(filter1);
                    var filter3 = new ListSelectionFilterDefinition<string>(filter.PropertyNames.First(), filter2, new FullMatchSearchPredicateFactory());

                    _customSearchFilters.Add(filter1);
                    _filterDefinitions.Add(filter3);
                    continue;
                }

                // Helmet Color
                if (filter.ID.Equals(Filters.HelmetColor))
                {
                    // Helmet color uses HelmetColors.Colors for the filter and its
                    // ColorBucketResolver.
                    var filter1 = new ColorSearchFilter(Filters.HelmetColor,
                        Common.Resources.Strings.HelmetColorFilterName,
                        HelmetColors.Colors);

                    var filter2 = new ColorValueProvider(filter1);
                    var filter3 = new ListSelectionFilterDefinition<Color>(filter.PropertyNames.First(), filter2, 
                        new ColorSearchPredicateFactory(new ColorBucketResolver(ColorBuckets.GetColorBuckets(HelmetColors.Colors))));

                    _customSearchFilters.Add(filter1);
                    _filterDefinitions.Add(filter3);

                    continue;
                }

                // Mask
                if (filter.ID.Equals(Filters.Mask))
                {
                    // Mask is a yes/no filter whose single item is matched in full against
                    // WearTrueValue.
                    var filter1 = new ListSelectionSearchFilter(Filters.Mask,
                        Common.Resources.Strings.MaskFilterName,
                        new Dictionary<Guid, (string, string)>
                                            {
                            { new Guid("{E9D4852F-C985-425A-9664-BBC0FC39E2E2}"), (Common.Resources.Strings.HasMaskFilterItem, WearTrueValue) }
                                            });

                    var filter2 = new ListSelectionValueProvider(filter1);
                    var filter3 = new ListSelectionFilterDefinition<string>(filter.PropertyNames.First(), filter2, new FullMatchSearchPredicateFactory());

                    _customSearchFilters.Add(filter1);
                    _filterDefinitions.Add(filter3);
                    continue;
                }

                // Mask Color
                if (filter.ID.Equals(Filters.MaskColor))
                {
                    // Mask color takes both its choices and its buckets from MaskColors.Colors.
                    var filter1 = new ColorSearchFilter(Filters.MaskColor,
                        Common.Resources.Strings.MaskColorFilterName,
                        MaskColors.Colors);

                    var filter2 = new ColorValueProvider(filter1);
                    var filter3 = new ListSelectionFilterDefinition<Color>(filter.PropertyNames.First(), filter2, 
                        new ColorSearchPredicateFactory(new ColorBucketResolver(ColorBuckets.GetColorBuckets(MaskColors.Colors))));

                    _customSearchFilters.Add(filter1);
                    _filterDefinitions.Add(filter3);

                    continue;
                }

                // Scarf
                if (filter.ID.Equals(Filters.Scarf))
                {
                    // Scarf follows the yes/no pattern, with one item under its own Guid.
                    var filter1 = new ListSelectionSearchFilter(Filters.Scarf,
                        Common.Resources.Strings.ScarfFilterName,
                        new Dictionary<Guid, (string, string)>
                                            {
                            { new Guid("{DDAA311B-ADEE-4CD7-8B66-480386AC19C8}"), (Common.Resources.Strings.HasScarfFilterItem, WearTrueValue) }
                                            });

                    var filter2 = new ListSelectionValueProvider(filter1);
                    var filter3 = new ListSelectionFilterDefinition<string>(filter.PropertyNames.First(), filter2, new FullMatchSearchPredicateFactory());

                    _customSearchFilters.Add(filter1);
                    _filterDefinitions.Add(filter3);
                    continue;
                }

                // Scarf Color
                if (filter.ID.Equals(Filters.ScarfColor))
                {
                    // Scarf color uses ScarfColors.Colors for both the filter and the buckets.
                    var filter1 = new ColorSearchFilter(Filters.ScarfColor,
                        Common.Resources.Strings.ScarfColorFilterName,
                        ScarfColors.Colors);

                    var filter2 = new ColorValueProvider(filter1);
                    var filter3 = new ListSelectionFilterDefinition<Color>(filter.PropertyNames.First(), filter2, 
                        new ColorSearchPredicateFactory(new ColorBucketResolver(ColorBuckets.GetColorBuckets(ScarfColors.Colors))));

                    _customSearchFilters.Add(filter1);
                    _filterDefinitions.Add(filter3);

                    continue;
                }

                // Shoes Category
                if (filter.ID.Equals(Filters.ShoesCategory))
                {
                    // Shoes category differs from the other category lists. Its items use fixed
                    // Guids and resource texts instead of a category class with GetValue, and
                    // literal value strings instead of nameof, with OtherValue again for the last
                    // item.
                    var filter1 = new ListSelectionSearchFilter(
                        Filters.ShoesCategory,
                        Common.Resources.Strings.ShoesCategoryFilterName,
                        new Dictionary<Guid, (string, string)>
                        {
                            { new Guid("{CDA8186C-B952-43FC-B2C7-91796AB31E5C}"), (Common.Resources.Strings.LeatherShoesFilterItem, "LeatherShoes") },
                            { new Guid("{187F3DB4-5665-4103-8C4D-AACF9A4DB812}"), (Common.Resources.Strings.SneakersFilterItem, "Sneakers") },
                            { new Guid("{CB205C5E-A624-48E0-B163-965DA76F30B6}"), (Common.Resources.Strings.SandalFilterItem, "Sandal") },
                            { new Guid("{03D2E3EB-BFC5-42C8-B551-070F6DD7EFDC}"), (Common.Resources.Strings.SlipperFilterItem, "Slipper") },
                            { new Guid("{4C8310D2-FC45-42D3-AEB8-984B04783DD3}"), (Common.Resources.Strings.OtherSearchFilterItem, OtherValue) }
                        });

                    var filter2 = new ListSelectionValueProvider(filter1);
                    var filter3 = new ListSelectionFilterDefinition<string>(filter.PropertyNames.First(), filter2, new FullMatchSearchPredicateFactory());

                    _customSearchFilters.Add(filter1);
                    _filterDefinitions.Add(filter3);

                    continue;
                }

                // Shoes Color
                if (filter.ID.Equals(Filters.ShoesColor))
                {
                    // Shoes color uses ShoeColors.Colors for the filter and for its buckets.
                    var filter1 = new ColorSearchFilter(
                        Filters.ShoesColor,
                        Common.Resources.Strings.ShoesColorFilterName,
                        ShoeColors.Colors);

                    var filter2 = new ColorValueProvider(filter1);
                    var filter3 = new ListSelectionFilterDefinition<Color>(filter.PropertyNames.First(), filter2, 
                        new ColorSearchPredicateFactory(new ColorBucketResolver(ColorBuckets.GetColorBuckets(ShoeColors.Colors))));

                    _customSearchFilters.Add(filter1);
                    _filterDefinitions.Add(filter3);

                    continue;
                }

                // Beard
                if (filter.ID.Equals(Filters.Beard))
                {
                    // Beard is a yes/no filter whose single item carries WearTrueValue.
                    var filter1 = new ListSelectionSearchFilter(Filters.Beard,
                        Common.Resources.Strings.BeardFilterName,
                        new Dictionary<Guid, (string, string)>
                                            {
                            { new Guid("{95B76B28-DF30-4CF2-ACC8-9ADFA5F4CE81}"), (Common.Resources.Strings.HasBeardFilterItem, WearTrueValue) }
                                            });

                    var filter2 = new ListSelectionValueProvider(filter1);
                    var filter3 = new ListSelectionFilterDefinition<string>(filter.PropertyNames.First(), filter2, new FullMatchSearchPredicateFactory());

                    _customSearchFilters.Add(filter1);
                    _filterDefinitions.Add(filter3);
                    continue;
                }

                // Mustache
                if (filter.ID.Equals(Filters.Mustache))
                {
                    // Mustache follows the same yes/no pattern, with its own item Guid and
                    // resource text.
                    var filter1 = new ListSelectionSearchFilter(Filters.Mustache,
                        Common.Resources.Strings.MustacheFilterName,
                        new Dictionary<Guid, (string, string)>
                                            {
                            { new Guid("{289B2821-C007-433B-942C-FFD1633906CC}"), (Common.Resources.Strings.HasMustacheFilterItem, WearTrueValue) }
                                            });

                    var filter2 = new ListSelectionValueProvider(filter1);
                    var filter3 = new ListSelectionFilterDefinition<string>(filter.PropertyNames.First(), filter2, new FullMatchSearchPredicateFactory());

                    _customSearchFilters.Add(filter1);
                    _filterDefinitions.Add(filter3);
                    continue;
                }

                // Sideburn
                if (filter.ID.Equals(Filters.Sideburn))
                {
                    // Sideburn is the last yes/no filter and the last branch of the loop.
                    var filter1 = new ListSelectionSearchFilter(Filters.Sideburn,
                        Common.Resources.Strings.SideburnFilterName,
                        new Dictionary<Guid, (string, string)>
                                            {
                            { new Guid("{E4708531-3264-4793-B883-0DCF5A2BA83C}"), (Common.Resources.Strings.HasSideburnFilterItem, WearTrueValue) }
                                            });

                    var filter2 = new ListSelectionValueProvider(filter1);
                    var filter3 = new ListSelectionFilterDefinition<string>(filter.PropertyNames.First(), filter2, new FullMatchSearchPredicateFactory());

                    // Being the last branch, Sideburn ends without continue, and the loop body
                    // finishes here anyway. A branch added after it would also be checked for a
                    // Sideburn filter, though it would not match that ID.
                    _customSearchFilters.Add(filter1);
                    _filterDefinitions.Add(filter3);
                }
            }
        }
    }
}
