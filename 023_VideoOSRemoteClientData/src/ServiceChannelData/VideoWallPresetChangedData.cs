/*
 * Reports an action on a video wall preset, passing both the preset id and its parent id through.
 */
using System;

namespace VideoOS.RemoteClient.Data.ServiceChannelData
{
    public class VideoWallPresetChangedData : BaseChangedData
    {
        public VideoWallPresetChangedData(Guid id, Guid parentId, Action action)
            : base(id, parentId, action)
        {
        }
    }
}
