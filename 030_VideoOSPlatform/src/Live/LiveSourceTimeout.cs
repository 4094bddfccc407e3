namespace VideoOS.Platform.Live
{
	/// <summary>
	/// Feedback if a timeout should be applied
	/// </summary>
	public class LiveSourceTimeout
	{
	}
}
