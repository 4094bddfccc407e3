/*
 * Work item body that takes an object state and returns an object result.
 */
namespace VideoOS.Common.Integration.Threading
{
	public delegate object WorkItemCallback(object state);
}
