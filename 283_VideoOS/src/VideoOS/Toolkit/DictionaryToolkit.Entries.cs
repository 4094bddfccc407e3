namespace VideoOS.Toolkit
{
	public partial class DictionaryToolkit
	{
		/// <summary>
		/// Throws ToolkitException when the name is already taken.
		/// </summary>
		public unsafe void Add(string name, string configurationXml)
		{
			CheckNotDeleted();
			if (!NmToolkit.Engine.AddEntry(m_DictionaryToolkit, name, configurationXml))
			{
				throw new ToolkitException("The dictionary already holds '" + name + "'");
			}
		}

		/// <summary>
		/// Throws ToolkitException when the name is not there.
		/// </summary>
		public unsafe void Remove(string name)
		{
			CheckNotDeleted();
			if (!NmToolkit.Engine.RemoveEntry(m_DictionaryToolkit, name))
			{
				throw new ToolkitException("The dictionary holds no '" + name + "'");
			}
		}
	}
}
