using System;
using System.Threading.Tasks;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;
using VideoOS.Mobile.SDK.Portable.Server.Interfaces;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.Connection
{
    /// <summary>
    /// Implements IPtz commands for sending directly on a Connection object.
    /// </summary>
    public class Ptz : IPtzAwait
    {
        private readonly IConnection _connection;

        /// <summary>
        /// Guid.Empty means no video binding; commands then go by camera id.
        /// </summary>
        private readonly Guid _videoId;

        /// <summary>
        /// Creates an instance using a connection for sending commands.
        /// </summary>
        /// <param name="connection"></param>
        public Ptz(IConnection connection) : this(connection, Guid.Empty)
        {
        }

        /// <summary>
        /// Create an instance using videoid for sending commands (CameraId of command will not be used)
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="videoId"></param>
        public Ptz(IConnection connection, Guid videoId)
        {
            _connection = connection;
            _videoId = videoId;
        }

        #region IPtzSync

        /// <summary>
        /// Send a PTZ (Pan Tilt Zoom) command.
        /// </summary>
        /// <param name="tPtzParams">Required parameters:
        /// CameraId or when instantiated with a VideoId.
        /// </param>
        /// <param name="timeout">Time to wait for an answer. A TimeoutException will be thrown if the operation times out.</param>
        public BaseCommandResponse ControlPtz(PtzParams tPtzParams, TimeSpan timeout)
        {
            var asyncResult = ControlPtz(tPtzParams, onSuccess: null, onFail: null);
            return _connection.ProcessResult(asyncResult, timeout);
        }

        /// <summary>
        /// Get a list of PTZ presets for a Camera.
        /// </summary>
        /// <param name="cameraId">Get presets for this camera. Not used when instantiated with VideoId.</param>
        /// <param name="timeout">Time to wait for an answer. A TimeoutException will be thrown if the operation times out.</param>
        public GetPtzPresetsResponse GetPtzPresets(Guid cameraId, TimeSpan timeout)
        {
            var asyncResult = GetPtzPresets(cameraId, onSuccess: null, onFail: null);
            // ProcessResult returns the base response, so it is wrapped here to expose the
            // presets.
            return new GetPtzPresetsResponse(_connection.ProcessResult(asyncResult, timeout));
        }

        #endregion IPtzSync


        #region IPtzAsync

        /// <summary>
        /// Send a PTZ (Pan Tilt Zoom) command.
        /// </summary>
        /// <param name="tPtzParams">Required parameters:
        /// CameraId or when instantiated with a VideoId.
        /// </param>
        /// <param name="onSuccess">Called when succesfully replies.</param>
        /// <param name="onFail">Called when communication fails or if server replies with an error.</param>
        public IAsyncResult ControlPtz(PtzParams tPtzParams, OnResponse<BaseCommandResponse> onSuccess = null,
            OnResponse<BaseCommandResponse> onFail = null)
        {
            Command tr = new Command();
            tr.SetCommandKind(Command.CommandKinds.ControlPTZ);
            // When bound to a video, the PTZ command becomes a ChangeStream on that video; the
            // second SetCommandKind replaces PTZ.
            if (_videoId != Guid.Empty)
            {
                tr.InputParams.Add(new Parameter("VideoId", _videoId.ToString()));
                tr.SetCommandKind(Command.CommandKinds.ChangeStream);
            }

            // PtzParams is converted after the kind and VideoId are set, so its parameters are
            // added to whichever command kind was chosen.
            tPtzParams.ConvertToCommand(ref tr);

            return _connection.SendCommand(tr, onSuccess, onFail);
        }

        /// <summary>
        /// Get a list of PTZ presets for a Camera.
        /// </summary>
        /// <param name="cameraId">Get presets for this camera. Not used when instantiated with VideoId.</param>
        /// <param name="onSuccess">Called when succesfully replies.</param>
        /// <param name="onFail">Called when communication fails or if server replies with an error.</param>
        public IAsyncResult GetPtzPresets(Guid cameraId,
            OnResponse<GetPtzPresetsResponse> onSuccess = null,
            OnResponse<GetPtzPresetsResponse> onFail = null)
        {
            Command tr = new Command();
            tr.SetCommandKind(Command.CommandKinds.GetPtzPresets);

            // VideoId and CameraId are each added only when not Guid.Empty; both can be sent
            // together, and with both empty the command has no target.
            if (_videoId != Guid.Empty)
            {
                tr.InputParams.Add(new Parameter("VideoId", _videoId.ToString()));
            }

            if(cameraId != Guid.Empty)
            {
                tr.InputParams.Add(new Parameter("CameraId", cameraId.ToString()));
            }

            // The factory turns the raw reply into GetPtzPresetsResponse before the callbacks are
            // invoked.
            return _connection.SendCommand(tr, onSuccess, onFail, response => new GetPtzPresetsResponse(response));
        }


        #endregion IPtzAsync


        #region IPtzTaskAsync

        /// <summary>
        /// Send a PTZ (Pan Tilt Zoom) command.
        /// </summary>
        /// <param name="tPtzParams">Required parameters:
        /// CameraId or when instantiated with a VideoId.
        /// </param>
        /// <param name="timeout">Time to wait for an answer. A TimeoutException will be thrown if the operation times out.</param>
        public async Task<BaseCommandResponse> ControlPtzAsync(PtzParams tPtzParams, TimeSpan timeout)
        {
            var asyncResult = ControlPtz(tPtzParams, onSuccess: null, onFail: null);
            // Waits without blocking a thread; the timeout behaves as in the blocking form.
            return await _connection.ProcessResultTask(asyncResult, timeout);
        }

        /// <summary>
        /// Get a list of PTZ presets for a Camera.
        /// </summary>
        /// <param name="cameraId">Get presets for this camera. Not used when instantiated with VideoId.</param>
        /// <param name="timeout">Time to wait for an answer. A TimeoutException will be thrown if the operation times out.</param>
        public async Task<GetPtzPresetsResponse> GetPtzPresetsAsync(Guid cameraId, TimeSpan timeout)
        {
            var asyncResult = GetPtzPresets(cameraId, onSuccess: null, onFail: null);
            return new GetPtzPresetsResponse(await _connection.ProcessResultTask(asyncResult, timeout));
        }

        #endregion
    }
}
