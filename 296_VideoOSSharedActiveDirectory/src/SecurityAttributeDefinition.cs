/*
 * Parses an attribute definition XML string and reads its default and administrator values from
 * it.
 */
using System;
using System.Xml;

namespace VideoOS.Shared.ActiveDirectory
{
	/// <summary>
	///	Class that serializes and deserializes the definition for Security attributes
	/// </summary>
	public class SecurityAttributeDefinition
	{
        private XmlDocument _definitionXML;

		public SecurityAttributeDefinition(String definitionXML)
		{
            _definitionXML = new XmlDocument();
            // With no resolver, external entities and DTDs are not fetched while the XML loads.
            _definitionXML.XmlResolver = null;

			try
			{
				// Malformed XML is swallowed, leaving an empty document.
				_definitionXML.LoadXml(definitionXML);
			}
			catch(Exception ex)
			{
				ex=ex;
			}
		}

		public XmlDocument DefinitionXML
		{
			get { return _definitionXML;}
		}

		public Object GetDefaultAttributeValue()
		{
			// The enumeration node is tried before the data node; the first one found is parsed as
			// an Int32, and null is returned when neither exists.
			XmlNode n = _definitionXML.DocumentElement.SelectSingleNode("enumeration/defaultvalue");
			if (n!=null)
			{
				return Int32.Parse(n.InnerText);
			}
	        n = _definitionXML.DocumentElement.SelectSingleNode("data/defaultvalue");
			if (n!=null)
			{
				return Int32.Parse(n.InnerText);
			}
			return null;
		}

		public Object GetAdministratorAttributeValue()
		{
			XmlNode n = _definitionXML.DocumentElement.SelectSingleNode("enumeration/administratorvalue");
			if (n!=null)
			{
				return Int32.Parse(n.InnerText);
			}
			n = _definitionXML.DocumentElement.SelectSingleNode("data/administratorvalue");
			if (n!=null)
			{
				return Int32.Parse(n.InnerText);
			}
			return null;
		}
	}
}
