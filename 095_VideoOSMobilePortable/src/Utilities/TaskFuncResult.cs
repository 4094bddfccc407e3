/*
 * Result of a task step: 0 to sleep for a while, 1 when more work remains.
 */
namespace VideoOS.Mobile.Portable.Utilities
{
	public enum TaskFuncResult
	{
		SleepForaWhile = 0,
		HasMoreWorkToDo = 1,
    }
}
