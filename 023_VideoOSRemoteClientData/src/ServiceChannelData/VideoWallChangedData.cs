/*
 * Reports an action on a whole video wall, with ParentId left empty.
 */
using System;

namespace VideoOS.RemoteClient.Data.ServiceChannelData
{
    public class VideoWallChangedData : BaseChangedData
    {
        public VideoWallChangedData(Guid id, Action action)
            : base(id, action)
        {
        }
    }
}
