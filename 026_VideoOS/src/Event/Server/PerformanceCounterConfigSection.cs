using System.Configuration;


namespace VideoOS.Event.Server
{
    /* DRARIVEL DOC BEGIN

The connection to the Event Server will contain the following configuration elements as default.
This to show the proper headline/label used in the "field chooser" for the performance counters selected.
These elements could be changed/applied based on need of the developer.

<configSections>
    <section name="PerformanceCounter" type="VideoOS.Event.Server.PerformanceCounterConfigSection, VideoOS.Event.Server.exe, Version=3.1.6.0, Culture=neutral,     PublicKeyToken=bbc9ed1fe127e228"/>
</configSections>
<PerformanceCounter>
    <PerformanceCounters>
        <add counter="Event.Server.NumberOfEvents" />
    </PerformanceCounters>
</PerformanceCounter>       

DRARIVEL DOC END
*/
    internal class PerformanceCounterConfigSection : ConfigurationSection
    {
        /// <summary>
        /// Maps the &lt;PerformanceCounters&gt; child element; entries are added with &lt;add
        /// counter="..."/&gt;.
        /// </summary>
        [ConfigurationProperty("PerformanceCounters", IsDefaultCollection = false)]
        [ConfigurationCollection(typeof(PerformanceCounterConfigCollection))]
        public PerformanceCounterConfigCollection PerformanceCounters
        {
            get
            {
                return (PerformanceCounterConfigCollection)(base["PerformanceCounters"]);
            }
        }
    }

    internal class PerformanceCounterConfigCollection : ConfigurationElementCollection
    {
        protected override ConfigurationElement CreateNewElement()
        {
            return new PerformanceCounterConfigElement();
        }

        /// <summary>
        /// The counter name is the collection key, so two entries with the same counter name are
        /// treated as one element.
        /// </summary>
        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((PerformanceCounterConfigElement)element).Name;
        }
    }

    internal class PerformanceCounterConfigElement : ConfigurationElement
    {
        /// <summary>
        /// Not marked as required or as the key, so an entry without a counter attribute is
        /// accepted and yields a null or empty name.
        /// </summary>
        [ConfigurationProperty("counter")]
        public string Name
        {
            get
            {
                return (string)base["counter"];
            }
            set
            {
                base["counter"] = value;
            }
        }
    }
}
