using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace VideoOS.Common.Integration.DeviceDiscovery
{
    /// <summary>
    /// A collection of address interval selections that represents the state of address intervals
    /// in the device discovery selection user interface, including their selection status.
    /// </summary>
    [XmlRoot("AddressIntervalSelections")]
    public class AddressIntervalSelections
    {
        /// <summary>
        /// Gets or sets the collection of address interval selections that defines the address ranges
        /// available for scanning, including their selection state.
        /// </summary>
        [XmlElement("AddressIntervalSelection")]
        public AddressIntervalSelectionCollection Items { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="AddressIntervalSelections" /> class with an empty
        /// address interval collection.
        /// </summary>
        public AddressIntervalSelections()
        {
            // An empty collection means nothing is selected, and ExtractSelectedAddressIntervals
            // then returns an empty result.
            Items = new AddressIntervalSelectionCollection();
        }

        /// <summary>
        /// Creates an instance from its XML string representation.
        /// </summary>
        /// <param name="xml">The XML string representation of an object.</param>
        /// <returns>A new instance of AddressIntervalSelections created from the provided XML string.</returns>
        public static AddressIntervalSelections FromXml(string xml)
        {
            // The root element must be AddressIntervalSelections or deserialization fails.
            return XmlSerializationHelper.FromXml<AddressIntervalSelections>(xml);
        }

        /// <summary>
        /// Converts the current instance to its XML string representation.
        /// </summary>
        /// <returns>A string containing the XML representation of the current AddressIntervalSelections instance.</returns>
        public string ToXml()
        {
            // Each entry is written as an AddressIntervalSelection element directly under the
            // root, with no wrapper element.
            return XmlSerializationHelper.ToXml(this);
        }

        /// <summary>
        /// Loads address interval selections from XML files.
        /// </summary>
        /// <param name="addressIntervalsFileName">Name of the file with a persisted address interval selection collection.</param>
        /// <param name="scanRangesFileName">Name of the file with a scan range collection.</param>
        /// <returns></returns>
        public static AddressIntervalSelections LoadXml(string addressIntervalsFileName, string scanRangesFileName)
        {
            // Stays empty when neither file can be read, so the caller always gets a usable
            // non-null object.
            AddressIntervalSelections aAddressIntervalSelections = new AddressIntervalSelections();
            bool loadedSelections = false;
            // A missing selections file is not an error; it just moves on to the scan-range
            // fallback.
            if (File.Exists(addressIntervalsFileName))
            {
                try
                {
                    // Only LoadXmlException is caught; any other exception type from the helper
                    // still reaches the caller.
                    aAddressIntervalSelections = XmlSerializationHelper.LoadXml<AddressIntervalSelections>(addressIntervalsFileName);
                    // Set only after a successful read, so a corrupt selections file also falls
                    // back to the scan ranges.
                    loadedSelections = true;
                }
                catch (LoadXmlException)
                {
                }
            }
            // The fallback turns plain scan ranges into selections, so saved per-range selection
            // state is lost whenever this path runs.
            if (!loadedSelections)
            {
                try
                {
                    // There is no File.Exists check for this file; a missing one depends on the
                    // helper reporting it as LoadXmlException.
                    AddressIntervals aScanRange = XmlSerializationHelper.LoadXml<AddressIntervals>(scanRangesFileName);
                    foreach (AddressInterval aAddressInterval in aScanRange.Items)
                    {
                        // Every range loaded from the scan-range file starts out selected.
                        aAddressIntervalSelections.Items.Add(true, aAddressInterval);
                    }
                }
                catch (LoadXmlException)
                {
                }
            }
            // If the fallback fails partway through the loop, the ranges added so far are still
            // returned.
            return aAddressIntervalSelections;
        }

        /// <summary>
        /// Saves the XML.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        public void SaveXml(string fileName)
        {
            // Writes the selections file that LoadXml reads first, so later loads skip the
            // scan-range fallback.
            XmlSerializationHelper.SaveXml(this, fileName);
        }

        /// <summary>
        /// Extracts a collection of address intervals marked as selected from a collection of address interval selections.
        /// </summary>
        /// <returns>Returns a collection of address intervals that are marked as selected.</returns>
        public AddressIntervals ExtractSelectedAddressIntervals()
        {
            // A new container is built, but the intervals inside are the same instances as in
            // Items, so edits show up in both.
            AddressIntervals aAddressIntervals = new AddressIntervals();

            // Keeps the order of Items; unselected entries are skipped and never copied.
            foreach (AddressIntervalSelection sai in Items.Where(sai => sai.Selected))
            {
                aAddressIntervals.Items.Add(sai.AddressInterval);
            }
            return aAddressIntervals;
        }
    }

    /// <summary>
    /// Represents an address interval that has been selected for scanning during field discovery.
    /// </summary>
    public class AddressIntervalSelection
    {
        /// <summary>
        /// Gets or sets a value indicating whether the current address range is selected.
        /// </summary>
        /// <value>true if the current address range is selected; otherwise, false.</value>
        [XmlElement("Selected")]
        public bool Selected { get; set; }

        /// <summary>
        /// Gets or sets the information associated with the current address range selection.
        /// </summary>
        [XmlElement("IpAddressInterval")]
        public AddressInterval AddressInterval { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="AddressIntervalSelection"/> class.
        /// </summary>
        public AddressIntervalSelection()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AddressIntervalSelection"/> class.
        /// </summary>
        /// <param name="selected">The selected state.</param>
        /// <param name="addressInterval">Interval of address.</param>
        public AddressIntervalSelection(bool selected, AddressInterval addressInterval)
        {
            // The interval is referenced, not copied, so one interval object may sit in more than
            // one selection.
            Selected = selected;
            AddressInterval = addressInterval;
        }
    }

    /// <summary>
    /// A collection of address interval selection tuples.
    /// </summary>
    /// <seealso cref="Collection&lt;AddressIntervalSelection&gt;" />
    public class AddressIntervalSelectionCollection : Collection<AddressIntervalSelection>
    {
        /// <summary>
        /// Adds the selected state and the address specification of a host with a name to the collection.
        /// </summary>
        /// <param name="selected">The selected state (e.g., true).</param>
        /// <param name="dnsHostName">The DNS host name.</param>
        /// <param name="useSecurePort">If set to <c>true</c> use the secure port of http (https).</param>
        public void Add(bool selected, string dnsHostName, bool useSecurePort)
        {
            // Host-name entry with no port interval at all; what an empty port list means is
            // decided by the scanner.
            Add(new AddressIntervalSelection(selected, new AddressInterval(dnsHostName, useSecurePort)));
        }

        /// <summary>
        /// Adds an item to the collection.
        /// Adds the host name and port to the collection.
        /// </summary>
        /// <param name="selected">The selected state (e.g., true).</param>
        /// <param name="dnsHostName">The host name in DNS.</param>
        /// <param name="port">The port number.</param>
        /// <param name="useSecurePort">If set to <c>true</c> use the secure port of http (https).</param>
        public void Add(bool selected, string dnsHostName, ushort port, bool useSecurePort)
        {
            // A single port is stored as a one-port interval.
            Add(new AddressIntervalSelection(selected, new AddressInterval(dnsHostName, port, useSecurePort)));
        }

        /// <summary>
        /// Adds the first and last IP addresses in the interval to the collection.
        /// </summary>
        /// <param name="selected">The selected state (e.g., true).</param>
        /// <param name="firstIPAddress">The first ip device_ addresses in the interval (e.g., "10.4.24.1").</param>
        /// <param name="lastIPAddress">The last ip device_ addresses in the interval (e.g, "10.4.24.100").</param>
        /// <param name="useSecurePort">If set to <c>true</c> use the secure port of http (https).</param>
        public void Add(bool selected, string firstIPAddress, string lastIPAddress, bool useSecurePort)
        {
            // No port interval is added, the same as for the host-name-only overload.
            Add(new AddressIntervalSelection(selected, new AddressInterval(firstIPAddress, lastIPAddress, useSecurePort)));
        }

        /// <summary>
        /// Adds the selected state and the IP device_ addresses and port specification to the collection.
        /// </summary>
        /// <param name="selected">The selected state (e.g., true).</param>
        /// <param name="firstIPAddress">The first ip device_ addresses in the interval (e.g., "10.4.24.1").</param>
        /// <param name="lastIPAddress">The last ip device_ addresses in the interval (e.g, "10.4.24.100").</param>
        /// <param name="port">The port number (e.g., 80).</param>
        /// <param name="useSecurePort">If set to <c>true</c> use the secure port of http (https).</param>
        public void Add(bool selected, string firstIPAddress, string lastIPAddress, ushort port, bool useSecurePort)
        {
            // Address strings are not parsed or checked for order here.
            Add(new AddressIntervalSelection(selected, new AddressInterval(firstIPAddress, lastIPAddress, port, useSecurePort)));
        }

        /// <summary>
        /// Adds the selected state and the host name and port interval to the collection.
        /// </summary>
        /// <param name="selected">The selected state (e.g., true).</param>
        /// <param name="dnsHostName">The host name in DNS.</param>
        /// <param name="firstPort">The first port in the interval (e.g., 8000).</param>
        /// <param name="lastPort">The last port in the interval (e.g., 9000).</param>
        /// <param name="useSecurePort">If set to <c>true</c> use the secure port of http (https).</param>
        public void Add(bool selected, string dnsHostName, ushort firstPort, ushort lastPort, bool useSecurePort)
        {
            // The order of firstPort and lastPort is not checked here.
            Add(new AddressIntervalSelection(selected, new AddressInterval(dnsHostName, firstPort, lastPort, useSecurePort)));
        }

        /// <summary>
        /// Adds the selected state, the IP device_ addresses interval, and the port interval to the collection.
        /// </summary>
        /// <param name="selected">The selected state (e.g., true).</param>
        /// <param name="firstIPAddress">The first ip device_ addresses in the interval (e.g., "10.4.24.1").</param>
        /// <param name="lastIPAddress">The last ip device_ addresses in the interval (e.g, "10.4.24.100").</param>
        /// <param name="firstPort">The first port in the interval (e.g., 8000).</param>
        /// <param name="lastPort">The last port in the interval (e.g., 9000).</param>
        /// <param name="useSecurePort">If set to <c>true</c> use the secure port of http (https).</param>
        public void Add(bool selected, string firstIPAddress, string lastIPAddress, ushort firstPort, ushort lastPort, bool useSecurePort)
        {
            // Covers both an address range and a port range in one interval.
            Add(new AddressIntervalSelection(selected, new AddressInterval(firstIPAddress, lastIPAddress, firstPort, lastPort, useSecurePort)));
        }

        /// <summary>
        /// Adds an item to the collection.
        /// </summary>
        /// <param name="selected">The selected state (e.g., true).</param>
        /// <param name="addressInterval">The address interval.</param>
        public void Add(bool selected, AddressInterval addressInterval)
        {
            // Used by LoadXml to wrap scan ranges that have already been loaded.
            Add(new AddressIntervalSelection(selected, addressInterval));
        }
    }
}
