/*
 * Task body signature that receives its state plus the progress-report and abort-check callbacks.
 */
namespace VideoOS.Common.Integration.Threading
{
	public delegate void AsyncTask( TaskState taskState, ReportProgress reportProgress, AbortRequested abortRequested );
}
