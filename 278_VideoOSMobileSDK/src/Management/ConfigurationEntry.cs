/*
 * Holds a named configuration entry whose Parameters list is what XmlSerializer writes as a
 * ParametersList of Parameter elements. ToDictionary and FromDictionary convert between that list
 * and a name-to-value dictionary, and share the private _params cache, which XmlSerializer leaves
 * out because it is private.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using VideoOS.Mobile.MetaChannel;

namespace VideoOS.Mobile.SDK.Management
{
    /// <summary>
    /// Represents an configuration entity that can be easily serialised to XML form for GetConfiguration and ChangeConfiguration calls
    /// </summary>
    [XmlRoot(ElementName = "ConfigurationEntry")]
    public class ConfigurationEntry
    {
        public const string NameXmlNode = "Name";
        public const string ParametersListXmlNode = "ParametersList";
        public const string ParameterXmlNode = "Parameter";

        [XmlArray(ElementName = ParametersListXmlNode)]
        [XmlArrayItem(ElementName = ParameterXmlNode)]
        public List<Parameter> Parameters
        {
            get;
            set;
        }

        #region private varaibles

        private Dictionary<string, string> _params;

        #endregion

        [XmlElement(ElementName = NameXmlNode)]
        public string Name
        {
            get; set;
        }

        public ConfigurationEntry()
        {
            Parameters = new List<Parameter>();
        }

        public Dictionary<string, string> ToDictionary()
        {
            // The dictionary is built only on the first call and reused after that, so edits made
            // to Parameters later are not seen until FromDictionary replaces the cache.
            if (_params == null)
            {
                _params = new Dictionary<string, string>();

                foreach (Parameter param in Parameters)
                {
                    // Indexer assignment means a repeated ParamName keeps the last value: entries
                    // A=1 then A=2 give A=2.
                    _params[param.ParamName] = param.ParamValue;
                }
            }
            return _params;
        }

        public List<Parameter> FromDictionary(Dictionary<string, string> parameters)
        {
            // The caller's dictionary object itself becomes the cache, so later changes to it show
            // through ToDictionary. A null argument leaves no cache, and the next ToDictionary
            // then builds an empty one.
            _params = parameters;
            Parameters = new List<Parameter>();
            if (parameters != null)
            {
                foreach (var kv in parameters)
                {
                    Parameters.Add(new Parameter(kv.Key, kv.Value));
                }
            }
            return Parameters;
        }
    }
}
