/*
 * Video stream objects with commands tied to their stream: LiveVideo adds PTZ control and preset
 * listing, and PlaybackVideo adds playback changes. Each async method builds a Command carrying
 * this stream's VideoId, lets the parameter object add its own inputs, sends it over the
 * connection and returns the IAsyncResult. Each sync overload calls the async one, then waits up
 * to the given timeout with Connection.ProcessResult.
 */
using VideoOS.Mobile.MetaChannel;
using VideoOS.Mobile.Utilities;
using VideoOS.Mobile.VideoChannel;

namespace VideoOS.Mobile.SDK.Server
{
    public class LiveVideo : Video, IAsyncPtz, ISyncPtz
    {
        internal LiveVideo(RequestStreamResponseLive response, IConnection iConnection, string alias = "MeltaLioMobile/Video") : base(response, iConnection, alias)
        {
        }

        #region IAsyncPtz Members

        public System.IAsyncResult DoPtz(PtzParams tPtzParams)
        {
            Command tCommand = new Command();
            tCommand.SetCommandKind(Command.CommandKinds.PTZ);
            tCommand.InputParams.Add(new Parameter("VideoId", VideoID.ToString()));

            // The params object writes its own inputs into the command, after the VideoId added
            // above.
            tPtzParams.ConvertToCommand(ref tCommand);

            return Connection.SendCommand(tCommand);
        }

        public System.IAsyncResult GetPtzPresets()
        {
            Command tCommand = new Command();
            tCommand.SetCommandKind(Command.CommandKinds.GetPTZPresets);
            tCommand.InputParams.Add(new Parameter("VideoId", VideoID.ToString()));

            return Connection.SendCommand(tCommand);
        }

        #endregion

        #region ISyncPtz Members

        public bool DoPtz(PtzParams tPtzParams, System.TimeSpan timeout)
        {
            System.IAsyncResult res = DoPtz(tPtzParams);
            Connection.ProcessResult(res, timeout);
            // Reports only whether the reply arrived in time, not whether the server accepted it;
            // when the result is a CommandAsyncResult, that status is in its Result.
            return res.IsCompleted;
        }

        public GetPtzPresetsResponse GetPtzPresets(System.TimeSpan timeout)
        {
            System.IAsyncResult presetsRes = GetPtzPresets();
            Connection.ProcessResult(presetsRes, timeout);
            // When the result is a CommandAsyncResult, AsyncState stays null unless the reply was
            // OK, so this returns null on an error reply or a timeout.
            return (GetPtzPresetsResponse) presetsRes.AsyncState;

        }

        #endregion
    }

    public class PlaybackVideo : Video, IAsyncPlayback, ISyncPlayback
    {
        internal PlaybackVideo(RequestStreamResponsePlayback response, IConnection iConnection, string alias = "MeltaLioMobile/Video") : base(response, iConnection, alias)
        {
        }

        #region IAsyncPlayback

        public System.IAsyncResult ChangePlayback(PlaybackParams tPlaybackParams)
        {
            Command tCommand = new Command();
            tCommand.SetCommandKind(Command.CommandKinds.PTZ);
            tCommand.InputParams.Add(new Parameter("VideoId", VideoID.ToString()));

            tPlaybackParams.ConvertToCommand(ref tCommand);

            return Connection.SendCommand(tCommand);
        }

        #endregion

        #region ISyncPlayback

        public bool ChangePlayback(PlaybackParams tPlaybackParams, System.TimeSpan timeout)
        {
            System.IAsyncResult res = ChangePlayback(tPlaybackParams);
            Connection.ProcessResult(res, timeout);
            return res.IsCompleted;
        }

        #endregion
    }
}
