/*
 * Callbacks that receive a work item's result, untyped or typed by TResult.
 */
namespace VideoOS.Common.Integration.Threading
{
	public delegate void PostExecuteWorkItemCallback(IWorkItemResult workItemResult);

	public delegate void PostExecuteWorkItemCallback<TResult>( IWorkItemResult<TResult> workItemResult );
}
