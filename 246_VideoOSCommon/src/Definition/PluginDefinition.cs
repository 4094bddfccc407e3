using VideoOS.Common.Definition.Schema.Plugin;

namespace VideoOS.Common.Definition
{
    /// <summary>
	/// This class represents a plugin definition using the VideoOS Definition Plugin Schema.
    /// </summary>
    public class PluginDefinition
    {
        private definitionPlugin _definitionPlugin;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="definitionPlugin"></param>
        public PluginDefinition(definitionPlugin definitionPlugin)
        {
            // The schema object is kept by reference, and null is accepted here.
            this._definitionPlugin = definitionPlugin;
        }

		/// <summary>
		/// Property for accessing the underlying Xml schema class.
		/// </summary>
		public definitionPlugin Base
		{
			get { return this._definitionPlugin; }
		}
    }
}
