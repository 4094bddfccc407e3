/*
 * Presents one toggle for the titles of a set of ITitleToggleable items. The constructor sets the
 * initial state to true when any item's title is visible; later changes to the items do not
 * refresh it. Setting Visible pushes the new value to every item through SetTitleVisibility with
 * true as the second argument. Example: three items, one title shown, gives Visible true; setting
 * it to false calls SetTitleVisibility(false, true) on all three.
 */
using System.Collections.Generic;
using System.Linq;

using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.GisMap.ViewModels.LayersVisibility.Devices
{
    internal sealed class LayerVisibilityTitleData : LayerVisibilityItemData
    {
        #region Private fields

        private bool _visible;

        #endregion

        #region Construction

        public LayerVisibilityTitleData(
            [NotNull] string headline,
            [NotNull] IEnumerable<ITitleToggleable> titleToggleableVisibilityItemsData)
        {
            headline.NullCheck();
            titleToggleableVisibilityItemsData.NullCheck();

            TitleToggleableVisibilityItemsData = titleToggleableVisibilityItemsData;
            Headline = headline;
            SetDevicesTitleVisibility();
        }

        #endregion

        #region Private Properties

        [NotNull]
        private IEnumerable<ITitleToggleable> TitleToggleableVisibilityItemsData { get; }

        #endregion

        #region Private Methods

        private void SetDevicesTitleVisibility()
        {
            // Any() returns false for an empty set, so with no items the toggle starts unchecked.
            _visible = TitleToggleableVisibilityItemsData.Any(l => l.IsTitleVisible);
        }

        #endregion

        #region LayerVisibilityItemData Overrides

        public override bool Visible
        {
            get => _visible;
            set
            {
                // Items are updated only when SetProperty reports a change, so setting the current
                // value touches none of them.
                if (SetProperty(ref _visible, value))
                {
                    TitleToggleableVisibilityItemsData.ForEach(layer =>
                    {
                        layer.SetTitleVisibility(value, true);
                    });
                }
            }
        }

        #endregion
    }
}
