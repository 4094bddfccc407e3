using System;

namespace VideoOS.Toolkit
{
	/// <summary>
	/// The toolkit that the factory makes for an audio configuration. The engine reports its state
	/// to the state handler, and decoded audio to the audio handler.
	/// </summary>
	public class AudioToolkit : Toolkit, IAudioToolkit
	{
		/// <summary>
		/// The engine's stand-in decodes no audio, so nothing is handed to this handler.
		/// </summary>
		private IAudioToolkit.IAudioHandler m_AudioHandler;

		private IAudioToolkit.IStateHandler m_StateHandler;

		public unsafe AudioToolkit(NmToolkit.ImToolkit* toolkit) : base(toolkit)
		{
			NmToolkit.Engine.SetAudioStateCallback(toolkit, OnStateChanged);
		}

		public void SetAudioHandler(IAudioToolkit.IAudioHandler handler)
		{
			m_AudioHandler = handler;
		}

		public void SetStateHandler(IAudioToolkit.IStateHandler handler)
		{
			m_StateHandler = handler;
		}

		public unsafe void Connect()
		{
			CheckNotDeleted();
			NmToolkit.Engine.ConnectAudio(m_ToolkitPtr, true);
		}

		public unsafe void Disconnect()
		{
			if (!IsDeleted)
			{
				NmToolkit.Engine.ConnectAudio(m_ToolkitPtr, false);
			}
		}

		public void DoLive()
		{
			Play(null, 1.0);
		}

		public void StopLive()
		{
			Play(null, 0.0);
		}

		public void DoPlayback(DateTime time, double speed)
		{
			Play(time, speed);
		}

		private unsafe void Play(DateTime? time, double speed)
		{
			CheckNotDeleted();
			if (NmToolkit.Engine.PlayAudio(m_ToolkitPtr, time, speed) != NmToolkit.Status.Ok)
			{
				throw new NotConnectedException("The audio toolkit is not connected");
			}
		}

		private void OnStateChanged(NmToolkit.AudioState state)
		{
			IAudioToolkit.State managedState = state == NmToolkit.AudioState.Connected ? IAudioToolkit.State.Connected : IAudioToolkit.State.ConnectionClosed;
			m_StateHandler?.HandleStateChanged(managedState, IAudioToolkit.Flags.None);
		}
	}
}
