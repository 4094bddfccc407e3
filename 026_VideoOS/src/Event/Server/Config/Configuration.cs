/*
 * Keeps a configuration XML string together with data items keyed by Id and a list of removed Ids,
 * and returns both collections as new arrays. The constructor drops any removed Id that is also a
 * data item's Id, so one Id cannot appear in both outputs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Event.Server.Config.Data;

namespace VideoOS.Event.Server.Config
{
    public class Configuration
    {
        private string _configXml;
        private Dictionary<Guid, ConfigurationData> _configurationData;
        private List<Guid> _removedConfigurationData;

        public Configuration(string configXml) : this(configXml, null, null) { }

        public Configuration(string configXml, ConfigurationData[] configurationData, Guid[] removedConfigurationData)
        {
            _configXml = configXml;
            // A null array becomes an empty collection, and duplicate Ids make ToDictionary throw.
            _configurationData = new List<ConfigurationData>(configurationData ?? new ConfigurationData[0])
                .ToDictionary(o => o.Id, o => o);
            _removedConfigurationData = (new List<Guid>(removedConfigurationData ?? new Guid[0]))
                .FindAll(x => !_configurationData.ContainsKey(x));
        }

        public string ConfigXml { get { return _configXml; } }

        public ConfigurationData[] ConfigurationData { get { return _configurationData.Values.ToArray(); } }

        public Guid[] RemovedConfigurationData { get { return _removedConfigurationData.ToArray(); } }
    }
}
