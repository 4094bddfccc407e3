/*
 * Marks event records: an IData that adds no members of its own.
 */
namespace VideoOS.Toolkit
{
	public interface IEventData : IData
	{
	}
}
