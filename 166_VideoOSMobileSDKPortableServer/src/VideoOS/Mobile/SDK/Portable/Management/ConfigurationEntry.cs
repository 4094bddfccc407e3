using System.Xml.Serialization;
using System.Collections.Generic;
using VideoOS.Mobile.Portable.MetaChannel;

namespace VideoOS.Mobile.SDK.Portable.Management
{
    /// <summary>
	/// Used as entry for server.config file serialisation/deserialisation
    /// </summary>
    [XmlRoot(ElementName = "ConfigurationEntry")]
    public class ConfigurationEntry
    {
        public const string NameXmlNode = "Name";
        public const string ParametersListXmlNode = "ParametersList";
        public const string ParameterXmlNode = "Parameter";

        [XmlArray(ElementName = ParametersListXmlNode)]
        [XmlArrayItem(ElementName = ParameterXmlNode)]
        public List<Parameter> Parameters { get; set; }

        [XmlElement(ElementName = NameXmlNode)]
        public string Name { get; set; }

        /// <summary>
        /// Cache behind ToDictionary. FromDictionary stores the caller's dictionary itself, so
        /// later changes to it show in ToDictionary but not in Parameters.
        /// </summary>
        private Dictionary<string, string> _params;

        public ConfigurationEntry()
        {
            Parameters = new List<Parameter>();
        }

        /// <summary>
        /// Returns configuration entry as a dictionary,
        /// where the dictionary key is the parameter name
        /// and the value is the parameter value.
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, string> ToDictionary()
        {
            // Built once; later edits to Parameters are not seen until FromDictionary replaces the
            // cache.
            if (_params == null)
            {
                _params = new Dictionary<string, string>();
                foreach (var entry in Parameters)
                {
                    // Indexer assignment, so a repeated parameter name keeps its last value
                    // instead of throwing.
                    _params[entry.ParamName] = entry.ParamValue;
                }
            }
            return _params;
        }

        /// <summary>
        /// Converts given dictionary to configuration entry
        /// configuration parameters.
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public List<Parameter> FromDictionary(Dictionary<string, string> parameters)
        {
            _params = parameters;
            Parameters = new List<Parameter>();
            // A null argument leaves an empty Parameters list and a null cache, so ToDictionary
            // then returns an empty dictionary.
            if (parameters != null)
            {
                foreach (var param in parameters)
                {
                    Parameters.Add(new Parameter(param.Key, param.Value));
                }
            }
            return Parameters;
        }
    }
}
