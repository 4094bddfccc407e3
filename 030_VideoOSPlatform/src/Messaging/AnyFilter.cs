namespace VideoOS.Platform.Messaging
{
	/// <summary>
	/// Message filter that matches every message (the base filter's Match).
	/// </summary>
	public class AnyFilter : MessageFilter
	{
	}
}
