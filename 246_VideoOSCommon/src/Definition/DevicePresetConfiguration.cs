using System;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using System.IO;

namespace VideoOS.Common.Definition
{
    /// <summary>
    /// Preset type for the device
    /// </summary>
    public enum PresetType
    {
        /// <summary>
        /// Absolute 
        /// </summary>
        Absolute = 1,
        /// <summary>
        /// Internal / Profile
        /// </summary>
        Internal = 2,
        /// <summary>
        /// Both absolute and internal
        /// </summary>
        Both = 3
    }

    /// <summary>
    /// Specifies PTZ settings for internal or profile preset positions
    /// </summary>
    public class Internal
    {
        private bool isNumbered;
        private int minNmber;
        private int maxNmber;
        private bool canLoadFromDevice;
        private bool canSetPreset;
        private bool speedSupport;

        /// <summary>
        /// Gets or sets whether preset positions are generated as numbers
        /// </summary>
        public bool IsNumbered
        {
            get { return isNumbered; }
            set { isNumbered = value; }
        }
        /// <summary>
        /// Gets or sets the minimum preset position number      
        /// </summary>
        public int MinimumNumber
        {
            get { return minNmber; }
            set { minNmber = value; }
        }
        /// <summary>
        /// Gets or sets the maximum preset position number
        /// </summary>
        public int MaximumNumber
        {
            get { return maxNmber; }
            set { maxNmber = value; }
        }
        /// <summary>
        /// Gets or sets whether the preset positions can be scaned from the device
        /// </summary>
        public bool CanLoadFromDevice
        {
            get { return canLoadFromDevice; }
            set { canLoadFromDevice = value; }
        }
        /// <summary>
        /// Gets or sets whether the preset positions can be saved on the device
        /// </summary>
        public bool CanSetPreset
        {
            get { return canSetPreset; }
            set { canSetPreset = value; }
        }
        /// <summary>
        /// Gets or sets whether setting the elevation/pan/zoom returns a Speed value
        /// </summary>
        public bool SpeedSupport
        {
            get { return speedSupport; }
            set { speedSupport = value; }
        }
    }

    /// <summary>
    /// Specifies PTZ settings for absolute preset positions
    /// </summary>
    public class Absolute
    {
        private bool canQueryPosition;
        private bool speeedSupport;

        /// <summary>
        /// Gets or sets whether the absolute position can be queried
        /// </summary>
        public bool CanQueryPosition
        {
            get { return canQueryPosition; }
            set { canQueryPosition = value; }
        }
        /// <summary>
        /// Gets or sets whether the execution of an absolute move can include the speed attribute
        /// </summary>
        public bool SpeedSupport
        {
            get { return speeedSupport; }
            set { speeedSupport = value; }
        }
    }

    /// <summary>
    /// Specifies PTZ settings for preset positions
    /// </summary>
    public class DevicePresetConfiguration
    {
        private PresetType presetType;
        private Internal @internal;
        private Absolute absolute;

        /// <summary>
        /// Instances only come from LoadXml. This keeps presetType set to a defined value and the
        /// matching sub-objects in place.
        /// </summary>
        private DevicePresetConfiguration()
        {
            //Private constructor - can be created using LoadXml of XML string.
        }

        /// <summary>
        /// Gets the preset type on the device
        /// </summary>
        public PresetType PresetType
        {
            get { return presetType; }
        }

        /// <summary>
        /// Gets settings for internal preset positions.
        /// </summary>
        /// <remarks>Returns null if HasInternalPresets is false.</remarks>
        public Internal Internal
        {
            get { return @internal; }
        }
        /// <summary>
        /// Gets settings for absolute preset positions.
        /// </summary>
        /// <remarks>Returns null if HasAbsolutePresets is false.</remarks>
        public Absolute Absolute
        {
            get { return absolute; }
        }

