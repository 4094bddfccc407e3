using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;
using VideoOS.Mobile.SDK.Portable.Server.Base.Connection;
using VideoOS.Mobile.SDK.Portable.Server.Interfaces;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.Video
{
    /// <summary>
    /// Client-side representation for a live video stream. Interface consists of a few delegates to listen for incoming data and additional methodes to control the stream. The Video object will try to provide you with as much data as possible unless you tell it to slow down by declaring which version of the binary format you are able to parse or a maximum frame rate you're interested in.
    /// If you plan on doing PTZ controls this is also controlled from this object. This requires the use of the <see cref="CameraCapabilities" />. When CameraCapabilities is received it comes with access to the Ptz object which is where all commands resides.
    /// Normal use: First step is usually to create a Video object using methods on the <see cref="Connection" /> object.
    /// A separate thread will be created and started, counting and parsing incoming data.
    /// Errors are logged to the log. Lost connection or other unexpected reasons will cause data to stop arriving. The object will continue to try and re-establish the connection until disposed.
    /// </summary>
    public class LiveVideo : Video
    {
        /// <summary>
        /// PTZ (Pan Tilt Zoom) controls (if supported)
        /// </summary>
        public new StreamPtz Ptz { get; }

        internal LiveVideo(RequestStreamResponseLive response, IConnection iConnection, IOnVideoStream onVideoStream = null, string alias = "MeltaLioMobile/Video")
            : base(response, iConnection, onVideoStream, alias)
        {
            // Created after the base constructor, so Ptz is still null while the base Initialize
            // runs. The new modifier hides the base member, so a base-typed reference sees the
            // base Ptz instead.
            Ptz = new StreamPtz(iConnection, response.VideoId);
        }
    }
}
