/*
 * Adds the location layer's context menu: its XAML resources, the set-as-home command and the
 * flags that decide which entries apply. SetAsHomeLocationCommand forwards to the selected
 * location item's own SetAsHomeCommand.
 */
namespace VideoOS.RemoteClient.GisMapData.MapLayers.Locations
{
    using System.Linq;

    using VideoOS.RemoteClient.GisMapData.MapItems;
    using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

    public partial class LocationItemsMapLayer
    {
        private void PrepareContextMenu()
        {
            AddResourceDictionary("resources/ContextMenu/LocationMapItemContextMenuItems.xaml");

            // Expects exactly one selected item and casts it to LocationMapItem, which
            // CanSetAsHome checks.
            SetAsHomeLocationCommand = new DelegateCommand(a => { ((LocationMapItem)SelectedItems.Single()).SetAsHomeCommand.Execute(a); });
        }


        /// <summary>
        /// True for one selected location or for an empty selection.
        /// </summary>
        public bool CanNavigateToLocation
        {
            get
            {
                if (SingleSelection && SelectedItems.Single() is LocationMapItem)
                {
                    return true;
                }

                return SelectedItems.Count == 0;
            }
        }

        /// <summary>
        /// False unless one location that is not already the home location is selected.
        /// </summary>
        public bool CanSetAsHome
        {
            get
            {
                if (SingleSelection)
                {
                    var item = SelectedItems.Single() as LocationMapItem;
                    if (item != null)
                    {
                        return !item.IsHomeLocation;
                    }                    
                }

                return false;
            }
        }
    }
}
