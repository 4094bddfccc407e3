namespace VideoOS.Toolkit
{
	/// <summary>
	/// A named table of toolkit configurations that other toolkits look up by name.
	/// </summary>
	public interface IDictionaryToolkit : IToolkit
	{
		void Add(string name, string configurationXml);

		void Remove(string name);
	}
}
