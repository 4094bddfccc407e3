using System;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;
using VideoOS.Mobile.SDK.Portable.Server.Interfaces;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.Connection
{
	/// <summary>
	/// Implementation of the audio server commands. See documentation for each command in <see cref="IAudioAsync"/> and <see cref="IAudioSync"/> interface.
	/// </summary>
	public class AudioCommands
	{
		/// <summary>
		/// Every command is sent through this one connection; this class keeps no state of its own.
		/// </summary>
		private readonly IConnection _connection;

		/// <summary>
		/// Internal, so only code inside the SDK can create the audio commands for a connection.
		/// </summary>
		internal AudioCommands(IConnection connection)
		{
			_connection = connection;
		}

		/// <summary>
		/// Implementation of the RequestAudioStream command. See documentation in the <see cref="IAudioAsync"/> interface.
		/// </summary>
		public IAsyncResult RequestAudioStream(AudioParams audioParams, PlaybackParams playbackParams = null,
			OnResponse<BaseRequestStreamResponseDownload<AudioParams>> onSuccess = null, OnResponse<BaseRequestStreamResponseDownload<AudioParams>> onFail = null)
		{
			var command = new Command();
			command.SetCommandKind(Command.CommandKinds.RequestAudioStream);
			// Optional playback settings are written before the audio settings, so any parameter
			// both set is left with the audio value, assuming ConvertToCommand overwrites by name.
			playbackParams?.ConvertToCommand(ref command);

			audioParams.ConvertToCommand(ref command);
			return _connection.SendCommand(
				command, onSuccess, onFail,
				response => new BaseRequestStreamResponseDownload<AudioParams>(response) { StreamParams = audioParams });
		}

		/// <summary>
		/// Implementation of the RequestAudioStreamIn command. See documentation in the <see cref="IAudioAsync"/> interface.
		/// </summary>
		public IAsyncResult RequestAudioStreamIn(AudioParams audioParams, OnResponse<RequestStreamResponseUpload> onSuccess = null,
			OnResponse<RequestStreamResponseUpload> onFail = null)
		{
			var command = new Command();
			command.SetCommandKind(Command.CommandKinds.RequestAudioStreamIn);
			// Stream-in and push differ only in command kind; both use the same upload response
			// type.
			audioParams.ConvertToCommand(ref command);
			return _connection.SendCommand(command, onSuccess, onFail,
				response => new RequestStreamResponseUpload(response));
		}

		/// <summary>
		/// Implementation of the RequestAudioPush command. See documentation in the <see cref="IAudioAsync"/> interface.
		/// </summary>
		public IAsyncResult RequestAudioPush(AudioParams audioParams, OnResponse<RequestStreamResponseUpload> onSuccess = null,
			OnResponse<RequestStreamResponseUpload> onFail = null)
		{
			var command = new Command();
			command.SetCommandKind(Command.CommandKinds.RequestAudioPush);
			audioParams.ConvertToCommand(ref command);
			return _connection.SendCommand(command, onSuccess, onFail,
				response => new RequestStreamResponseUpload(response));
		}

		/// <summary>
		/// Implementation of the RequestAudioStream command. See documentation in the <see cref="IAudioSync"/> interface.
		/// </summary>
		public BaseRequestStreamResponseDownload<AudioParams> RequestAudioStream(AudioParams audioParams, PlaybackParams playbackParams,
			TimeSpan timeout)
		{
			// The blocking form reuses the callback form with no callbacks and then waits for up
			// to the given timeout.
			var result = RequestAudioStream(audioParams, playbackParams);
			// The result is wrapped again because ProcessResult returns a base response;
			// StreamParams is set again since this is a new wrapper object.
			return new BaseRequestStreamResponseDownload<AudioParams>(_connection.ProcessResult(result, timeout)) { StreamParams = audioParams };
		}

		/// <summary>
		/// Implementation of the RequestAudioStreamIn command. See documentation in the <see cref="IAudioSync"/> interface.
		/// </summary>
		public RequestStreamResponseUpload RequestAudioStreamIn(AudioParams audioParams, TimeSpan timeout)
		{
			// Blocks until a reply arrives or the timeout runs out, then wraps the base response
			// as an upload response.
			var result = RequestAudioStreamIn(audioParams);
			return new RequestStreamResponseUpload(_connection.ProcessResult(result, timeout));
		}

		/// <summary>
		/// Implementation of the RequestAudioPush command. See documentation in the <see cref="IAudioSync"/> interface.
		/// </summary>
		public RequestStreamResponseUpload RequestAudioPush(AudioParams audioParams, TimeSpan timeout)
		{
			var result = RequestAudioPush(audioParams);
			return new RequestStreamResponseUpload(_connection.ProcessResult(result, timeout));
		}
	}
}