        /// <summary>
        /// Load a DevicePresetConfiguration object from a XML string
        /// </summary>
        /// <param name="xml">Configuration in XML</param>
        /// <exception cref="XmlException">Thrown if the provided XML configuration is invalid</exception>
        /// <returns>Create DevicePresetConfiguration from XML configuration</returns>
        public static DevicePresetConfiguration LoadXml(string xml)
        {
            DevicePresetConfiguration dpc = new DevicePresetConfiguration();

            // DTDs are forbidden and there is no resolver, so the input cannot pull in external
            // entities or expand entity definitions.
            XmlReaderSettings readerSettings = new XmlReaderSettings();
            readerSettings.DtdProcessing = DtdProcessing.Prohibit;
            readerSettings.XmlResolver = null;

            using (StringReader stringReader = new StringReader(xml))
            using (XmlReader xmlReader = XmlReader.Create(stringReader, readerSettings))
            {
                XPathDocument xpathDocument = new XPathDocument(xmlReader);
                XPathNavigator xpath = xpathDocument.CreateNavigator();

                XPathNavigator presetTypeNavigator = xpath.SelectSingleNode("/ptzpresets/presettype");
                if (presetTypeNavigator == null) throw new XmlException("The 'presettype' was not specified.");
                // The match is exact and case-sensitive. Any other text, such as "Both", throws
                // XmlException.
                switch (presetTypeNavigator.Value)
                {
                    case "both":
                        dpc.presetType = PresetType.Both;
                        break;
                    case "internal":
                        dpc.presetType = PresetType.Internal;
                        break;
                    case "absolute":
                        dpc.presetType = PresetType.Absolute;
                        break;
                    default:
                        throw new XmlException("The 'presettype' has an invalid value.");
                }

                // Only the sections the preset type needs are read and required. The other section
                // stays null even if it is in the XML.
                if (dpc.presetType == PresetType.Internal || dpc.presetType == PresetType.Both)
                {
                    XPathNavigator internalNavigator = xpath.SelectSingleNode("/ptzpresets/internal");
                    if (internalNavigator == null) throw new XmlException("The 'internal' xml node is missing.");
                    dpc.@internal = new Internal();

                    XPathNavigator valueNavigator;
                    valueNavigator = internalNavigator.SelectSingleNode("isnumbered");
                    if (valueNavigator == null) throw new XmlException("The 'isnumbered' node is missing.");
                    // Every child element is required. ValueAsBoolean and ValueAsInt throw
                    // FormatException, not XmlException, on bad text. Minimum and maximum numbers
                    // are not checked against each other.
                    dpc.Internal.IsNumbered = valueNavigator.ValueAsBoolean;
                    valueNavigator = internalNavigator.SelectSingleNode("minnumber");
                    if (valueNavigator == null) throw new XmlException("The 'minnumber' node is missing.");
                    dpc.Internal.MinimumNumber = valueNavigator.ValueAsInt;
                    valueNavigator = internalNavigator.SelectSingleNode("maxnumber");
                    if (valueNavigator == null) throw new XmlException("The 'maxnumber' node is missing.");
                    dpc.Internal.MaximumNumber = valueNavigator.ValueAsInt;
                    valueNavigator = internalNavigator.SelectSingleNode("canloadfromdevice");
                    if (valueNavigator == null) throw new XmlException("The 'canloadfromdevice' node is missing.");
                    dpc.Internal.CanLoadFromDevice = valueNavigator.ValueAsBoolean;
                    valueNavigator = internalNavigator.SelectSingleNode("cansetpreset");
                    if (valueNavigator == null) throw new XmlException("The 'cansetpreset' node is missing.");
                    dpc.Internal.CanSetPreset = valueNavigator.ValueAsBoolean;
                    valueNavigator = internalNavigator.SelectSingleNode("speedsupport");
                    if (valueNavigator == null) throw new XmlException("The 'speedsupport' node is missing.");
                    dpc.Internal.SpeedSupport = valueNavigator.ValueAsBoolean;
                }
                if (dpc.presetType == PresetType.Absolute || dpc.presetType == PresetType.Both)
                {
                    XPathNavigator absoluteNavigator = xpath.SelectSingleNode("/ptzpresets/absolute");
                    if (absoluteNavigator == null) throw new XmlException("The 'absolute' xml node is missing.");
                    dpc.absolute = new Absolute();

                    XPathNavigator valueNavigator;
                    valueNavigator = absoluteNavigator.SelectSingleNode("canqueryposition");
                    if (valueNavigator == null) throw new XmlException("The 'canqueryposition' node is missing.");
                    dpc.Absolute.CanQueryPosition = valueNavigator.ValueAsBoolean;
                    valueNavigator = absoluteNavigator.SelectSingleNode("speedsupport");
                    if (valueNavigator == null) throw new XmlException("The 'speedsupport' node is missing.");
                    dpc.Absolute.SpeedSupport = valueNavigator.ValueAsBoolean;
                }
            }
            return dpc;
        }

