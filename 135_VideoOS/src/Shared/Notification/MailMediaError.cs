/*
 * Names the three ways of failing to create image or video media.
 */
namespace VideoOS.Shared.Notification
{
	#region Enumerations

	public enum MailMediaError
	{
		ImageCreateError,
		VideoCreateError,
		VideoCodecError
	}
	#endregion
}
