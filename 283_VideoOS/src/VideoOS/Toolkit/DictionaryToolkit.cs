/*
 * Wraps a native toolkit pointer and keeps it retyped as a dictionary toolkit.
 */
namespace VideoOS.Toolkit
{
	public partial class DictionaryToolkit : Toolkit, IDictionaryToolkit
	{
		public unsafe DictionaryToolkit(NmToolkit.ImToolkit* toolkit) : base(toolkit)
		{
			m_DictionaryToolkit = (NmToolkit.ImDictionaryToolkit*)m_ToolkitPtr;
		}

		private unsafe NmToolkit.ImDictionaryToolkit* m_DictionaryToolkit;
	}
}
