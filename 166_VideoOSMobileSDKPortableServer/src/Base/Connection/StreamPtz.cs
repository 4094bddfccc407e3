/*
 * Exposes the Ptz base class for one video stream through the stream PTZ sync, async and await
 * interfaces, and adds no members.
 */
using System;
using VideoOS.Mobile.SDK.Portable.Server.Interfaces;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.Connection
{
    public class StreamPtz : Ptz, IStreamPtzAsync, IStreamPtzSync, IStreamPtzAwait
    {
        public StreamPtz(IConnection connection, Guid videoId)
            : base(connection, videoId)
        {
        }
    }
}
