/*
 * Keeps the ordered list of upstream channel settings and loads and saves them against an item's
 * properties by zero-based index. ChannelIdx is numbered from 1 in list order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform;

namespace VideoOS.Mobile.Administrator.Admin.Mobile.VideoPush
{
    internal class UpstreamParamsList : List<UpstreamParams>
    {
        public bool InitFromItem(Item item)
        {
            var update = false;

            Clear();

            var items = Convert.ToInt32(item.Properties["VideoUploadCameraCount"]);
            // An entry whose settings throw is logged and left out, so the list can be shorter
            // than the stored count and later entries move up in position.
            for (var index = 0; index < items; index++)
                try
                {
                    var p = new UpstreamParams();
                    update |= p.InitFromSettings(item.Properties, index);
                    Add(p);
                }
                catch (Exception e)
                {
                    MobileDefinition.Log.Exception(e);
                }

            // ChannelIdx follows list position, so three loaded entries get 1, 2 and 3. The result
            // is true if any entry regenerated its configuration ID.
            UpdateIdx();
            return update;
        }

        public void UpdateIdx()
        {
            for (var i = 0; i < Count; i++)
                this[i].ChannelIdx = i + 1;
        }

        public void SaveToItem(Item item)
        {
            // Entries are written at their current positions, so a gap left by a skipped entry on
            // load is closed.
            for (var index = 0; index < Count; index++)
                this.ElementAt(index).SaveToItem(item.Properties, index);
        }

        public void ClearCameraIds()
        {
            // Each setter call also resets the name to the placeholder.
            foreach (var p in this)
                p.CameraId = Guid.Empty;
        }
    }
}
