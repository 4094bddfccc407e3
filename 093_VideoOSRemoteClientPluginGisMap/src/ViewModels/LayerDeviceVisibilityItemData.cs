/*
 * Groups device item rows under one parent row whose single Visible switch hides or restores them
 * all. The constructor stores the children, sets the headline, and works out the starting
 * visibility from the children's layers. It then adds every child to Children so the rows appear
 * nested. Turning the switch off first records each child layer's current visibility in WasVisible
 * and then hides all of them. Turning it back on shows only the layers recorded as visible.
 */
using System.Collections.Generic;
using System.Linq;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels.LayersVisibility.Specifications;
using VideoOS.RemoteClient.Plugin.GisMap.resources;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.GisMap.ViewModels
{
    internal sealed class LayerDeviceVisibilityItemData : LayerVisibilityItemData
    {
        private bool _visible;

        [NotNullAttribute]
        private IEnumerable<LayerVisibilityItemData> ChildrenItemsData { get; }

        [NotNullAttribute]
        private IEnumerable<LayerVisibilityItemData> DependentDeviceVisibilityItemsData
        {
            // Children without a layer are dropped so the show and hide loops can use Layer
            // freely. The Where is lazy, so the filter runs again on every read.
            get { return ChildrenItemsData.Where(di => di.Layer != null); }
        }

        [NotNullAttribute]
        private NotNullMapLayerSpecification NotNullMapLayerSpecification { get; }

        public override bool Visible
        {
            get { return _visible; }
            set
            {
                // Child layers are touched only when SetProperty reports a real change. The base
                // Visible setter is not called, so this group row sends no telemetry of its own.
                if (base.SetProperty(ref _visible, value, nameof(Visible)))
                {
                    if (value) ShowDependentChildrenPreviouslyVisible();
                    else
                    {
                        // Recording must come before hiding. In the other order every WasVisible
                        // would be false, and switching back on would show nothing.
                        SetPreviousVisibleState();
                        HideAllDependentChildren();
                    }
                }
            }
        }

        internal LayerDeviceVisibilityItemData([NotNullAttribute]IEnumerable<LayerVisibilityItemData> childrenItemsData)
        {
            childrenItemsData.NullCheck();

            ChildrenItemsData = childrenItemsData;
            Headline = Strings.LayerFlyoutDevices;
            NotNullMapLayerSpecification = new NotNullMapLayerSpecification();
            // This writes the field directly instead of using the setter, so building the row
            // never hides or shows any child layer. It relies on ChildrenItemsData and the
            // specification being assigned first.
            SetDevicesVisibility();
            LoadChildren();
        }

        private void SetDevicesVisibility()
        {
            var layers = ChildrenItemsData
                .Where(di => NotNullMapLayerSpecification.IsSatisfiedBy(di.Layer))
                .Select(di => di.Layer).ToList();
            // For example, child layers with visibility false, true, false give true. When no
            // child qualifies, Any returns false.
            _visible = layers.Any(l => l.IsVisible);
        }

        private void LoadChildren()
        {
            // ChildrenItemsData is enumerated here and again on every filter, so a lazy sequence
            // passed in would be evaluated each time.
            foreach (var child in ChildrenItemsData) Children.Add(child);
        }

        private void ShowDependentChildrenPreviouslyVisible()
        {
            DependentDeviceVisibilityItemsData.Where(di => di.WasVisible).ForEach(di =>
            {
                di.Layer.IsVisible = true;
            });
        }

        private void HideAllDependentChildren()
        {
            DependentDeviceVisibilityItemsData.ForEach(di =>
            {
                di.Layer.IsVisible = false;
            });
        }

        private void SetPreviousVisibleState()
        {
            foreach (var dependentDeviceVisibilityItem in DependentDeviceVisibilityItemsData)
                dependentDeviceVisibilityItem.WasVisible = dependentDeviceVisibilityItem.Layer.IsVisible;
        }
    }
}
