namespace VideoOS.Platform.MediaProcessing
{
	/// <summary>
	/// Has no members here and only groups video helpers.
	/// </summary>
	public sealed class GenericVideoHelpers
	{
	}
}
