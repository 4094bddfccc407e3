using System;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;
using VideoOS.Mobile.SDK.Portable.Server.Base.Connection;
using VideoOS.Mobile.SDK.Portable.Server.Exceptions;
using VideoOS.Mobile.SDK.Portable.Server.Interfaces;

namespace VideoOS.Mobile.SDK.Portable.Server.Base
{
    /// <summary>
    /// Sends change-stream requests for one stream and keeps StreamParams as the last set the
    /// server accepted. T needs a parameterless constructor so StreamParams starts as a fresh
    /// instance rather than null.
    /// </summary>
    public class StreamControl<T> : IStreamControlAsync<T>, IStreamControlSync<T>, IStreamControlAwait<T> where T : StreamParams, new()
    {
        protected readonly IConnection _connection;
        protected readonly Guid _videoId;
        protected readonly OnResponse<BaseCommandResponse> _onSuccessChangeStream;

        /// <summary>
        /// Stream parameters <see cref="StreamParams" />
        /// represent basic stream parameters like compression, rotation and stream type.
        /// </summary>
        public T StreamParams { get; } = new T();

        /// <summary>
        /// The constructor.
        /// </summary>
        /// <param name="connection">A connection.</param>
        internal StreamControl(IConnection connection)
            : this(connection, Guid.Empty, null)
        {
        }

        /// <summary>
        /// The constructor.
        /// </summary>
        /// <param name="connection">A connection.</param>
        /// <param name="videoId">Stream id.</param>
        /// <param name="onSuccessChangeStream">Callback function to execute once requested operation is done.</param>
        internal StreamControl(IConnection connection, Guid videoId, OnResponse<BaseCommandResponse> onSuccessChangeStream)
        {
            // The one-argument constructor passes Guid.Empty and no callback, so such a control
            // never overrides the caller's VideoId and has no owner hook.
            _connection = connection;
            _videoId = videoId;
            _onSuccessChangeStream = onSuccessChangeStream;
        }

        /// <summary>
        /// This method changes the stream parameters. (Asynchronous)
        /// </summary>
        /// <param name="streamParams">The stream parameters to use.</param>
        /// <param name="onSuccess">The method to call upon success. Null is valid.</param>
        /// <param name="onFail">The method to call upon failure (or possibly timeout). Null is valid.</param>
        /// <returns>Returns an identifier which can be used in abort to cancel a request.</returns>
        public IAsyncResult ChangeStream(T streamParams, OnResponse<BaseCommandResponse> onSuccess = null, OnResponse<BaseCommandResponse> onFail = null)
        {
            var command = new Command();
            command.SetCommandKind(Command.CommandKinds.ChangeStream);
            // Only a non-empty id is applied, and it is written into the caller's own object, so
            // the caller sees its VideoId changed.
            if (_videoId != Guid.Empty)
                streamParams.VideoId = _videoId;
            streamParams.ConvertToCommand(ref command);
            // StreamParams is updated only on success, so a rejected change leaves the previously
            // accepted values in place.
            var localOnSuccessChangeStream = new OnResponse<BaseCommandResponse>(
                baseCommandResponse => { StreamParams.InitFromAnother(streamParams); });

            // Combined delegates run in order: local copy, owner callback, caller callback. The
            // owner callback reads StreamParams, so the local copy must stay first. Null callbacks
            // drop out of the combination.
            return _connection.SendCommand(command, localOnSuccessChangeStream + _onSuccessChangeStream + onSuccess, onFail);
        }

        /// <summary>
        /// Change the stream parameters. (Synchronous)
        /// </summary>
        /// <param name="streamParams">The stream parameters to used.</param>
        /// <param name="timeout">How long to wait for a response from the server before failing.</param>       
        /// <returns>Returns null upon success and throws a <see cref="BaseServerCommunicationException" /> if failing.</returns>
        public BaseCommandResponse ChangeStream(T streamParams, TimeSpan timeout)
        {
            // No callbacks are passed here; ProcessResult waits for the outcome and throws on
            // failure.
            var x = ChangeStream(streamParams);
            return _connection.ProcessResult(x, timeout);
        }

        /// <summary>
        /// Change the stream parameters. (Awaitable)
        /// </summary>
        /// <param name="tVideoParams">The stream parameters.</param>
        /// <param name="timeout">How long to wait for a response from the server before failing.</param>
        /// <returns>Returns null upon success and throws a <see cref="BaseServerCommunicationException" /> if failing.</returns>
        public async System.Threading.Tasks.Task<BaseCommandResponse> ChangeStreamAsync(T tVideoParams, TimeSpan timeout)
        {
            var x = ChangeStream(tVideoParams);
            return await _connection.ProcessResultTask(x, timeout);
        }
    }
}
