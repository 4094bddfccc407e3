using System;
using System.IO;
using System.Xml.Serialization;

namespace VideoOS.Common.Integration.DeviceDiscovery
{
    /// <summary>
    /// Item with the DeviceGroupSelections element
    /// </summary>
    [XmlRoot("DeviceGroupSelections")]
    public class DeviceGroupSelections
    {
        /// <summary>
        /// Collection of DeviceGroupSelection items
        /// </summary>
        [XmlElement("DeviceGroupSelection")]
        public DeviceGroupSelectionCollection Items { get; }

        /// <summary>
        /// Default constructor
        /// </summary>
        public DeviceGroupSelections()
        {
            // Items is get-only, so it is created here; XmlSerializer then adds the deserialized
            // elements to this same collection.
            Items = new DeviceGroupSelectionCollection();
        }

        /// <summary>
        /// Loads device groups from specified file
        /// </summary>
        /// <param name="fileName">Xml file with device groups</param>
        /// <returns>Deserialized content of the given file</returns>
        public static DeviceGroupSelections LoadXml(string fileName)
        {
            // A missing or unreadable file yields an empty selection rather than null or an
            // exception.
            DeviceGroupSelections result = new DeviceGroupSelections();
            if (File.Exists(fileName))
            {
                try
                {
                    result = XmlSerializationHelper.LoadXml<DeviceGroupSelections>(fileName);
                }
                catch (LoadXmlException) { }
            }
            return result;
        }

        /// <summary>
        /// Stores entry of the DeviceGroup selections to the specified file
        /// </summary>
        /// <param name="fileName">File name to store selections</param>
        public void SaveXml(string fileName)
        {
            // Writes the current Items under the root element DeviceGroupSelections, one
            // DeviceGroupSelection element per item.
            XmlSerializationHelper.SaveXml(this, fileName);
        }
    }

    /// <summary>
    /// Class with DeviceGroupSelection element
    /// </summary>
    public class DeviceGroupSelection
    {
        /// <summary>
        /// DeviceGroupSelection ('Type' can't be used cause its already reserved name by .Net)
        /// </summary>
        [XmlElement("DeviceType")]
        public string DeviceType { get; set; }
        /// <summary>
        /// Name => Part of the DeviceGroupSelection
        /// </summary>
        [XmlElement("Name")]
        public string Name { get; set; }
        /// <summary>
        /// Device group GUID
        /// </summary>
        [XmlElement("IDDeviceGroup")]
        public Guid IDDeviceGroup { get; set; }
        /// <summary>
        /// Default constructor
        /// </summary>
        public DeviceGroupSelection() { }

        /// <summary>
        /// Constructer with passed values
        /// </summary>
        /// <param name="deviceType">Element 'DeviceType'</param>
        /// <param name="name">Element 'Name'</param>
        /// <param name="id">Element 'IDDeviceGroup'</param>
        public DeviceGroupSelection(string deviceType, string name, Guid id)
        {
            // The parameterless constructor is kept alongside this one because XmlSerializer needs
            // it.
            DeviceType = deviceType;
            Name = name;
            IDDeviceGroup = id;
        }
    }
}
