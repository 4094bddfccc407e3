using System;

namespace VideoOS.Toolkit
{
	/// <summary>
	/// Plays the audio of a device, live or from a time, and reports its state and the decoded
	/// audio to the handlers set on it.
	/// </summary>
	public interface IAudioToolkit : IToolkit
	{
		public enum State
		{
			Connected,
			ConnectionFailed,
			ConnectionClosed,
			Closed,
			Disconnected,
			DisconnectionFailed
		}

		[Flags]
		public enum Flags
		{
			None = 0
		}

		public interface IAudioInformation
		{
			ulong DataSize();

			IntPtr RawData();

			uint SamplingRate();

			uint NumberOfChannels();

			uint BitDepth();

			DateTime TimeStamp();
		}

		public interface IAudioHandler
		{
			void HandleAudioData(IAudioInformation audioInformation);
		}

		public interface IStateHandler
		{
			void HandleStateChanged(State state, Flags flags);
		}

		void SetAudioHandler(IAudioHandler handler);

		void SetStateHandler(IStateHandler handler);

		void Connect();

		void Disconnect();

		void DoLive();

		void StopLive();

		/// <summary>
		/// Plays from time at speed; speed 0 pauses.
		/// </summary>
		void DoPlayback(DateTime time, double speed);
	}
}
