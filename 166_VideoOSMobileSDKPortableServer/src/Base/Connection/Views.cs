/*
 * Requests view lists over a connection. Each callback method builds a GetViews or
 * GetAllViewsAndCameras command from ViewParams and passes SendCommand a factory for the typed
 * response. The timeout methods reuse these with null callbacks and then either block in
 * ProcessResult or await ProcessResultTask. GetViews yields a GetSubItemsResponse, and the
 * combined request yields a GetAllItemsResponse.
 */
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;
using VideoOS.Mobile.SDK.Portable.Server.Interfaces;
using System;
using System.Threading.Tasks;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.Connection
{
    public class Views : IViewsSync, IViewsAsync, IViewsAwait
    {
        /// <summary>
        /// Every request goes through this one connection, fixed at construction.
        /// </summary>
        private readonly IConnection _connection;

        /// <summary>
        /// Constructor of Views
        /// </summary>
        /// <param name="connection"></param>
        public Views(IConnection connection)
        {
            _connection = connection;
        }

        ///<inheritdoc />
        public GetSubItemsResponse GetViews(ViewParams viewParams, TimeSpan timeout)
        {
            // Null callbacks mean no one is notified. The reply is taken from ProcessResult, which
            // waits up to timeout, and is then wrapped.
            var result = GetViews(viewParams, null, null);
            return new GetSubItemsResponse(_connection.ProcessResult(result, timeout));
        }

        ///<inheritdoc />
        public GetAllItemsResponse GetAllViewsAndCameras(ViewParams viewParams, TimeSpan timeout)
        {
            // Same blocking path as GetViews, but the result is wrapped as the combined
            // views-and-cameras response.
            var result = GetAllViewsAndCameras(viewParams, null, null);
            return new GetAllItemsResponse(_connection.ProcessResult(result, timeout));
        }

        ///<inheritdoc />
        public IAsyncResult GetViews(ViewParams viewParams,
            OnResponse<GetSubItemsResponse> onSuccess = null,
            OnResponse<GetSubItemsResponse> onFail = null)
        {
            var c = new Command();
            c.SetCommandKind(Command.CommandKinds.GetViews);
            viewParams.ConvertToCommand(ref c);

            // The factory gives callbacks a GetSubItemsResponse rather than the bare base
            // response.
            return _connection.SendCommand(c, onSuccess, onFail, response => new GetSubItemsResponse(response));
        }

        ///<inheritdoc />
        public IAsyncResult GetAllViewsAndCameras(ViewParams viewParams,
            OnResponse<GetAllItemsResponse> onSuccess = null,
            OnResponse<GetAllItemsResponse> onFail = null)
        {
            var c = new Command();
            c.SetCommandKind(Command.CommandKinds.GetAllViewsAndCameras);
            viewParams.ConvertToCommand(ref c);

            // Same shape as GetViews; only the command kind and the response type differ.
            return _connection.SendCommand(c, onSuccess, onFail, response => new GetAllItemsResponse(response));
        }

        ///<inheritdoc />
        public async Task<GetSubItemsResponse> GetViewsAsync(ViewParams viewParams, TimeSpan timeout)
        {
            var result = GetViews(viewParams, null, null);
            // Awaits the reply instead of blocking, then wraps it as the synchronous overload
            // does.
            return new GetSubItemsResponse(await _connection.ProcessResultTask(result, timeout));
        }

        ///<inheritdoc />
        public async Task<GetAllItemsResponse> GetAllViewsAndCamerasAsync(ViewParams viewParams, TimeSpan timeout)
        {
            var result = GetAllViewsAndCameras(viewParams, null, null);
            // Awaiting counterpart of the timed combined request.
            return new GetAllItemsResponse(await _connection.ProcessResultTask(result, timeout));
        }
    }
}
