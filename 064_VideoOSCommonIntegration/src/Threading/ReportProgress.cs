/*
 * Progress callback taking a task identifier string and an integer progress value.
 */
namespace VideoOS.Common.Integration.Threading
{
	public delegate void ReportProgress( string taskID, int currentProgress );
}
