/*
 * Choices for handling old exports: move them, delete them, or leave them.
 */
namespace VideoOS.Mobile.Portable.MetaChannel.CommEntries
{
	public enum OldExportsConfig
	{
		Move = 0,
		Delete = 1,
		DoNothing = 2,
	}
}
