/*
 * Pairs a camera Item with its region selection for camera lists; id and name are read live from
 * the Item's FQID and Name.
 */
using System;
using VideoOS.Platform;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.DRARIVELPlugin.Criteria.ViewModels
{
    internal class CameraListItem<TRegionSelection> : ICameraListItem<TRegionSelection> where TRegionSelection : IRegionSelection
    {
        public Guid CameraId
        {
            get { return Item.FQID.ObjectId; }
        }

        public string CameraName
        {
            get { return Item.Name; }
        }

        public Item Item { get; }
        public TRegionSelection RegionSelection { get; }

        /// <summary>
        /// Both arguments must be non-null; regionSelection is compared with null directly because
        /// the generic parameter has no class constraint.
        /// </summary>
        public CameraListItem(Item item, TRegionSelection regionSelection)
        {
            item.NullCheck();
            if (regionSelection == null)
            {
                throw new ArgumentNullException(nameof(regionSelection));
            }

            Item = item;
            RegionSelection = regionSelection;
        }
    }
}
