/*
 * List of upstream channel settings that is loaded from and saved to a configuration item's
 * properties by channel index. The matcher clears and reassigns the camera ids in it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Mobile.Management;
using VideoOS.Mobile.Windows.Log;
using VideoOS.Platform;


namespace VideoOS.Mobile.Administrator.Admin.Mobile
{
    internal class UpstreamParamsList : List<UpstreamParams>
    {

        public bool InitFromItem(Item item)
        {
            bool modified = false;
            Clear();
            // The count property sets how many channels are read. An entry whose settings throw is
            // logged and skipped, so the entries after it move up one position.
            int count = Convert.ToInt32(item.Properties["VideoUploadCameraCount"]);

            for (int idx = 0; idx < count; idx++)
            {
                try
                {
                    UpstreamParams upParams = new UpstreamParams();
                    modified |= upParams.InitFromSettings(item.Properties, idx);
                    Add(upParams);
                }
                catch (Exception)
                {
                    Portable.Log.Log.Error("UpstreamUserControl.FillContent: ", "Something hasn't bean persisted");
                }

            }
            UpdateIdx();
            return modified;
        }

        /// <summary>
        /// ChannelIdx is the 1-based list position, so the third entry gets 3.
        /// </summary>
        public void UpdateIdx()
        {
            for (int idx = 0; idx < Count; idx++)
            {
                this[idx].ChannelIdx = idx + 1;
            }
        }

        public void SaveToItem(Item item, int fromIndex)
        {
            for (int count = 0; count < Count; count++)
            {
                UpstreamParams dataItem = this.ElementAt(count);
                // Entries are written at their current list positions, 0 to Count-1.
                dataItem.SaveToItem(item.Properties, count);
            }
        }

        public void ClearCameraIds()
        {
            foreach (UpstreamParams upParams in this)
            {
                upParams.CameraId = Guid.Empty;
            }
        }
    }
}
