/*
 * Builds the two recordings queries, the sequence list and the recording time, as meta-channel
 * commands and sends them over the shared connection. Each query has an async overload that
 * returns the pending IAsyncResult and takes optional success and fail callbacks. It also has a
 * sync overload that calls the async one without callbacks and then waits through the connection
 * for the result.
 */
using System;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;
using VideoOS.Mobile.SDK.Portable.Server.Interfaces;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.Connection
{
    //------------------------------------------------------------------------------------------------------
    public class SequencesCommands : IRecordingsSync, IRecordingsAsync
    {
        private readonly IConnection _connection;
        //------------------------------------------------------------------------------------------------------
        public SequencesCommands(IConnection connection)
        {
            _connection = connection;
        }

        /// <summary>
        /// Blocks for at most the given timeout. ProcessResult turns the pending call into the raw
        /// response, which is then wrapped in the typed response here.
        /// </summary>
        public GetSequencesResponse GetSequences(SequenceParams sequenceParams, TimeSpan timeout)
        {
            IAsyncResult ar = GetSequences(sequenceParams);
            return new GetSequencesResponse(_connection.ProcessResult(ar, timeout));
        }

        public GetRecordingTimeResponse GetRecordingTime(PlaybackParams playbackParams, SequenceParams sequenceParams, TimeSpan timeout)
        {
            IAsyncResult ar = GetRecordingTime(playbackParams, sequenceParams);
            return new GetRecordingTimeResponse(_connection.ProcessResult(ar, timeout));
        }

        public IAsyncResult GetSequences(SequenceParams sequenceParams, OnResponse<GetSequencesResponse> onSuccess = null, OnResponse<GetSequencesResponse> onFail = null)
        {
            // The command kind is set first. The parameter objects then add their values to the
            // same Command through ref.
            Command command = new Command();
            command.SetCommandKind(Command.CommandKinds.GetSequences);
            sequenceParams.ConvertToCommand(ref command);
            // The lambda turns the raw response into the typed response that is handed to
            // onSuccess or onFail.
            return _connection.SendCommand(command, onSuccess, onFail, response => new GetSequencesResponse(response));
        }

        public IAsyncResult GetRecordingTime(PlaybackParams playbackParams, SequenceParams sequenceParams, OnResponse<GetRecordingTimeResponse> onSuccess = null, OnResponse<GetRecordingTimeResponse> onFail = null)
        {
            Command command = new Command();
            command.SetCommandKind(Command.CommandKinds.GetRecordingTime);
            // Playback and sequence parameters both write into one command, so a single request
            // carries both sets of values.
            playbackParams.ConvertToCommand(ref command);
            sequenceParams.ConvertToCommand(ref command);
            return _connection.SendCommand(command, onSuccess, onFail, response => new GetRecordingTimeResponse(response));
        }
    }
}
