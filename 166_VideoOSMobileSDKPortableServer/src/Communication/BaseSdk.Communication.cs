/*
 * Declares the client-side Connector, which implements start and stop control, state-change
 * notification and disposal. It exposes requests for video streams, view items, exports and
 * bookmarks. ConnectorEventArgs carries a ConnectorStates value.
 */
using System;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.Interfaces;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.Video;

namespace VideoOS.Mobile.SDK.Portable.Server.Communication
{
    /// <summary>
    /// client connection class to request video streams, jpg images and native synchronous asynchronous command/events channel communication
    /// </summary>
    public class Connector : IControl, IStateChange, IDisposable
    {
        public void Start()
        {
            throw new NotImplementedException();
        }

        public void Stop()
        {
            throw new NotImplementedException();
        }

        public event EventHandler OnStateChange;

        public EventArgs GetState()
        {
            throw new NotImplementedException();
        }

        public void Dispose()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns a VideoStream object rather than an IAsyncResult, unlike the request methods
        /// below.
        /// </summary>
        public VideoStream RequestStream(VideoParams tVideoParams)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Each request returns an IAsyncResult and takes an optional OnCompletion callback that
        /// defaults to null.
        /// </summary>
        public IAsyncResult GetViewItems(Guid itemId, OnCompletion callback = null)
        {
            throw new NotImplementedException();
        }

        public IAsyncResult StartExport(ExportParams exportParams, OnCompletion callback = null)
        {
            throw new NotImplementedException();
        }

        public IAsyncResult GetExport(Guid exportId, OnCompletion callback = null)
        {
            throw new NotImplementedException();
        }

        public IAsyncResult DeleteExport(Guid exportId, OnCompletion callback = null)
        {
            throw new NotImplementedException();
        }

        public IAsyncResult CreateBookmark(BookmarkParams bookmarkParams, OnCompletion callback = null)
        {
            throw new NotImplementedException();
        }
    }

    public class ConnectorEventArgs : EventArgs
    {
        /// <summary>
        /// A public field, not a property, holding the connector state.
        /// </summary>
        public ConnectorStates State;
    }
}
