using System.Collections.Generic;
using System.Linq;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.GisMap.ViewModels.LayersVisibility.Devices {
    /// <summary>
    /// Implementation of <see cref="LayerVisibilityItemData"/> to hold information to get Background Discs visibility information
    /// </summary>
    internal sealed class LayerVisibilityBackGroundDiskData : LayerVisibilityItemData {
        
        /// <summary>
        /// Underlying field for the <seealso cref="Visible"/> property
        /// </summary>
        private bool _visible;
        
        /// <summary>
        /// The list of <see cref="IBackgroundDiskToggleable"/> to base toggling behavior on.
        /// </summary>
        [NotNull]
        private IEnumerable<IBackgroundDiskToggleable> BackGroundDiskToggleableVisibilityItemsData { get; }

        /// <summary>
        /// Initialize's a new instance of <seealso cref="LayerVisibilityBackGroundDiskData"/> class.
        /// </summary>
        /// <param name="headline">The Text for this <see cref="LayerVisibilityItemData"/></param>
        /// <param name="backGroundDiskToggleableVisibilityItemsData">The sub of this <see cref="IBackgroundDiskToggleable"/> data list.</param>
        public LayerVisibilityBackGroundDiskData(
            [NotNull] string headline,
            [NotNull] IEnumerable<IBackgroundDiskToggleable> backGroundDiskToggleableVisibilityItemsData) {
            
            headline.NullCheck(nameof(headline));
            backGroundDiskToggleableVisibilityItemsData.NullCheck(nameof(backGroundDiskToggleableVisibilityItemsData));
            
            BackGroundDiskToggleableVisibilityItemsData = backGroundDiskToggleableVisibilityItemsData;
            
            Headline = headline;
            
            // The initial state is derived from the layers, and the backing field is set directly
            // so that construction neither raises a change notification nor pushes visibility back
            // to the layers.
            SetDevicesBackgroundDiskVisibility();
        }
        
        /// <inheritdoc cref="Visible"/>
        public override bool Visible {
            get => _visible; 
            set {
                // The layers are pushed only when the value actually changes. Setting the same
                // value again does not reapply it to layers that have drifted.
                if (SetProperty(ref _visible, value)) {
                    BackGroundDiskToggleableVisibilityItemsData.ForEach(layer => {
                        layer.SetBackgroundDiskVisibility(value, true);
                    });
                }
            }
        }
        
        /// <summary>
        ///  Calculates the correct toggling state for the background disks.
        /// </summary>
        private void SetDevicesBackgroundDiskVisibility() {
            // The value is true when at least one disk is visible. For example, with two layers of
            // which only one shows its disk, the toggle starts on, and turning it off hides both.
            _visible = BackGroundDiskToggleableVisibilityItemsData.Any(l => l.IsBackgroundDiskVisible);
        }
    }
}