        /// <summary>
        /// Stores the DevicePresetConfiguration as a XML string
        /// </summary>
        /// <returns>XML string</returns>
        public string SaveAsXml()
        {
            StringBuilder s = new StringBuilder();
            // The invariant culture and lowercased booleans write "true" and "false", the same
            // text that ValueAsBoolean reads back.
            using (XmlTextWriter writer = new XmlTextWriter(new StringWriter(s, System.Globalization.CultureInfo.InvariantCulture)))
            {
                // The root is written as "ptzpresets", the same root that LoadXml reads from.
                writer.WriteStartElement("ptzpresets");
                switch (presetType)
                {
                    case PresetType.Internal:
                        writer.WriteElementString("presettype", "internal");
                        break;
                    case PresetType.Absolute:
                        writer.WriteElementString("presettype", "absolute");
                        break;
                    case PresetType.Both:
                        writer.WriteElementString("presettype", "both");
                        break;
                }

                // Sections are written by null check, not by presetType. Each one matches its type
                // because LoadXml is the only creator.
                if (@internal != null)
                {
                    writer.WriteStartElement("internal");
                    writer.WriteElementString("isnumbered", Convert.ToString(@internal.IsNumbered, System.Globalization.CultureInfo.InvariantCulture).ToLower());
                    writer.WriteElementString("minnumber", Convert.ToString(@internal.MinimumNumber, System.Globalization.CultureInfo.InvariantCulture));
                    writer.WriteElementString("maxnumber", Convert.ToString(@internal.MaximumNumber, System.Globalization.CultureInfo.InvariantCulture));
                    writer.WriteElementString("canloadfromdevice", Convert.ToString(@internal.CanLoadFromDevice, System.Globalization.CultureInfo.InvariantCulture).ToLower());
                    writer.WriteElementString("cansetpreset", Convert.ToString(@internal.CanSetPreset, System.Globalization.CultureInfo.InvariantCulture).ToLower());
                    writer.WriteElementString("speedsupport", Convert.ToString(@internal.SpeedSupport, System.Globalization.CultureInfo.InvariantCulture).ToLower());
                    writer.WriteEndElement();
                }
                if (absolute != null)
                {
                    writer.WriteStartElement("absolute");
                    writer.WriteElementString("canqueryposition", Convert.ToString(absolute.CanQueryPosition, System.Globalization.CultureInfo.InvariantCulture).ToLower());
                    writer.WriteElementString("speedsupport", Convert.ToString(absolute.SpeedSupport, System.Globalization.CultureInfo.InvariantCulture).ToLower());
                    writer.WriteEndElement();
                }

                writer.WriteEndElement();
                // Closing flushes the writer into s before it is read. Close also disposes the
                // StringWriter.
                writer.Close();
            }
            return s.ToString();
        }

        /// <summary>
        /// Gets whether the device can set/load internal preset positions and PTZ settings
        /// </summary>
        public bool HasInternalPresets
        {
            // Both counts for each flag, so a device can report internal and absolute presets
            // together.
            get { return presetType == PresetType.Internal || presetType == PresetType.Both; }
        }
        /// <summary>
        /// Gets whether the device can set/load absolute preset positions and PTZ settings
        /// </summary>
        public bool HasAbsolutePresets
        {
            get { return presetType == PresetType.Absolute || presetType == PresetType.Both; }
        }
    }
}
