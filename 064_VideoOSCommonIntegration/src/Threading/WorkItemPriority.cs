/*
 * Priorities in rising order, with underlying values running from Lowest = 0 to Highest = 4.
 */
namespace VideoOS.Common.Integration.Threading
{
	public enum WorkItemPriority
	{
		Lowest,
		BelowNormal,
		Normal,
		AboveNormal,
		Highest
	}
}
