using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using VideoOS.Utilities.Sorting;

namespace VideoOS.Common.Integration.DeviceDiscovery
{
    /// <summary>
    /// A collection of driver selection tuples.
    /// </summary>
    [XmlRoot("DriverSelections")]
    public class DriverSelections
    {
        /// <summary>
        /// Gets or sets the collection of driver selection tuples.
        /// </summary>
        [XmlElement("Driver")]
        public DriverSelectionCollection Items { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DriverSelections"/> class.
        /// </summary>
        public DriverSelections()
        {
            Items = new DriverSelectionCollection();
        }

        /// <summary>
        /// Converts the current instance to its XML string representation.
        /// </summary>
        /// <returns></returns>
        public string ToXml()
        {
            return XmlSerializationHelper.ToXml(this);
        }

        /// <summary>
        /// Creates an instance from its XML string representation.
        /// </summary>
        /// <param name="xml">The XML string representation of an object.</param>
        /// <returns></returns>
        public static DriverSelections FromXml(string xml)
        {
            return XmlSerializationHelper.FromXml<DriverSelections>(xml);
        }

        /// <summary>
        /// Loads the XML.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <returns></returns>
        public static DriverSelections LoadXml(string fileName)
        {
            // A missing or unreadable file gives an empty selection instead of an error.
            DriverSelections driverSelections = new DriverSelections();
            if (File.Exists(fileName))
            {
                try
                {
                    // Only LoadXmlException is swallowed; other exceptions still reach the caller.
                    driverSelections = XmlSerializationHelper.LoadXml<DriverSelections>(fileName);
                }
                catch (LoadXmlException)
                {
                }
            }
            return driverSelections;
        }

        /// <summary>
        /// Saves the XML.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        public void SaveXml(string fileName)
        {
            // Only the serialized fields are written; Visible, UseCount and the other XmlIgnore
            // state are lost.
            XmlSerializationHelper.SaveXml(this, fileName);
        }

        /// <summary>
        /// Sorts the contained driver selections.
        /// </summary>
        public void Sort()
        {
            // http://www.codeproject.com/KB/recipes/Humanized_Comparator.aspx?display=Print
            DriverSelection[] sortedDriverSelections =
                Items.OrderBy(drv => drv.Name, new AlphanumericComparatorFast()).ToArray();
            // Clear and then re-add, because the collection has no in-place sort; the sorted array
            // already holds every item.
            Items.Clear();
            foreach (DriverSelection driverSelection in sortedDriverSelections)
            {
                // Items that are equal by name keep their old relative order, since OrderBy is
                // stable.
                Items.Add(driverSelection);
            }
        }
    }

    /// <summary>
    /// Represents a driver that has been selected for device recognition.
    /// </summary>
    public class DriverSelection
    {
        /// <summary>
        /// Gets or sets the number assigned to this driver.
        /// </summary>
        [XmlElement("Number")]
        public int Number { get; set; }

        /// <summary>
        /// Gets or sets the name of this driver.
        /// </summary>
        [XmlElement("Name")]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the name of the driver group for this driver.
        /// </summary>
        [XmlElement("GroupName")]
        public string GroupName { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this driver has been selected.
        /// </summary>
        /// <value><c>true</c> if selected; otherwise, <c>false</c>.</value>
        [XmlElement("Selected")]
        public bool Selected { get; set; }

        /// <summary>
        /// Gets a value indicating whether this driver should be used for device recognition after combining the
        /// <see cref="Selected"/> and <see cref="Visible"/> properties.
        /// </summary>
        /// <value><c>true</c> if resolved as selected; otherwise, <c>false</c>.</value>
        [XmlIgnore]
        public bool ResolvedSelected => Visible && Selected;

        /// <summary>
        /// Gets a value indicating whether this instance driver should be visible, that is, the concrete driver is installed.
        /// </summary>
        /// <value><c>true</c> if visible; otherwise, <c>false</c>.</value>
        [XmlIgnore]
        public bool Visible { get; set; }

        /// <summary>
        /// Gets the number of device driver references in the use count list.
        /// </summary>
        /// <value>The use count.</value>
        [XmlIgnore]
        public int UseCount { get; set; }

        /// <summary>
        /// Gets the name of the installed driver group in which this driver should appear.
        /// </summary>
        /// <value>The name of the resolved driver group.</value>
        [XmlIgnore]
        public string ResolvedGroupName { get; set; }

        /// <summary>
        /// Gets a value indicating whether this a the driver is new to the system.
        /// </summary>
        /// <value><c>true</c> if new; otherwise, <c>false</c>.</value>
        [XmlIgnore]
        public bool NewDriver { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DriverSelection"/> class.
        /// </summary>
        public DriverSelection()
        {
            // Starts with the unspecified-driver number -1 until a real number is set.
            Number = AddressDriverPair.UnspecifiedDriver;
            Selected = false;
            Name = string.Empty;
            GroupName = string.Empty;
            Visible = false;
            UseCount = 0;
            NewDriver = false;
            ResolvedGroupName = string.Empty;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DriverSelection"/> class.
        /// </summary>
        /// <param name="number">The number.</param>
        /// <param name="name">The name.</param>
        /// <param name="groupName">Name of the group.</param>
        /// <param name="useCount">The use count even when unselected.</param>
        /// <param name="selected">if set to <c>true</c> [selected].</param>
        /// <param name="visible">if set to <c>true</c> [visible].</param>
        /// <param name="newDriver">if set to <c>true</c> [new driver].</param>
        /// <param name="resolvedGroupName">Name of the resolved group.</param>
        public DriverSelection(int number, string name, string groupName, int useCount, bool selected, bool visible, bool newDriver, string resolvedGroupName)
        {
            // All runtime-only flags are set here because they are not restored from XML.
            Number = number;
            Name = name;
            GroupName = groupName;
            Selected = selected;
            Visible = visible;
            UseCount = useCount;
            NewDriver = newDriver;
            ResolvedGroupName = resolvedGroupName;
        }
    }

    /// <summary>
    /// A collection of device driver IDs and group names.
    /// </summary>
    public class DriverSelectionCollection : Collection<DriverSelection>
    {
        /// <summary>
        /// Adds the specified driver number, the group name to the collection.
        /// </summary>
        /// <param name="number">Unique driver number.</param>
        /// <param name="name">The name of the driver.</param>
        /// <param name="groupName">Name of the group.</param>
        /// <param name="useCount">The use count even when unselected.</param>
        /// <param name="selected">if set to <c>true</c> [selected].</param>
        /// <param name="visible">if set to <c>true</c> [visible].</param>
        /// <param name="newDriver">if set to <c>true</c> [new driver].</param>
        public void Add(int number, string name, string groupName, int useCount, bool selected, bool visible, bool newDriver)
        {
            // The resolved group name starts empty and is filled in later.
            Add(new DriverSelection(number, name, groupName, useCount, selected, visible, newDriver, string.Empty));
        }
    }
}
