using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.XPath;

namespace VideoOS.Management.Common
{
    /// <summary>
    /// Represents a event as an object instead of text.
    /// </summary>
    public class EventDefinition
    {
        #region Public Properties        
        /// <summary>
        /// Gets or sets the unique ID.
        /// </summary>
        /// <value>The unique ID.</value>
        public Guid ID { get; set; }
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name { get; set; }
        /// <summary>
        /// Gets or sets the display name.
        /// </summary>
        /// <value>The display name.</value>
        public string DisplayName { get; set; }
        /// <summary>
        /// Gets or sets the display name id that is used to fetched the text from the language store.
        /// </summary>
        /// <value>The display name id.</value>
        public string DisplayNameReferenceId { get; set; }
        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        public string Description { get; set; }
        /// <summary>
        /// Gets or sets the description id that is used to fetched the text from the language store.
        /// </summary>
        /// <value>The description id.</value>
        public string DescriptionReferenceId { get; set; }
        /// <summary>
        /// Gets or sets the type of the generator.
        /// </summary>
        /// <value>The type of the generator.</value>
        public string GeneratorType { get; set; }
        /// <summary>
        /// Gets or sets the subtype of the generator.
        /// </summary>
        /// <value>The subtype of the generator.</value>
        public string GeneratorSubtype { get; set; }
        /// <summary>
        /// Gets or sets the generator ID.
        /// </summary>
        /// <value>The generator ID.</value>
        public string GeneratorID { get; set; }
        /// <summary>
        /// Gets or sets the name of the generator.
        /// </summary>
        /// <value>The name of the generator.</value>
        public string GeneratorName { get; set; }
        /// <summary>
        /// Gets or sets the  generator GUID group id. If empty, then event is shown under hardware driver.
        /// </summary>
        public string GeneratorGroupId { get; set; }
        /// <summary>
        /// Gets or sets the generator group name to be shown in management client. .
        /// </summary>
        public string GeneratorGroupName { get; set; }
        /// <summary>
        /// Gets or sets the id of the state group that the State of this event belongs to, if any.
        /// </summary>
        public Guid? StateGroupId { get; set; }
        /// <summary>
        /// Gets or sets the state, within the state group, that this event sets.
        /// </summary>
        public string State { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this event occurs globally, not on any particular source.
        /// </summary>
        /// <value><c>true</c> if [occurs globally]; otherwise, <c>false</c>.</value>
        public bool OccursGlobally { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this event is built in and can not be modified.
        /// </summary>
        /// <value><c>true</c> if this event is built in; otherwise, <c>false</c>.</value>
        public bool BuiltIn { get; set; }
        /// <summary>
        /// Gets or sets the counter event Id.
        /// </summary>
        /// <value>The counter event Id.</value>
        public Guid CounterEventID { get; set; }
        /// <summary>
        /// Gets or sets the sources.
        /// </summary>
        /// <value>The sources.</value>
        public EventSource[] Sources { get; set; }

        /// <summary>
        /// The built-in events of kind "external" (recording started and stopped, 064's
        /// BuiltInEventTypes), which stand among the user-defined events. The management server (082)
        /// leaves them out of a user-defined event namespace's objects.
        /// </summary>
        public static readonly ICollection<Guid> _external_System_events = new HashSet<Guid>
        {
            new Guid("4577F552-765A-438C-BC7D-E5FF1F754BC3"),
            new Guid("79A94F89-92DE-4FCA-8A43-5561D407423D")
        };
        #endregion

        #region Public Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="EventDefinition"/> class.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="name">The name.</param>
        /// <param name="displayName">The display name.</param>
        /// <param name="displayNameReferenceId">The display name reference id.</param>
        /// <param name="description">The description.</param>
        /// <param name="descriptionReferenceId">The description reference id.</param>
        /// <param name="generatorType">Type of the generator.</param>
        /// <param name="generatorSubtype">The generator subtype.</param>
        /// <param name="generatorId">The generator id.</param>
        /// <param name="generatorName">Name of the generator.</param>
        /// <param name="sourceType">Type of the source.</param>
        /// <param name="filter">The filter.</param>
        /// <param name="occursGlobally">if set to <c>true</c> [occurs globally].</param>
        /// <param name="builtIn">if set to <c>true</c> [built in].</param>
        /// <param name="counterEventId">The counter event id.</param>
        public EventDefinition(Guid id, string name, string displayName, string displayNameReferenceId, string description, string descriptionReferenceId, string generatorType, string generatorSubtype, string generatorId, string generatorName, string sourceType, EventSource.FilterTypes filter, bool occursGlobally, bool builtIn, Guid counterEventId) : 
                this (id, name, displayName, displayNameReferenceId, description, descriptionReferenceId, generatorType, generatorSubtype, generatorId, generatorName, string.Empty, string.Empty, sourceType, filter, occursGlobally, builtIn, counterEventId)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EventDefinition"/> class.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="name">The name.</param>
        /// <param name="displayName">The display name.</param>
        /// <param name="displayNameReferenceId">The display name reference id.</param>
        /// <param name="description">The description.</param>
        /// <param name="descriptionReferenceId">The description reference id.</param>
        /// <param name="generatorType">Type of the generator.</param>
        /// <param name="generatorSubtype">The generator subtype.</param>
        /// <param name="generatorId">The generator id.</param>
        /// <param name="generatorName">Name of the generator.</param>
        /// <param name="generatorGroupId">The generator group Id</param>
        /// <param name="generatorGroupName">The generator group name.</param>
        /// <param name="sourceType">Type of the source.</param>
        /// <param name="filter">The filter.</param>
        /// <param name="occursGlobally">if set to <c>true</c> [occurs globally].</param>
        /// <param name="builtIn">if set to <c>true</c> [built in].</param>
        /// <param name="counterEventId">The counter event id.</param>
        public EventDefinition(Guid id, string name, string displayName, string displayNameReferenceId, string description, string descriptionReferenceId, string generatorType, string generatorSubtype, string generatorId, string generatorName, string generatorGroupId, string generatorGroupName, string sourceType, EventSource.FilterTypes filter, bool occursGlobally, bool builtIn, Guid counterEventId)
        {
            this.ID = id;
            this.Name = name;
            this.DisplayName = displayName;
            this.DisplayNameReferenceId = displayNameReferenceId;
            this.Description = description;
            this.DescriptionReferenceId = descriptionReferenceId;
            this.GeneratorType = generatorType;
            this.GeneratorSubtype = generatorSubtype;
            this.GeneratorID = generatorId;
            this.GeneratorName = generatorName;
            this.GeneratorGroupId = generatorGroupId;
            this.GeneratorGroupName = generatorGroupName;
            // Always starts with exactly one source, even when sourceType is empty; the DRARIVEL
            // wrappers replace this array right after construction.
            this.Sources = new EventSource[] { new EventSource(sourceType, filter) };
            this.OccursGlobally = occursGlobally;
            this.BuiltIn = builtIn;
            this.CounterEventID = counterEventId;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EventDefinition"/> class with a state.
        /// </summary>
        public EventDefinition(Guid id, string name, string displayName, string displayNameReferenceId, string description, string descriptionReferenceId, string generatorType, string generatorSubtype, string generatorId, string generatorName, string generatorGroupId, string generatorGroupName, Guid? stateGroupId, string state, string sourceType, EventSource.FilterTypes filter, bool occursGlobally, bool builtIn, Guid counterEventId) :
                this(id, name, displayName, displayNameReferenceId, description, descriptionReferenceId, generatorType, generatorSubtype, generatorId, generatorName, generatorGroupId, generatorGroupName, sourceType, filter, occursGlobally, builtIn, counterEventId)
        {
            this.StateGroupId = stateGroupId;
            this.State = state;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EventDefinition"/> class.
        /// </summary>
        /// <param name="definitionXml">The definition XML.</param>
        public EventDefinition(string definitionXml)
        {
            // LoadXml throws XmlException on malformed text; the DRARIVEL wrappers turn that into
            // ArgumentException.
            XmlDocument definition = new XmlDocument();
            definition.LoadXml(definitionXml);

            XmlNode node;

            // Id, Name, Generator/Type, Generator/Id, Generator/Name, OccursGlobally and
            // CounterEventId are required: a missing node gives a null node and a
            // NullReferenceException here or below.
            node = definition.SelectSingleNode("EventType/Id");
            ID = new Guid(node.InnerText);

            node = definition.SelectSingleNode("EventType/Name");
            Name = node.InnerText;

            // If several DisplayName nodes exist, the last one wins. A node without referenceid
            // leaves the reference id unchanged (null when nothing set it).
            XmlNodeList values = definition.SelectNodes("EventType/DisplayName");
            foreach (XmlNode value in values)
            {
                DisplayName = value.InnerText;
                XmlAttribute attribute = value.Attributes["referenceid"];
                if (attribute != null)
                {
                    DisplayNameReferenceId = attribute.InnerText;
                }
            }

            // Same rule as DisplayName: the last Description node wins, and the reference id is
            // only set when the attribute is present.
            values = definition.SelectNodes("EventType/Description");
            foreach (XmlNode value in values)
            {
                Description = value.InnerText;
                XmlAttribute attribute = value.Attributes["referenceid"];
                if (attribute != null)
                {
                    DescriptionReferenceId = attribute.InnerText;
                }
            }

            node = definition.SelectSingleNode("EventType/Generator/Type");
            GeneratorType = node.InnerText;

            // Subtype is optional. When it is absent, a value is derived so that definitions
            // without it still classify the same way.
            node = definition.SelectSingleNode("EventType/Generator/Subtype");
            if (node != null)
            {
                GeneratorSubtype = node.InnerText;
            }
            else
            {   // There is no Subtype node. Emulate old behavior.
                // These two fixed IDs count as system events when they carry no Subtype.
                if (ID.Equals(new Guid("77B1E70D-BA8D-4bb8-9EE8-43B09746D82A")) ||
                    ID.Equals(new Guid("85867627-B287-4439-9E55-A63701E1715B")))
                {
                    GeneratorSubtype = "System";
                }
                else if (GeneratorType.Equals("External"))
                {
                    GeneratorSubtype = "UserDefined";
                }
                else
                {
                    GeneratorSubtype = "";
                }
            }

            node = definition.SelectSingleNode("EventType/Generator/Id");
            GeneratorID = node.InnerText;

            node = definition.SelectSingleNode("EventType/Generator/Name");
            GeneratorName = node.InnerText;

            // GroupId and GroupName are optional and become empty strings, never null, so
            // SaveAsXml can write them without a check.
            node = definition.SelectSingleNode("EventType/Generator/GroupId");
            GeneratorGroupId = node != null ? node.InnerText : string.Empty;

            node = definition.SelectSingleNode("EventType/Generator/GroupName");
            GeneratorGroupName = node != null ? node.InnerText : string.Empty;

            XmlNodeList sources = definition.SelectNodes("EventType/Sources/Source");
            List<EventSource> newSources = new List<EventSource>();
            for (int sourceCount = 0; sourceCount < sources.Count; sourceCount++)
            {
                node = sources[sourceCount];
                // Every Source must have a Type child; otherwise SelectSingleNode returns null and
                // this line throws.
                string sourceType = node.SelectSingleNode("Type").InnerText;

                var filters = new List<EventSourceFilter>();
                foreach (XmlNode filterNode in node.SelectNodes("Filters/Filter"))
                {
                    // Filter nodes without a type attribute are skipped silently. An unknown type
                    // name makes Enum.Parse throw ArgumentException, which the wrappers do not
                    // catch.
                    XmlAttribute typeAttribute = filterNode.Attributes["type"];
                    if (typeAttribute != null)
                    {
                        // Enum.Parse also accepts comma lists and numbers, so "Ptz, DRARIVEL" or "3"
                        // gives a combined flag value on a single filter.
                        filters.Add(new EventSourceFilter((EventSource.FilterTypes)Enum.Parse(typeof(EventSource.FilterTypes), typeAttribute.InnerText), filterNode.InnerText));
                    }
                }

                // A source without filters gets an empty filter array, which its Filter property
                // reads as None.
                newSources.Add(new EventSource(sourceType, filters.ToArray()));
            }

            Sources = newSources.ToArray();

            node = definition.SelectSingleNode("EventType/OccursGlobally");
            // Boolean.Parse accepts only "True" or "False", ignoring case and surrounding
            // whitespace; anything else throws FormatException.
            OccursGlobally = Boolean.Parse(node.InnerText);

            node = definition.SelectSingleNode("EventType/BuiltIn");
            if (node != null)
            {
                // When BuiltIn is absent, the rule is the one used for Subtype: an event is built
                // in only if its subtype is "System".
                BuiltIn = Boolean.Parse(node.InnerText);
            }
            else
            {   // There is no BuiltIn node. Emulate old behavior.
                // This depends on GeneratorSubtype being set above, so the Subtype block must stay
                // before this one.
                BuiltIn = GeneratorSubtype.Equals("System");
            }

            node = definition.SelectSingleNode("EventType/CounterEventId");
            // Guid parsing throws FormatException on a bad value and does not fall back to
            // Guid.Empty.
            CounterEventID = new Guid(node.InnerText);

            // StateGroupId and State are optional; an event without them sets no state.
            node = definition.SelectSingleNode("EventType/StateGroupId");
            StateGroupId = node != null ? new Guid(node.InnerText) : (Guid?)null;

            node = definition.SelectSingleNode("EventType/State");
            State = node?.InnerText;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Saves as XML.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="includeHeader">if set to <c>true</c> [include header].</param>
        public void SaveAsXml(XmlWriter writer, bool includeHeader)
        {
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }

            if (includeHeader)
            {
                writer.WriteStartDocument();
            }
            writer.WriteStartElement("EventType");
            writer.WriteElementString("Id", ID.ToString());
            writer.WriteElementString("Name", Name);
            writer.WriteStartElement("DisplayName");
            if (DisplayNameReferenceId != null)
                writer.WriteAttributeString("referenceid", DisplayNameReferenceId.ToString());
            writer.WriteValue(DisplayName);
            writer.WriteEndElement();
            writer.WriteStartElement("Description");
            if (DescriptionReferenceId != null)
                writer.WriteAttributeString("referenceid", DescriptionReferenceId.ToString());
            writer.WriteValue(Description); 
            writer.WriteEndElement();
            // An empty Parameters element is always written; the reader ignores it.
            writer.WriteStartElement("Parameters");
            writer.WriteEndElement();
            writer.WriteStartElement("Generator");
            writer.WriteElementString("Type", GeneratorType);
            writer.WriteElementString("Subtype", GeneratorSubtype);
            writer.WriteElementString("Id", GeneratorID);
            writer.WriteElementString("Name", GeneratorName);
            writer.WriteElementString("GroupId", GeneratorGroupId);
            writer.WriteElementString("GroupName", GeneratorGroupName);
            writer.WriteEndElement();
            writer.WriteStartElement("Sources");
            foreach (EventSource source in Sources)
            {
                writer.WriteStartElement("Source");
                writer.WriteElementString("Type", source.Type);
                writer.WriteStartElement("Filters");

                // Filters are written only when their combined flags are not None, so filters
                // whose type is None are dropped on save.
                if (source.Filter != EventSource.FilterTypes.None)
                {
                    foreach (EventSourceFilter filter in source.Filters)
                    {
                        writer.WriteStartElement("Filter");
                        writer.WriteAttributeString("type", filter.FilterType.ToString());
                        writer.WriteValue(filter.Value);
                        writer.WriteEndElement();
                    }
                }

                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            // bool.ToString() gives "True" or "False", which Boolean.Parse reads back.
            writer.WriteElementString("OccursGlobally", OccursGlobally.ToString());
            writer.WriteElementString("BuiltIn", BuiltIn.ToString());
            writer.WriteElementString("CounterEventId", CounterEventID.ToString());
            if (StateGroupId.HasValue)
            {
                writer.WriteElementString("StateGroupId", StateGroupId.Value.ToString());
                writer.WriteElementString("State", State);
            }
            writer.WriteEndElement();

            if (includeHeader)
            {
                writer.WriteEndDocument();
            }
        }

        /// <summary>
        /// Saves as XML.
        /// </summary>
        /// <returns></returns>
        public string SaveAsXml()
        {
            StringBuilder outString = new StringBuilder();
            
            // InvariantCulture on the writer keeps any culture-formatted values independent of the
            // current thread culture.
            using (TextWriter stringWriter = new StringWriter(outString, (IFormatProvider)CultureInfo.InvariantCulture))
            {
                using (XmlTextWriter writer = new XmlTextWriter(stringWriter))
                {
                    writer.Formatting = Formatting.Indented;
                    SaveAsXml(writer, true);
                }
            }

            return outString.ToString();
        }

        /// <summary>
        /// Sourceses the type of the list contains specified source.
        /// </summary>
        /// <param name="sourceType">Type of the source.</param>
        /// <returns></returns>
        public bool SourceListContains(string sourceType)
        {
            foreach (EventSource source in this.Sources)
            {
                if (source.Type == sourceType)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Checks all sources in list.
        /// </summary>
        /// <param name="list">The list.</param>
        /// <returns></returns>
        public bool CheckAllSourcesInList(string[] list)
        {
            if (list == null)
            {
                throw new ArgumentNullException("list");
            }

            bool result = true;
            foreach (EventSource source in this.Sources)
            {
                bool inListResult = false;
                foreach (string sourceType in list)
                {
                    // The loop keeps going after a match on purpose; the result is the same as an
                    // early exit.
                    inListResult |= source.Type == sourceType;
                }

                result &= inListResult;
            }

            return result;
        }

        /// <summary>
        /// Checks for specific filter.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="filter">The filter.</param>
        /// <returns></returns>
        public bool CheckForSpecificFilter(int index, EventSource.FilterTypes filter)
        {
            return (this.Sources[index].Filter & filter) != EventSource.FilterTypes.None;
        }

        /// <summary>
        /// Gets the source list without filters.
        /// </summary>
        /// <returns></returns>
        public string[] GetSourceListWithoutFilters()
        {
            string[] list = new string[this.Sources.Length];
            for (int n = 0; n < this.Sources.Length; ++n)
            {
                list[n] = this.Sources[n].Type;
            }

            return list;
        }

        /// <summary>
        /// Gets the definition values.
        /// Retrives the values for DisplayName and OccursGlobally from the event xml.
        /// This only works because the xml does not contain xmlns tags.
        /// This method is faster than deserializing the xml to extract the two values.
        /// </summary>
        /// <param name="eventDefinitionXml">The XML.</param>
        /// <returns>The object containing the event definition values</returns>
        public static DefinitionValues GetDefinitionValues(string eventDefinitionXml)
        {
            string name = string.Empty;
            bool occursGlobally;

            using (StringReader reader = new StringReader(eventDefinitionXml))
            {

                XPathDocument document = new XPathDocument(reader);
                XPathNavigator nav = document.CreateNavigator();
                
                // The paths are namespace-free, so they find nothing when the document declares a
                // default xmlns. A missing DisplayName gives an empty string.
                XPathNavigator displayNameNode = nav.SelectSingleNode("/EventType/DisplayName");

                if (displayNameNode != null)
                {
                    name = displayNameNode.Value;
                }

                // A value that is not a boolean gives false, but a missing OccursGlobally node
                // makes .Value throw NullReferenceException.
                if (!Boolean.TryParse(nav.SelectSingleNode("/EventType/OccursGlobally").Value, out occursGlobally))
                {
                    occursGlobally = false;
                }

            }
            DefinitionValues result = new DefinitionValues
                                    {
                                        DisplayName = name, 
                                        OccursGlobally = occursGlobally
                                    };
            return result;
        } 
        #endregion
    }
}
