using VideoOS.Common.SharedComponent.Data;

namespace VideoOS.Common.SharedComponent
{
	/// <summary>
	/// Holding constants
	/// </summary>
	public static class VMOConstants
	{
		/// <summary>
		/// The constant's name is misspelt but its value is the spelling the public property
		/// exposes.
		/// </summary>
		private const string _customPropertyXmlDenifition = "CustomPropertyXmlDefinition";
		
		/// <summary>
		/// Custom xml property from asking the server for custom properties
		/// </summary>
		public static string CustomPropertyXmlDefinition
		{
			get
			{
				return _customPropertyXmlDenifition;
			}
		}
	}
}
