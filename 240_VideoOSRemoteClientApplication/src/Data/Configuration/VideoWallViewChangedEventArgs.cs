/*
 * Event arguments carrying the Guid of a video wall view; the constructor sets it once and the
 * property exposes it read-only.
 */
using System;

namespace VideoOS.RemoteClient.Application.Data.Configuration
{
    public class VideoWallViewChangedEventArgs : EventArgs
    {
        System.Guid _videoWallViewId;

        public System.Guid VideoWallViewId
        {
            get { return _videoWallViewId; }
        }

        #region Constructors

        public VideoWallViewChangedEventArgs(System.Guid videoWallViewId)
        {
            this._videoWallViewId = videoWallViewId;
        }

        #endregion
    }
}
