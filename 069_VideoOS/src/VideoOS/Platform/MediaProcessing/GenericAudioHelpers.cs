namespace VideoOS.Platform.MediaProcessing
{
	/// <summary>
	/// Has no members here and only groups audio helpers.
	/// </summary>
	public sealed class GenericAudioHelpers
	{
		/// <summary>
		/// Not supported: the audio format of the silence is the native engine's.
		/// </summary>
		public static Primitives.ReadOnlySharedBuffer CreateSilenceAudioPacket(System.DateTime time, ushort seqNo)
		{
			throw new System.NotSupportedException();
		}
	}
}
