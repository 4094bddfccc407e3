using System;
using System.Text;
using System.IO;
using System.Xml.Serialization;
using VideoOS.Common.Definition.Schema;
using System.Threading;
using System.Xml;

namespace VideoOS.Common.Definition
{
    /// <summary>
    /// MainDefinition maps the XML from definition.xml per the VideoOS Definition Schema
    /// </summary>
    public class MainDefinition
    {
        /// <summary>
        /// The wrapper never copies the definition object, so any change made through Base,
        /// HardwareDefinition or ReMapIDsOnHardware alters the same object that SaveAsXml writes.
        /// </summary>
        private definition _definition;
        private HardwareDefinition _hardwareDefinition;

        /// <summary>
        /// Initializes a new instance of the <see cref="MainDefinition"/> class.
        /// </summary>
        /// <param name="definition">The main definition.</param>
        public MainDefinition(definition definition)
        {
            _definition = definition;
        }
        /// <summary>
        /// Gets the hardware definition of the main definition.
        /// </summary>
        /// <value>The hardware definition.</value>
        public HardwareDefinition HardwareDefinition
        {
            get
            {
                // The HardwareDefinition is built lazily on first use with no lock, so two threads
                // racing here may each build one, and the last write wins.
                if (_hardwareDefinition == null)
                    _hardwareDefinition = new HardwareDefinition(this);
                return _hardwareDefinition;
            }
        }

        /// <summary>
        /// Gets the base of the main definition.
        /// </summary>
        /// <value>The base.</value>
        public definition Base
        {
            get
            {
                return _definition;
            }
        }

        /// <summary>
        /// Creates reader settings that do not resolve external entities.
        /// </summary>
        /// <returns>The reader settings.</returns>
        private static XmlReaderSettings CreateReaderSettings()
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            // DTDs are refused and no resolver is set, so neither load path fetches external
            // entities or expands entity definitions from the input document.
            settings.DtdProcessing = DtdProcessing.Prohibit;
            settings.XmlResolver = null;
            return settings;
        }

        /// <summary>
        /// Create a main definition based on xml.
        /// </summary>
        /// <param name="xml">The XML.</param>
        /// <returns></returns>
        public static MainDefinition LoadXml(string xml)
        {
            XmlSerializer ser = new XmlSerializer(typeof(definition));
            definition def = null;

            // A null xml makes StringReader throw ArgumentNullException; text that does not match
            // the schema makes Deserialize throw InvalidOperationException.
            StringReader reader = new StringReader(xml);
            def = (definition)ser.Deserialize(XmlReader.Create(reader, CreateReaderSettings()));

            return new MainDefinition(def);
        }

        /// <summary>
        /// Create a main definition based on xml from file.
        /// </summary>
        /// <param name="filename">The filename.</param>
        /// <returns>MainDefinition</returns>
        public static MainDefinition LoadFromFile(string filename)
        {
            XmlSerializer ser = new XmlSerializer(typeof(definition));
            definition def = null;

            // FileShare.Read lets other readers keep the file open while it loads; it fails if
            // another process holds the file open for writing.
            FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.Read);
            def = (definition)ser.Deserialize(XmlReader.Create(fs, CreateReaderSettings()));
            // If Deserialize throws, execution never reaches this line, so the stream stays open
            // until it is finalized.
            fs.Close();

            return new MainDefinition(def);
        }

        /// <summary>
        /// Save main definition as xml.
        /// </summary>
        /// <returns>The XML as a string.</returns>
        public string SaveAsXml()
        {
            // Locking on this serializes concurrent saves of the same instance. The lock does not
            // protect the thread culture, which belongs to the calling thread.
            lock (this)
            {
                //Save culture
                System.Globalization.CultureInfo saveCulture = System.Threading.Thread.CurrentThread.CurrentCulture;

                //set Culture to English, so decimals are formatted with '.' and not ','
                System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;

                XmlSerializer ser = new XmlSerializer(typeof(definition));
                using (MemoryStream ms = new MemoryStream())
                {
                    ser.Serialize(ms, _definition);
                    // The culture is restored only on success; if Serialize throws, the thread
                    // keeps InvariantCulture.
                    System.Threading.Thread.CurrentThread.CurrentCulture = saveCulture;
                    // XmlSerializer writes UTF-8 with a byte order mark by default, and GetString
                    // keeps the BOM as a U+FEFF character at the start of the result.
                    return Encoding.UTF8.GetString(ms.ToArray());
                }
            }
        }

        /// <summary>
        /// Clone the this definition into another.
        /// </summary>
        /// <returns></returns>
        public MainDefinition Clone()
        {
            // The copy is made by serializing and parsing again, so it shares no objects with this
            // one and costs a full XML round trip.
            return LoadXml(SaveAsXml());
        }

		/// <summary>
		/// Remap IDs in hardware definition.
		/// </summary>
		/// <param name="map">The map.</param>
		/// <returns>MainDefinition with new hardware definition</returns>
		public MainDefinition ReMapIDsOnHardware(System.Collections.Hashtable map)
		{
			// The map must hold a Guid key for the hardware and for every device. A missing key
			// gives null and then a NullReferenceException on ToString.
			this._definition.hardware.ID = map[new Guid(this._definition.hardware.ID)].ToString();
			// This throws if devices is null, and changes this instance in place; the return value
			// is this same instance, not a new one.
			foreach (deviceType d in this._definition.hardware.devices)
			{
				d.ID = map[new Guid(d.ID)].ToString();
			}
			return this;
		}
    }
}
