namespace VideoOS.Common.Integration
{
	/// <summary>
	/// Details about a plugin.
	/// </summary>
	public class PluginInfo
	{
		/// <summary>
		/// Set only in the constructor, so a descriptor cannot be changed after it is built.
		/// </summary>
		private string _assemblyFile;
		/// <summary>
		/// Full path of the assembly that defines the plugin.
		/// </summary>
		public string AssemblyFile => _assemblyFile;

	    private string _className;
		/// <summary>
		/// Name of the class that defines the plugin.
		/// </summary>
		public string ClassName => _className;

	    private Drivers.PluginAttribute _attribute;
		/// <summary>
		/// Attribute instance from the Plugin class. Includes details of the plugin.
		/// </summary>
		public Drivers.PluginAttribute Attribute => _attribute;

	    /// <summary>
		/// Instantiate a plugin descriptor.
		/// </summary>
		/// <param name="assemblyFile">Assembly file</param>
		/// <param name="className">Class name</param>
		/// <param name="attribute">Plugin attribute</param>
		public PluginInfo(string assemblyFile, string className, Drivers.PluginAttribute attribute)
		{
			// Values are stored as given, with no null or path checks.
			_assemblyFile = assemblyFile;
			_className = className;
			_attribute = attribute;
		}
	}
}
