namespace VideoOS.Platform.MediaProcessing
{
	/// <summary>
	/// Has no members here and only groups audio helpers.
	/// </summary>
	public sealed class GenericAudioHelpers
	{
	}
}
