/*
 * Export folder progress values, where Waiting equals 0 percent and Moved equals Ready at 101.
 */
namespace VideoOS.Mobile.Portable.Utilities.Enums
{
	public enum ExportFolderStates
	{
		Waiting = 0,
		Moving0Percent = 0,
		Moving25Percent = 25,
		Moving50Percent = 50,
		Moving75Percent = 75,
		Moving100Percent = 100,
		Moved = 101,
		Ready = 101,
	}
}
