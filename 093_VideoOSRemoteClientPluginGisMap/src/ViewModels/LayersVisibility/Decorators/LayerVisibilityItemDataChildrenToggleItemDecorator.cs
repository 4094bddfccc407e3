/*
 * Adds one child visibility entry that groups every layer implementing a chosen feature type.
 * Decorate filters MapLayers by NotNullWithItemsMapLayerSpecification and then by
 * TToggleableFeature. When nothing matches, it adds no child. Otherwise it builds a
 * TLayerVisibilityItemData from the headline and the matching list, and appends it to the item's
 * Children.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels.LayersVisibility.Specifications;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.GisMap.ViewModels.LayersVisibility.Decorators
{
    /// <summary>
    /// TLayerVisibilityItemData must have a public constructor taking a string and a list of
    /// TToggleableFeature. For instance, LayerVisibilityTitleData(string,
    /// IEnumerable&lt;ITitleToggleable&gt;) fits when TToggleableFeature is ITitleToggleable.
    /// </summary>
    internal sealed class LayerVisibilityItemDataChildrenToggleItemDecorator<TToggleableFeature, TLayerVisibilityItemData>
        : ILayerVisibilityItemDataChildrenDecorator where TToggleableFeature : class
        where TLayerVisibilityItemData : LayerVisibilityItemData
    {
        #region Construction

        public LayerVisibilityItemDataChildrenToggleItemDecorator(
            [NotNull] string headline,
            [NotNull] IEnumerable<MapLayer> mapLayers)
        {
            headline.NullCheck();
            mapLayers.NullCheck();

            Headline = headline;
            // The enumerable is stored, not copied, so each Decorate call sees the source's
            // current contents.
            MapLayers = mapLayers;
        }

        #endregion

        #region Private Properties

        [NotNull]
        private string Headline { get; }

        [NotNull]
        private IEnumerable<MapLayer> MapLayers { get; }

        [NotNull]
        private NotNullWithItemsMapLayerSpecification NotNullWithItemsMapLayerSpecification { get; } =
            new NotNullWithItemsMapLayerSpecification();

        #endregion

        #region ILayerVisibilityItemDataChildrenDecorator Members

        public void Decorate([NotNull] LayerVisibilityItemData layerVisibilityItemData)
        {
            layerVisibilityItemData.NullCheck();

            var item = CreateToggleableLayerVisibilityItemData();
            if (item is null)
            {
                return;
            }

            // An empty match leaves Children unchanged instead of adding an entry with nothing to
            // toggle.
            layerVisibilityItemData.Children.Add(item);
        }

        #endregion

        #region Private Methods

        private LayerVisibilityItemData CreateToggleableLayerVisibilityItemData()
        {
            // The spec check runs before the type filter, so only layers that pass it can appear
            // in the child.
            var toggleableFeatures = MapLayers
                .Where(ml => NotNullWithItemsMapLayerSpecification.IsSatisfiedBy(ml))
                .OfType<TToggleableFeature>()
                .ToList();

            return !toggleableFeatures.Any()
                ? null
                : (TLayerVisibilityItemData)Activator.CreateInstance(
                    typeof(TLayerVisibilityItemData),
                    Headline,
                    toggleableFeatures);
        }

        #endregion
    }
}
