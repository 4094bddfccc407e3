/*
 * Parses an attribute definition XML string once and reads default and administrator values from
 * child elements of its root. A parse failure is kept rather than thrown, so construction only
 * fails when memory runs out. Each read method then throws InvalidOperationException carrying the
 * original parse error.
 */
using System;
using System.Globalization;
using System.Xml;

namespace VideoOS.Common.Integration.Security
{
    public class SecurityAttributeDefinition
    {
        private XmlDocument _definitionXml;
        private Exception _loadError;

        public XmlDocument DefinitionXml => _definitionXml;

        public SecurityAttributeDefinition(string definitionXml)
        {
            _definitionXml = new XmlDocument();
            try
            {
                _definitionXml.LoadXml(definitionXml);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                _loadError = ex;
            }
        }

        private void ThrowIfNotLoaded()
        {
            if (_loadError != null)
                throw new InvalidOperationException("The security attribute definition XML could not be parsed.", _loadError);
        }

        public object GetDefaultAttributeValue()
        {
            ThrowIfNotLoaded();
            // The enumeration form is tried first, then the data form. For example, a defaultvalue
            // of "3" returns the int 3, "abc" returns the string "abc", and no match returns null.
            XmlNode n = _definitionXml.DocumentElement.SelectSingleNode("enumeration/defaultvalue");
            if (n == null)
            {
                n = _definitionXml.DocumentElement.SelectSingleNode("data/defaultvalue");
            }

            if (n != null)
            {
                if (int.TryParse(n.InnerText, out int i))
                    return i;
                return n.InnerText;
            }

            return null;
        }

        public object GetAdministratorAttributeValue()
        {
            ThrowIfNotLoaded();
            XmlNode n = _definitionXml.DocumentElement.SelectSingleNode("enumeration/administratorvalue");
            if (n != null)
            {
                // Unlike the default value, this one must be an integer, parsed with the invariant
                // culture; non-numeric text throws FormatException.
                return int.Parse(n.InnerText, CultureInfo.InvariantCulture);
            }

            XmlNode n2 = _definitionXml.DocumentElement.SelectSingleNode("data/administratorvalue");
            if (n2 != null)
            {
                return int.Parse(n2.InnerText, CultureInfo.InvariantCulture);
            }

            return null;
        }
    }
}
