using System;
using System.Xml;

namespace VideoOS.Shared.Security
{
	/// <summary>
	/// The SecurityAttributeDefinition class is used for defining a security attribute that can be fetched from SecurityManager.
	/// </summary>
	public class SecurityAttributeDefinition
	{
		private XmlDocument _definitionXml;
		private Exception _loadError;
		/// <summary>
		/// The definition xml document.
		/// </summary>
		public XmlDocument DefinitionXml
		{
			get { return _definitionXml; }
		}

		/// <summary>
		/// The SecurityAttributeDefinition constructor is initialized with a definition xml in string format.
		/// </summary>
		/// <param name="definitionXml">The definition xml.</param>
		public SecurityAttributeDefinition(string definitionXml)
		{
			// On malformed XML the document stays empty and the error is kept, so the getters
			// below throw it instead of returning null.
			_definitionXml = new XmlDocument();
			try
			{
				_definitionXml.LoadXml(definitionXml);
			}
			catch(Exception ex)
			{
				_loadError = ex;
			}
		}

		private void ThrowIfNotLoaded()
		{
			if (_loadError != null)
				throw new InvalidOperationException("The security attribute definition XML could not be parsed.", _loadError);
		}

		/// <summary>
		/// Fetches the default security attribute value defined in the definition xml.
		/// </summary>
		/// <returns>The default attribute value</returns>
		public object GetDefaultAttributeValue()
		{
			ThrowIfNotLoaded();
			// The enumeration value takes precedence over data; both are parsed as
			// invariant-culture integers, so non-numeric text throws FormatException.
			XmlNode node = _definitionXml.DocumentElement.SelectSingleNode("enumeration/defaultvalue");
			if (node != null)
				return int.Parse(node.InnerText, System.Globalization.CultureInfo.InvariantCulture);

			XmlNode node2 = _definitionXml.DocumentElement.SelectSingleNode("data/defaultvalue");
			if (node2 != null)
				return int.Parse(node2.InnerText, System.Globalization.CultureInfo.InvariantCulture);

			// Null means neither element exists; callers must handle it rather than assume an int.
			return null;
		}
		/// <summary>
		/// Fetches the administrator security attribute value defined in the definition xml.
		/// </summary>
		/// <returns>The administrator attribute value</returns>
		public object GetAdministratorAttributeValue()
		{
			ThrowIfNotLoaded();
			// Same lookup order as the default value: enumeration first, then data, else null.
			XmlNode node = _definitionXml.DocumentElement.SelectSingleNode("enumeration/administratorvalue");
			if (node != null)
				return int.Parse(node.InnerText, System.Globalization.CultureInfo.InvariantCulture);

			XmlNode node2 = _definitionXml.DocumentElement.SelectSingleNode("data/administratorvalue");
			if (node2 != null)
				return int.Parse(node2.InnerText, System.Globalization.CultureInfo.InvariantCulture);

			return null;
		}
	}
}
