/*
 * Hands out the underlying work item result, either untyped or typed by TResult.
 */
namespace VideoOS.Common.Integration.Threading
{
	public interface IWaitableResult
	{
		IWorkItemResult GetWorkItemResult();

		IWorkItemResult<TResult> GetWorkItemResultT<TResult>();
	}
}
