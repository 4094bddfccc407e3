/*
 * Wraps a native data pointer and keeps it retyped as search data.
 */
namespace VideoOS.Toolkit
{
	public class SearchData : Data, ISearchData
	{
		public unsafe SearchData(NmToolkit.ImData* data) : base(data)
		{
			m_SearchData = (NmToolkit.ImSearchData*)m_DataPtr;
		}

		private unsafe NmToolkit.ImSearchData* m_SearchData;
	}
}
