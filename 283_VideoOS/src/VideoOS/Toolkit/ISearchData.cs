/*
 * Marks search records: an IData that adds no members of its own.
 */
namespace VideoOS.Toolkit
{
	public interface ISearchData : IData
	{
	}
}
