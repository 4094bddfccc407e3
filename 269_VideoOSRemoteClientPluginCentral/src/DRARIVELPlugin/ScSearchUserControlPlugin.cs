/*
 * Search plugin that tells the host which result view and filter configuration kinds it supports,
 * and builds the matching controls. The constructor stores two recycling factories and fixes both
 * type lists. CreateSearchFilterEditControl maps each listed filter configuration to an edit
 * control, copying the settings that control needs. CreateSearchResultUserControl takes result
 * controls from the factories rather than constructing them: the video factory for the Video type,
 * the placeholder factory for anything else.
 */
using System;
using System.Collections.Generic;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.FilterConfigurations;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.DRARIVELPlugin.Criteria;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.DRARIVELPlugin.Results;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Properties;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils.RecyclingFactory;
using VideoOS.SearchAgents.Shared;
using VideoOS.Utilities.Validation;
using VideoOS.UI.Common.WPF.Dashboard;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.DRARIVELPlugin
{
    internal class ScSearchUserControlPlugin : SearchUserControlsPlugin
    {
        /// <summary>
        /// Source of the controls for the Video result type; instances are requested from the
        /// factory on each CreateSearchResultUserControl call instead of being created with new.
        /// </summary>
        private readonly IRecyclingFactory<VideoSearchResultUserControl> _videoSearchResultFactory;
        /// <summary>
        /// Fallback source, used for every result type guid other than Video.
        /// </summary>
        private readonly IRecyclingFactory<UnknownSearchResultUserControl> _unknownSearchResultFactory;

        /// <summary>
        /// Set once in the constructor to the Video type only, matching the one guid
        /// CreateSearchResultUserControl handles specially.
        /// </summary>
        public override IEnumerable<Guid> SearchResultUserControlTypes { get; protected set; }
        public override IEnumerable<Type> SearchFilterConfigurationTypes { get; protected set; }
        /// <summary>
        /// Fixed literal, so the plugin reports the same id every time it is loaded.
        /// </summary>
        public override Guid Id { get; protected set; } = new Guid("AECE6FB3-9F89-420F-A9DA-1D195D63E5CA");
        public override string Name { get; protected set; } = Strings.SearchAdHocPlugin;

        public ScSearchUserControlPlugin([NotNull] IRecyclingFactory<VideoSearchResultUserControl> videoSearchResultFactory,
            [NotNull] IRecyclingFactory<UnknownSearchResultUserControl> unknownSearchResultFactory)
        {
            // Both factories are checked here at construction, before any result control is ever
            // requested from them.
            videoSearchResultFactory.NullCheck();
            unknownSearchResultFactory.NullCheck();

            _videoSearchResultFactory = videoSearchResultFactory;
            _unknownSearchResultFactory = unknownSearchResultFactory;
            SearchResultUserControlTypes = new[] { VideoOS.Platform.Search.Results.SearchResultUserControlTypes.Video };
            // Each of these seven types has its own branch in CreateSearchFilterEditControl;
            // adding a type here without a branch leaves it to the base implementation.
            SearchFilterConfigurationTypes = new[]
            {
                typeof(TextBoxFilterConfiguration),
                typeof(SliderFilterConfiguration),
                typeof(CheckBoxFilterConfiguration),
                typeof(RangeSliderFilterConfiguration),
                typeof(ListSelectionFilterConfiguration),
                typeof(RegionSelectionFilterConfiguration),
                typeof(SmartSearchFilterConfiguration)
            };
        }

        /// <summary>
        /// Matching uses exact GetType() comparison, so a subclass of one of these configurations
        /// matches no branch and falls through to the base method; a null configuration fails at
        /// the first GetType() call.
        /// </summary>
        public override SearchFilterEditControl CreateSearchFilterEditControl(FilterConfigurationBase filterConfiguration)
        {
            if (filterConfiguration.GetType() == typeof(CheckBoxFilterConfiguration))
            {
                // Only the checkbox label text is carried over to the edit control.
                CheckBoxFilterConfiguration checkBoxFilterConfiguration = (CheckBoxFilterConfiguration)filterConfiguration;
                return new CheckBoxAttributeEditControl
                {
                    CheckBoxTextValue = checkBoxFilterConfiguration.CheckBoxTextValue
                };
            }

            if (filterConfiguration.GetType() == typeof(SliderFilterConfiguration))
            {
                // Slider and text box controls are returned with no settings copied from their
                // configuration.
                return new SliderAttributeEditControl();
            }

            if (filterConfiguration.GetType() == typeof(TextBoxFilterConfiguration))
            {
                return new TextBoxAttributeEditControl();
            }

            if (filterConfiguration.GetType() == typeof(ListSelectionFilterConfiguration))
            {
                var listSelectionFilterConfiguration = (ListSelectionFilterConfiguration)filterConfiguration;
                MultipleSelectionAttributeEditControl ctrl = new MultipleSelectionAttributeEditControl
                {
                    // Fall back to the default watermark if the configuration does not provide one
                    SearchBoxWatermark = listSelectionFilterConfiguration.SearchBoxWatermark ??
                                         Strings.SearchAttributeEditControlSearchTextBoxWatermark
                };
                // A null Items list leaves the control with no entries; otherwise each pair
                // becomes one entry, its key as Id and its value as the shown text.
                var items = listSelectionFilterConfiguration.Items;
                if (items != null)
                {
                    items.ForEach(i =>
                    {
                        ctrl.Items.Add(new ItemEntry() { Id = i.Key, DisplayValue = i.Value });
                    });
                }

                return ctrl;
            }

            if (filterConfiguration.GetType() == typeof(RangeSliderFilterConfiguration))
            {
                RangeSliderFilterConfiguration rangeSliderFilterConfiguration = (RangeSliderFilterConfiguration)filterConfiguration;
                RangeSelectorAttributeEditControl ctrl = new RangeSelectorAttributeEditControl();
                // Values are copied one to one, for example Minimum 0, Maximum 100 and StepSize 10
                // give a selector from 0 to 100 with ticks every 10.
                ctrl.RangeSelector.MinValue = rangeSliderFilterConfiguration.Minimum;
                ctrl.RangeSelector.MaxValue = rangeSliderFilterConfiguration.Maximum;
                ctrl.RangeSelector.RangeMin = rangeSliderFilterConfiguration.RangeMin;
                ctrl.RangeSelector.RangeMax = rangeSliderFilterConfiguration.RangeMax;
                ctrl.RangeSelector.TickFrequency = rangeSliderFilterConfiguration.StepSize;
                return ctrl;
            }

            if (filterConfiguration.GetType() == typeof(RegionSelectionFilterConfiguration))
            {
                return new RegionSelectionAttributeEditControl();
            }

            if (filterConfiguration.GetType() == typeof(SmartSearchFilterConfiguration))
            {
                return new SmartSearchFilterEditControl();
            }

            // Reached by any configuration type not matched above, including subclasses of the
            // handled types.
            return base.CreateSearchFilterEditControl(filterConfiguration);
        }

        public override SearchResultUserControl CreateSearchResultUserControl(Guid searchResultUserControlType)
        {
            // Any guid other than Video, including Guid.Empty, gets the placeholder control rather
            // than an error.
            if (searchResultUserControlType == VideoOS.Platform.Search.Results.SearchResultUserControlTypes.Video)
            {
                return _videoSearchResultFactory.Create();
            }

            return _unknownSearchResultFactory.Create();
        }
    }
}
