using System.Collections.Generic;
using System.Xml.Serialization;

namespace VideoOS.Common.Integration.DeviceDiscovery
{
    /// <summary>
    /// The address schemes (such as a plug-in driver's own URI scheme) that the installed drivers
    /// can scan for.
    /// </summary>
    [XmlRoot("Schemes")]
    public class Schemes
    {
        [XmlElement("Scheme")]
        public List<Scheme> Items { get; set; } = new List<Scheme>();
    }

    /// <summary>
    /// One scheme of a driver, with the parameters that a scan of it takes.
    /// </summary>
    public class Scheme
    {
        [XmlAttribute("driverNumber")]
        public int DriverNumber { get; set; }

        [XmlAttribute("driverName")]
        public string DriverName { get; set; }

        [XmlAttribute("name")]
        public string Name { get; set; }

        [XmlElement("Parameter")]
        public SchemeParameterCollection Parameters { get; set; } = new SchemeParameterCollection();
    }

    /// <summary>
    /// The named parameters of a scheme.
    /// </summary>
    public class SchemeParameterCollection : List<SchemeParameter>
    {
        public void Add(string name, string value)
        {
            Add(new SchemeParameter { Name = name, Value = value });
        }
    }

    public class SchemeParameter
    {
        [XmlAttribute("name")]
        public string Name { get; set; }

        [XmlText]
        public string Value { get; set; }
    }
}
