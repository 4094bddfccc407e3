namespace VideoOS.Common.Integration.Definition
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Text;
    using System.Xml;
    using System.Xml.Serialization;
    using System.Xml.XPath;

    /// <summary>
    /// Provides access to all of the information in definition xml
    /// </summary>
    public class MainDefinition
    {

        /// <summary>
        /// Initializes a new instance of the MainDefinition class
        /// </summary>
        /// <param name="definition">
        /// Definition to initialize with
        /// </param>
        private MainDefinition(Schema.definition definition)
        {
            // The definition object is kept by reference, not copied, so changes made through the
            // wrappers are seen by SaveAsXml.
            _definition = definition;
        }

        /// <summary>
        /// Gets Driver definition object
        /// </summary>
        public DriverDefinition Driver
        {
            get
            {
                // Lazily created and never reset; the lazy getters here other than Events take no
                // lock, so two threads may each build one and the last write wins.
                if (_driverDefinition == null)
                {
                    _driverDefinition = new DriverDefinition(this);
                }

                return _driverDefinition;
            }
        }

        /// <summary>
        /// Gets Hardware definition object
        /// </summary>
        public HardwareDefinition HardwareDefinition
        {
            get
            {
                if (_hardwareDefinition == null)
                {
                    _hardwareDefinition = new HardwareDefinition(this);
                }

                return _hardwareDefinition;
            }
        }

        /// <summary>
        /// Gets the definition in a System.Xml.XPath.XPathDocument object
        /// </summary>
        public XPathDocument DefinitionAsXPathDoc
        {
            get
            {
                // Built once from the serialized definition and then reused; edits made to Base
                // afterwards are not reflected until DeleteCache is called.
                if (_definitionXpathDoc == null)
                {
                    using (var reader = new StringReader(this.SaveAsXml()))
                    {
                        _definitionXpathDoc = new XPathDocument(reader);
                    }
                }

                return _definitionXpathDoc;
            }
        }

        /// <summary>
        /// Resets any cached data
        /// </summary>
        public void DeleteCache()
        {
            // Only the XPath snapshot is cleared; the driver, hardware and event wrappers stay
            // cached.
            _definitionXpathDoc = null;
        }

        /// <summary>
        /// Gets the underlying xml serializable version of the definition
        /// </summary>
        public Schema.definition Base
        {
            [DebuggerStepThrough]
            get { return _definition; }
        }

        /// <summary>
        /// Gets Event definition object
        /// </summary>
        public EventDefinitionCollection Events
        {
            get
            {
                // Double-checked lock: the first check avoids locking once the collection exists,
                // the second stops two threads from both building it.
                if (events != null)
                {
                    return events;
                }

                lock(this)
                {
                    if (events != null)
                    {
                        return events;
                    }

                    var list = new EventDefinitionCollection();
                    // A definition without events yields an empty collection, never null.
                    if (_definition.hardware.events?.@event != null)
                    {
                        foreach (Schema.eventType eventType in _definition.hardware.events.@event)
                        {
                            list.Add(new EventDefinition(this, eventType));
                        }
                    }

                    events = list;
                    return events;
                }
            }
        }

        /// <summary>
        /// Gets the XML fragments from the passed in configuration
        /// </summary>
        /// <param name="settingsXml">
        /// Complete settings configuration
        /// </param>
        /// <returns>
        /// Xml fragments
        /// </returns>
        private static string[] GetSettingsFragments(string settingsXml)
        {
            // Returns an empty array for null input or when no properties element with settings
            // children is found.
            List<string> settingsXmlLst = new List<string>();

            // ignore white space nodes
            var readerSettings = new XmlReaderSettings
            {
                IgnoreComments = true,
                IgnoreProcessingInstructions = true,
                IgnoreWhitespace = true
            };

            if (settingsXml != null)
            {
                using (XmlReader reader = XmlReader.Create(new StringReader(settingsXml), readerSettings))
                {
                    if (reader.IsStartElement())
                    {
                        // The root may itself be properties, or properties may appear further down
                        // the document.
                        if (reader.Name == "properties" || reader.ReadToFollowing("properties"))
                        {
                            if (reader.ReadToDescendant("settings"))
                            {
                                // ReadOuterXml leaves the reader on the next sibling, so the loop
                                // continues across consecutive settings elements and stops at the
                                // first sibling with another name.
                                do
                                {
                                    settingsXmlLst.Add(reader.ReadOuterXml());
                                }
                                while (reader.Name == "settings");
                            }
                        }
                    }
                }
            }

            return settingsXmlLst.ToArray();
        }

        /// <summary>
        /// Merges configuration strings together into one merged configuraiton xml
        /// <para>This is useful when trying to combine info from the HardwareDriverSettings and DeviceDriverSettings</para>
        /// </summary>
        /// <param name="settingsXml">
        /// Multiple configuration strings
        /// </param>
        /// <returns>
        /// Merged configuration string</returns>
        public static string MergeSettings(IEnumerable<string> settingsXml)
        {
            // Fragments keep the order of the inputs, so for each input its settings come after
            // those of earlier inputs.
            List<string> settingsXmlLst = new List<string>();
            StringBuilder sb = new StringBuilder();
            var writerSettings = new XmlWriterSettings { OmitXmlDeclaration = true };

            if (settingsXml != null)
            {
                foreach (string settingsXmlIter in settingsXml)
                {
                    settingsXmlLst.AddRange(GetSettingsFragments(settingsXmlIter));
                }
            }

            using (XmlWriter writer = XmlWriter.Create(sb, writerSettings))
            {
                // An empty or null input still gives a root element with no children.
                writer.WriteStartElement(SectionSettings.XmlRootName);
                foreach (string settingsXmlFragment in settingsXmlLst)
                {
                    // Fragments come from ReadOuterXml and are written unchecked, so they must
                    // already be well-formed XML.
                    writer.WriteRaw(settingsXmlFragment);
                }

                writer.WriteEndElement();
                writer.Close();
            }

            return sb.ToString();
        }

        /// <summary>
        /// Load MainDefinition from XML-string
        /// </summary>
        /// <param name="xml">
        /// XML-string containing the main definition
        /// </param>
        /// <returns>
        /// Loaded MainDefinition
        /// </returns>
        private static MainDefinition LoadXml(string xml)
        {
            var s = new XmlSerializer(typeof(Schema.definition));
            var reader = new StringReader(xml);

            return new MainDefinition((Schema.definition)s.Deserialize(reader));
        }

        /// <summary>
        /// Load MainDefinition from XML-string
        /// </summary>
        /// <param name="definitionXml">
        /// XML-string containing the main definition
        /// </param>
        /// <param name="settingsXmlList">
        /// New settings configuration to set in the main definition
        /// </param>
        /// <returns>
        /// Loaded MainDefinition
        /// </returns>
        public static MainDefinition LoadXml(string definitionXml, IEnumerable<string> settingsXmlList)
        {
            if (settingsXmlList == null)
            {
                // A null list loads the XML unchanged; an empty list still runs the merge with no
                // settings.
                return LoadXml(definitionXml);
            }

            var mergedSettingsXml = MergeSettings(settingsXmlList);
            var updatedDefinitionXml = UpdateMainDefinitionSettings(definitionXml, new DriverSettings(mergedSettingsXml));

            return LoadXml(updatedDefinitionXml);
        }

        /// <summary>
        /// Load MainDefinition from XML-string
        /// </summary>
        /// <param name="definitionXml">
        /// XML-string containing the main definition
        /// </param>
        /// <param name="settingsXml">
        /// New settings configuration to set in the main definition
        /// </param>
        /// <returns>
        /// Loaded MainDefinition
        /// </returns>
        public static MainDefinition LoadXml(string definitionXml, params string[] settingsXml)
        {
            // A params call with an explicit null array skips the settings merge.
            if (settingsXml == null)
            {
                return LoadXml(definitionXml);
            }

            return LoadXml(definitionXml, new List<string>(settingsXml));
        }

        /// <summary>
        /// Clone/update the MainDefinition with the supplied settings
        /// </summary>
        /// <param name="mainDefinition">
        /// MainDefinition to clone/update
        /// </param>
        /// <param name="settingsXml">
        /// New settings configuration to set in cloned/updated main definition
        /// </param>
        /// <returns>
        /// Cloned/updated MainDefinition
        /// </returns>
        public static MainDefinition UpdateSettings(MainDefinition mainDefinition, params string[] settingsXml)
        {
            if (mainDefinition == null)
            {
                throw new ArgumentNullException("mainDefinition");
            }

            if (settingsXml == null)
            {
                // Serialising and deserialising gives an independent copy, so the input definition
                // is never changed.
                return LoadXml(mainDefinition.SaveAsXml());
            }

            return LoadXml(mainDefinition.SaveAsXml(), new List<string>(settingsXml));
        }

        /// <summary>
        /// Replace the section settings in the supplied main definition xml
        /// </summary>
        /// <param name="definitionXml">
        /// Main definition xml as a string
        /// </param>
        /// <param name="settings">
        /// New section settings
        /// </param>
        /// <returns>
        /// A new main definition xml as a string
        /// </returns>
        private static string UpdateMainDefinitionSettings(string definitionXml, DriverSettings settings)
        {
            if (definitionXml == null)
            {
                throw new ArgumentNullException("definitionXml");
            }

            // The output is about as long as the input, so this capacity avoids most regrowth.
            StringBuilder definitionXmlBuilder = new StringBuilder(definitionXml.Length);

            // ignore whitespace nodes
            var readerSettings = new XmlReaderSettings { IgnoreComments = true, IgnoreProcessingInstructions = true, IgnoreWhitespace = true };

            var writerSettings = new XmlWriterSettings { OmitXmlDeclaration = true };
            using (XmlReader definitionReader = XmlReader.Create(new StringReader(definitionXml), readerSettings))
            using (XmlWriter definitionWriter = XmlWriter.Create(definitionXmlBuilder, writerSettings))
            {
                if (!definitionReader.IsStartElement())
                {
                    throw new ArgumentException("Invalid definition xml", "definitionXml");
                }

                // Only the root element is copied by hand so that its children can be inspected
                // one by one below.
                definitionWriter.WriteStartElement(definitionReader.Name);
                if (definitionReader.HasAttributes)
                {
                    // do not read xmlns -attributes since they will be added when the element is written later
                    definitionWriter.WriteAttributes(definitionReader, false);
                }

                // Moves past the root start tag; the loop then sees each top-level child as an
                // Element until the end tag is reached.
                definitionReader.ReadStartElement();
                while (definitionReader.NodeType == XmlNodeType.Element)
                {
                    // The settings section is matched without regard to case; every other child is
                    // copied unchanged, keeping the original order.
                    if (string.Equals(definitionReader.Name, SectionSettings.XmlRootName, StringComparison.OrdinalIgnoreCase))
                    {
                        // WriteProperties and WriteNode both advance the reader past the current
                        // element, which keeps the loop moving.
                        WriteProperties(definitionReader, definitionWriter, settings);
                    }
                    else
                    {
                        // do not copy xmlns -attributes since they will be added when the element is written later
                        definitionWriter.WriteNode(definitionReader, false);
                    }
                }

                definitionWriter.WriteEndElement();
                definitionWriter.Close();
            }

            return definitionXmlBuilder.ToString();
        }

        /// <summary>
        /// Write properties xml
        /// </summary>
        /// <param name="reader">
        /// Read original definition settings
        /// </param>
        /// <param name="writer">
        /// Writer for new main definition settings
        /// </param>
        /// <param name="settings">
        /// New settings
        /// </param>
        private static void WriteProperties(XmlReader reader, XmlWriter writer, DriverSettings settings)
        {
            // Consumes the whole settings element, leaving the reader on its next sibling.
            string propertiesXml = reader.ReadOuterXml();
            DriverSettings propertiesSettings = new DriverSettings(propertiesXml);
            // The existing settings of the definition are the base, and each new value overwrites
            // or adds one entry on top of it.
            propertiesSettings.SettingAttributeText = string.Empty;
            foreach (string sectionName in settings.GetSectionNames())
            {
                foreach (string sectionSettingName in settings.GetSectionSettingNames(sectionName))
                {
                    string sectionSettingValue = settings.Get(sectionName, sectionSettingName);
                    propertiesSettings.CreateOrUpdate(sectionName, sectionSettingName, sectionSettingValue, string.Empty);
                }
            }

            propertiesXml = propertiesSettings.SaveAsXml();
            writer.WriteRaw(propertiesXml);
        }

        /// <summary>
        /// Load MainDefinition from file
        /// </summary>
        /// <param name="filename">
        /// Path to definition-file
        /// </param>
        /// <returns>
        /// Loaded MainDefinition
        /// </returns>
        public static MainDefinition LoadFromFile(string filename)
        {
            var s = new XmlSerializer(typeof(Schema.definition));
            // The stream is closed only on success; if Deserialize throws, it is left for the
            // finalizer.
            var fs = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.Read);

            var definition = (Schema.definition)s.Deserialize(fs);

            fs.Close();

            return new MainDefinition(definition);
        }

        /// <summary>
        /// Checks what the schema does not: each hardware id stands once, and each capability names a
        /// type that the definition holds. Throws <see cref="InvalidDefinitionException"/> at the first fault.
        /// </summary>
        public void ValidateSemantics()
        {
            var hwids = new HashSet<string>(StringComparer.Ordinal);
            foreach (Schema.capabilitiesType capabilities in DefinitionUtility.AllCapabilities(Base))
            {
                if (capabilities == null || capabilities.hwid == null)
                    continue;
                if (!hwids.Add(capabilities.hwid))
                    throw new InvalidDefinitionException(string.Format(CultureInfo.InvariantCulture, "The hardware id '{0}' stands more than once in the definition.", capabilities.hwid));
                if (capabilities.capability == null)
                    continue;
                foreach (Schema.capabilityType capability in capabilities.capability)
                {
                    if (Base.FindTypeByName(capability.type) == null)
                        throw new InvalidDefinitionException(string.Format(CultureInfo.InvariantCulture, "The capability '{0}\\{1}' names the type '{2}', which the definition does not hold.", capabilities.hwid, capability.name, capability.type));
                }
            }
        }

        /// <summary>
        /// Save MainDefinition as XML-string
        /// </summary>
        /// <returns>
        /// MainDefinition as XML-string
        /// </returns>
        public string SaveAsXml()
        {
            lock (this)
            {
                CultureInfo previousCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
                // Serialising under the invariant culture keeps the output the same on every
                // machine; the previous culture is not restored if Serialize throws.
                System.Threading.Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
                var s = new XmlSerializer(typeof(Schema.definition));
                var ms = new MemoryStream();

                s.Serialize(ms, _definition);

                System.Threading.Thread.CurrentThread.CurrentCulture = previousCulture;
                // Turns the bytes back into a string without removing any byte-order mark the
                // serializer may have written.
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }

        /// <summary>
        /// Clone MainDefinition
        /// </summary>
        /// <returns>
        /// Clone of the MainDefinition
        /// </returns>
        public MainDefinition Clone()
        {
            // A deep copy made by serialising and reloading; cached wrappers are not shared with
            // the copy.
            return LoadXml(SaveAsXml());
        }

        /// <summary>
        /// Update the implementation detail path names - used typically when migrating a driver DLL to a new directory
        /// </summary>
        /// <param name="driversDirectoryPath">New driver directory path - null for using existing path in this main definition</param>
        /// <param name="basePath">Base path - used for static folder definition typically - however it may also be set for Discovery, and for Driver.assemblyFilename</param>
        public void UpdateImplementationDetailPathNames(string driversDirectoryPath, string basePath)
        {
            // Assembly names move into driversDirectoryPath, while tags are re-rooted under
            // basePath.
            HardwareDefinition.Base.implementation.assemblyfilename = ChangeFilePath(HardwareDefinition.Base.implementation.assemblyfilename, driversDirectoryPath);
            HardwareDefinition.Base.implementation.tag = ChangeFilePath(HardwareDefinition.Base.implementation.tag, basePath);

            if ((HardwareDefinition.Base.autodetect != null) && (HardwareDefinition.Base.autodetect.implementation != null))
            {
                HardwareDefinition.Base.autodetect.implementation.assemblyfilename = ChangeFilePath(HardwareDefinition.Base.autodetect.implementation.assemblyfilename, driversDirectoryPath);
                HardwareDefinition.Base.autodetect.implementation.tag = ChangeFilePath(HardwareDefinition.Base.autodetect.implementation.tag, basePath);
            }

            if (HardwareDefinition.Base.eventparsers != null)
            {
                foreach (Schema.eventparserType eventparserType in HardwareDefinition.Base.eventparsers)
                {
                    eventparserType.implementation.assemblyfilename = ChangeFilePath(eventparserType.implementation.assemblyfilename, driversDirectoryPath);
                    eventparserType.implementation.tag = ChangeFilePath(eventparserType.implementation.tag, basePath);
                }
            }

            foreach (DeviceDefinition deviceDefinition in HardwareDefinition.DeviceDefinitions)
            {
                deviceDefinition.Base.implementation.assemblyfilename = ChangeFilePath(deviceDefinition.Base.implementation.assemblyfilename, driversDirectoryPath);
                deviceDefinition.Base.implementation.tag = ChangeFilePath(deviceDefinition.Base.implementation.tag, basePath);
            }
        }

        private string ChangeFilePath(string origFilePath, string newDirectoryPath)
        {
            // Empty or null paths stay empty, so elements without a file never get a directory.
            if (string.IsNullOrEmpty(origFilePath))
            {
                return string.Empty;
            }

            // A null directory strips the path down to the bare file name, for example
            // C:\a\drv.dll becomes drv.dll.
            if (newDirectoryPath == null)
            {
                return Path.GetFileName(origFilePath);
            }

            return Path.Combine(newDirectoryPath, Path.GetFileName(origFilePath));
        }

        /// <summary>
        /// Update the implementation detail path names to absolute path names - used typically when migrating a driver DLL to a new directory
        /// </summary>
        /// <param name="driversDirectoryPath">New driver directory path - null for using existing path in this main definition</param>
        /// <param name="baseRelativePath">Base path - used for static folder definition typically - however it may also be set for Discovery, and for Driver.assemblyFilename</param>
        public void UpdateImplementationDetailPathNamesToAbsolute(string driversDirectoryPath, string baseRelativePath)
        {
            HardwareDefinition.Base.implementation.assemblyfilename = ChangeFilePath(HardwareDefinition.Base.implementation.assemblyfilename, driversDirectoryPath);
            HardwareDefinition.Base.implementation.tag = GetAbsolutePath(HardwareDefinition.Base.implementation.tag, baseRelativePath);

            if ((HardwareDefinition.Base.autodetect != null) && (HardwareDefinition.Base.autodetect.implementation != null))
            {
                HardwareDefinition.Base.autodetect.implementation.assemblyfilename = ChangeFilePath(HardwareDefinition.Base.autodetect.implementation.assemblyfilename, driversDirectoryPath);
                HardwareDefinition.Base.autodetect.implementation.tag = GetAbsolutePath(HardwareDefinition.Base.autodetect.implementation.tag, baseRelativePath);
            }

            if (HardwareDefinition.Base.eventparsers != null)
            {
                foreach (Schema.eventparserType eventparserType in HardwareDefinition.Base.eventparsers)
                {
                    eventparserType.implementation.assemblyfilename = ChangeFilePath(eventparserType.implementation.assemblyfilename, driversDirectoryPath);
                    eventparserType.implementation.tag = GetAbsolutePath(eventparserType.implementation.tag, baseRelativePath);
                }
            }

            foreach (DeviceDefinition deviceDefinition in HardwareDefinition.DeviceDefinitions)
            {
                deviceDefinition.Base.implementation.assemblyfilename = ChangeFilePath(deviceDefinition.Base.implementation.assemblyfilename, driversDirectoryPath);
                deviceDefinition.Base.implementation.tag = GetAbsolutePath(deviceDefinition.Base.implementation.tag, baseRelativePath);
            }
        }

        /// <summary>
        /// Update the implementation detail path names to relative path names - used typically when migrating a driver DLL to a new directory
        /// </summary>
        /// <param name="driversDirectoryPath">New driver directory path - null for using existing path in this main definition</param>
        /// <param name="baseRelativePath">Base path - used for static folder definition typically - however it may also be set for Discovery, and for Driver.assemblyFilename</param>
        public void UpdateImplementationDetailPathNamesToRelative(string driversDirectoryPath, string baseRelativePath)
        {
            HardwareDefinition.Base.implementation.assemblyfilename = ChangeFilePath(HardwareDefinition.Base.implementation.assemblyfilename, driversDirectoryPath);
            HardwareDefinition.Base.implementation.tag = GetRelativePath(HardwareDefinition.Base.implementation.tag, baseRelativePath);

            if ((HardwareDefinition.Base.autodetect != null) && (HardwareDefinition.Base.autodetect.implementation != null))
            {
                HardwareDefinition.Base.autodetect.implementation.assemblyfilename = ChangeFilePath(HardwareDefinition.Base.autodetect.implementation.assemblyfilename, driversDirectoryPath);
                HardwareDefinition.Base.autodetect.implementation.tag = GetRelativePath(HardwareDefinition.Base.autodetect.implementation.tag, baseRelativePath);
            }

            if (HardwareDefinition.Base.eventparsers != null)
            {
                foreach (Schema.eventparserType eventparserType in HardwareDefinition.Base.eventparsers)
                {
                    eventparserType.implementation.assemblyfilename = ChangeFilePath(eventparserType.implementation.assemblyfilename, driversDirectoryPath);
                    eventparserType.implementation.tag = GetRelativePath(eventparserType.implementation.tag, baseRelativePath);
                }
            }

            foreach (DeviceDefinition deviceDefinition in HardwareDefinition.DeviceDefinitions)
            {
                deviceDefinition.Base.implementation.assemblyfilename = ChangeFilePath(deviceDefinition.Base.implementation.assemblyfilename, driversDirectoryPath);
                deviceDefinition.Base.implementation.tag = GetRelativePath(deviceDefinition.Base.implementation.tag, baseRelativePath);
            }
        }

        private static string GetAbsolutePath(string relativePath, string baseFolder)
        {
            // Combine returns relativePath unchanged when it is already rooted.
            return Path.Combine(baseFolder, relativePath);
        }

        private static string GetRelativePath(string fullPath, string basePath)
        {
            // A trailing backslash makes the Uri treat basePath as a folder; without it the last
            // segment would be dropped when the relative path is made.
            if (!basePath.EndsWith(@"\", StringComparison.OrdinalIgnoreCase))
            {
                basePath = basePath + @"\";
            }

            Uri baseUri = new Uri(basePath);
            Uri fullUri = new Uri(fullPath);
            // Both arguments must be absolute, or the Uri constructor throws. MakeRelativeUri
            // gives forward slashes and escaped characters; both are turned back.
            return Uri.UnescapeDataString(baseUri.MakeRelativeUri(fullUri).ToString()).Replace(@"/", @"\");
        }

        /// <summary>
        /// Get the capabilities collection for the specified HWID - the HWID has to match either the driver, the camera, the event driver or the event definition
        /// </summary>
        /// <param name="hwid"></param>
        /// <returns></returns>
        public CapabilitiesCollection GetCapabilitiesByHwid(Hwid hwid)
        {
            if (hwid == null)
            {
                throw new ArgumentNullException("hwid");
            }

            CapabilitiesCollection capabilitiesCollection;
            if (TryGetCapabilitiesByHwid(hwid, out capabilitiesCollection))
            {
                return capabilitiesCollection;
            }

            throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Capabilities with the specified hwid does not exist in the definition. Hwid '{0}'", hwid.Text), "hwid");
        }

        /// <summary>
        /// Get the capabilities collection for the specified HWID - the HWID has to match either the driver, the camera, the event driver or the event definition
        /// </summary>
        /// <param name="hwid"></param>
        /// <param name="capabilities"></param>
        /// <returns></returns>
        public bool TryGetCapabilitiesByHwid(Hwid hwid, out CapabilitiesCollection capabilities)
        {
            if (hwid == null)
            {
                throw new ArgumentNullException("hwid");
            }

            string hwidValue = hwid.Text;

            // Checked in a fixed order: hardware, hardware PTZ, events, then per device the
            // device, its PTZ, streams and metadata. The first match, compared without case, wins.
            if (string.Equals(HardwareDefinition.Hwid.Text, hwidValue, StringComparison.OrdinalIgnoreCase))
            {
                capabilities = HardwareDefinition.Capabilities;
                return true;
            }

            if (HardwareDefinition.PtzSettings != null)
            {
                if (string.Equals(HardwareDefinition.PtzSettings.Hwid.Text, hwidValue, StringComparison.OrdinalIgnoreCase))
                {
                    capabilities = HardwareDefinition.PtzSettings.Capabilities;
                    return true;
                }
            }

            foreach (EventDefinition eventDefinition in HardwareDefinition.Events)
            {
                if (string.Equals(eventDefinition.Hwid.Text, hwidValue, StringComparison.OrdinalIgnoreCase))
                {
                    capabilities = eventDefinition.Capabilities;
                    return true;
                }
            }

            foreach (DeviceDefinition deviceDefinition in HardwareDefinition.DeviceDefinitions)
            {
                if (string.Equals(deviceDefinition.Hwid.Text, hwidValue, StringComparison.OrdinalIgnoreCase))
                {
                    capabilities = deviceDefinition.Capabilities;
                    return true;
                }

                if (deviceDefinition.PtzSettings != null)
                {
                    if (string.Equals(deviceDefinition.PtzSettings.Hwid.Text, hwidValue, StringComparison.OrdinalIgnoreCase))
                    {
                        capabilities = deviceDefinition.PtzSettings.Capabilities;
                        return true;
                    }
                }

                foreach (StreamDefinition streamDefinition in deviceDefinition.Streams)
                {
                    if (string.Equals(streamDefinition.Hwid.Text, hwidValue, StringComparison.OrdinalIgnoreCase))
                    {
                        capabilities = streamDefinition.Capabilities;
                        return true;
                    }
                }

                foreach (MetadataItemDefinition metadataItemDefinition in deviceDefinition.MetadataItems)
                {
                    if (string.Equals(metadataItemDefinition.Hwid.Text, hwidValue, StringComparison.OrdinalIgnoreCase))
                    {
                        capabilities = metadataItemDefinition.Capabilities;
                        return true;
                    }
                }
            }

            capabilities = null;
            return false;
        }

        private Schema.definition _definition;
        private DriverDefinition _driverDefinition;
        private HardwareDefinition _hardwareDefinition;
        private EventDefinitionCollection events;
        private XPathDocument _definitionXpathDoc;
    }
}
