namespace VideoOS.Toolkit
{
	public class DictionaryToolkit : Toolkit, IDictionaryToolkit
	{
		public unsafe DictionaryToolkit() : base()
		{
			// Reinterprets the base toolkit pointer, so it is valid only after the base
			// constructor has set it.
			m_DictionaryToolkit = (NmToolkit.ImDictionaryToolkit*)m_ToolkitPtr;
		}

		private unsafe NmToolkit.ImDictionaryToolkit* m_DictionaryToolkit;
	}
}
