using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

namespace VideoOS.Shared.Configuration
{
	/// <summary>
	/// Describes an event type that can exists in the Recording Server.
	/// </summary>
    public class EventDefinition
    {
        private Guid id;
        private string name;
        private string generatorType;
        private string generatorId;
        private string generatorName;
        private bool occursGlobally;
        private Guid counterEventId;
        private EventSource[] sources;

        public Guid ID
        {
            get { return id; }
            set { id = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string DisplayName
        {
            get { return GetDisplayName(""); }
            // Setting replaces only the entry under the empty key. Culture-specific names stay.
            set { displayNames[""] = value; }
        }

        /// <summary>
        /// Lookup order is the exact culture, then the empty-key fallback, then Name. With only a
        /// fallback entry, GetDisplayName("de-DE") returns that entry. With no entries it returns
        /// Name.
        /// </summary>
        public string GetDisplayName(string culture)
        {
            string myDisplay = name;
            if (displayNames.Contains(culture))
            {
                myDisplay = (string)displayNames[culture];
            }
            else if (displayNames.Contains(""))
            {
                myDisplay = (string)displayNames[""];
            }

            return myDisplay;
        }

        public string Description
        {
            get { return GetDescription(""); }
            set { descriptions[""] = value; }
        }

        /// <summary>
        /// This uses the same lookup as GetDisplayName, but the last fallback is the empty string.
        /// </summary>
        public string GetDescription(string culture)
        {
            string myDescription = "";
            if (descriptions.Contains(culture))
            {
                myDescription = (string)descriptions[culture];
            }
            else if (descriptions.Contains(""))
            {
                myDescription = (string)descriptions[""];
            }

            return myDescription;
        }

        public string GeneratorType
        {
            get { return generatorType; }
            set { generatorType = value; }
        }

        public string GeneratorID
        {
            get { return generatorId; }
            set { generatorId = value; }
        }

        public string GeneratorName
        {
            get { return generatorName; }
            set { generatorName = value; }
        }

        public bool OccursGlobally
        {
            get { return occursGlobally; }
            set { occursGlobally = value; }
        }

        public Guid CounterEventID
        {
            get { return counterEventId; }
            set { counterEventId = value; }
        }

        public EventSource[] Sources
        {
            get { return sources; }
            set { sources = value; }
        }

        // displayName and description can contain different texts depending on the culture
        // The empty string as key is the fallback value
        private Hashtable displayNames = new Hashtable();
        private Hashtable descriptions = new Hashtable();

        /// <param name="id">Identifier of the event type.</param>
        /// <param name="name">The name of the event type.</param>
        /// <param name="displayName">The displayname of the event type.</param>
        /// <param name="description">The description of the event type.</param>
        /// <param name="generatorType">The generator type</param>
        /// <param name="generatorId">The generator identifier.</param>
        /// <param name="generatorName">The name of the generator.</param>
        /// <param name="sourceType">The source type.</param>
        /// <param name="filter">The filter</param>
        /// <param name="occursGlobally">Whether it the event type occur globally.</param>
        /// <param name="counterEventId">The identifier of the counter event.</param>
        public EventDefinition(Guid id, string name, string displayName, string description, 
			string generatorType, string generatorId, string generatorName, string sourceType, 
			EventSource.Filters filter, bool occursGlobally, Guid counterEventId)
        {
            this.id = id;
            this.name = name;
            // Both texts go under the empty key, which is the fallback for every culture.
            displayNames.Add("", displayName);
            descriptions.Add("", description);
            this.generatorType = generatorType;
            this.generatorId = generatorId;
            this.generatorName = generatorName;
			// This constructor always creates exactly one source.
			sources = new[] { new EventSource(sourceType, filter) };
            this.occursGlobally = occursGlobally;
            this.counterEventId = counterEventId;
        }

		/// <summary>
		/// Initializes from an event type definition as defined by EventTypeDefinition.xsd.
		/// </summary>
		/// <param name="definitionXml">The event type definition as XML</param>
        public EventDefinition(string definitionXml)
        {
            XmlNode node;
            XmlNodeList children;
            XmlDocument doc = new XmlDocument();
            // With no resolver, DTDs and external entities referenced by the XML are not fetched.
            doc.XmlResolver = null;
            doc.LoadXml(definitionXml);

            // Id, Name, Generator/Type, Generator/Id, Generator/Name, OccursGlobally and
            // CounterEventId are required. A missing element gives null here and then a
            // NullReferenceException.
            node = doc.SelectSingleNode("EventType/Id");
            id = new Guid(node.InnerText);
            node = doc.SelectSingleNode("EventType/Name");
            name = node.InnerText;

			children = doc.SelectNodes("EventType/DisplayName");
			foreach (XmlNode child in children)
			{
				// An element with any attribute must carry culture, or culture is null and this
				// throws. A culture, or the fallback, that appears twice makes Hashtable.Add throw
				// ArgumentException.
				if (child.Attributes.Count > 0)
				{
    				XmlAttribute culture = child.Attributes["culture"];
					displayNames.Add(culture.InnerText, child.InnerText);
				}
				else
				{
					displayNames.Add("", child.InnerText);
				}
			}

			children = doc.SelectNodes("EventType/Description");
			foreach (XmlNode child in children)
			{
				if (child.Attributes.Count > 0)
				{
					XmlAttribute culture = child.Attributes["culture"];
					descriptions.Add(culture.InnerText, child.InnerText);
				}
				else
				{
					descriptions.Add("", child.InnerText);
				}
			}

			node = doc.SelectSingleNode("EventType/Generator/Type");
            generatorType = node.InnerText;
            node = doc.SelectSingleNode("EventType/Generator/Id");
            generatorId = node.InnerText;
            node = doc.SelectSingleNode("EventType/Generator/Name");
            generatorName = node.InnerText;

			children = doc.SelectNodes("EventType/Sources/Source");
            // Zero Source elements give an empty array, not null.
            sources = new EventSource[children.Count];
            for (int i = 0; i < children.Count; i++)
            {
                node = children[i];
				string sourceType = node.SelectSingleNode("Type").InnerText;
				EventSource.Filters sourceFilter = EventSource.Filters.None;
				XmlNodeList filters = node.SelectNodes("Filters/Filter");
				if (filters.Count > 0)
				{
					foreach (XmlNode filterNode in filters)
					{
						// Filter names are matched ignoring case and OR-ed together, and an
						// unknown name throws ArgumentException. For example, "Ptz" and "ptz" both
						// give Filters.Ptz.
						EventSource.Filters filter = (EventSource.Filters)Enum.Parse(typeof(EventSource.Filters), filterNode.InnerText, true);
						sourceFilter |= filter;
					}
				}
                sources[i] = new EventSource(sourceType, sourceFilter);
            }

            node = doc.SelectSingleNode("EventType/OccursGlobally");
            // bool.Parse reads the "True" or "False" written by SaveAsXml, and throws
            // FormatException on anything else.
            occursGlobally = bool.Parse(node.InnerText);

            node = doc.SelectSingleNode("EventType/CounterEventId");
            counterEventId = new Guid(node.InnerText);
        }

		/// <summary>
		/// Returns the event type definition saved as XML according to EventTypeDefinition.xsd.
		/// </summary>
		public string SaveAsXml()
        {
            StringBuilder sb = new StringBuilder();
            // StringWriter reports UTF-16, so the XML declaration names that encoding rather than
            // UTF-8.
            XmlTextWriter writer = new XmlTextWriter(new StringWriter(sb, CultureInfo.InvariantCulture));
            writer.Formatting = Formatting.Indented;
            writer.WriteStartDocument();

            writer.WriteStartElement("EventType");
            writer.WriteElementString("Id", id.ToString());
            writer.WriteElementString("Name", name);

			// Hashtable order is not defined, so DisplayName and Description elements can be
			// written in any order. Readers must not depend on it.
			foreach (DictionaryEntry de in displayNames)
			{
				// The fallback entry is written without a culture attribute, so loading maps it
				// back to the empty key.
				if (de.Key.ToString() == "")
				{
					writer.WriteElementString("DisplayName", de.Value.ToString());
				}
				else
				{
					writer.WriteStartElement("DisplayName");
					writer.WriteAttributeString("culture", de.Key.ToString());
					writer.WriteValue(de.Value.ToString());
					writer.WriteEndElement();
				}
			}

			foreach (DictionaryEntry de in descriptions)
			{
				if (de.Key.ToString() == "")
				{
					writer.WriteElementString("Description", de.Value.ToString());
				}
				else
				{
					writer.WriteStartElement("Description");
					writer.WriteAttributeString("culture", de.Key.ToString());
					writer.WriteValue(de.Value.ToString());
					writer.WriteEndElement();
				}
			}

			// Written empty so the element is present. The XML constructor never reads it.
			writer.WriteStartElement("Parameters");
			writer.WriteEndElement();

			writer.WriteStartElement("Generator");
            writer.WriteElementString("Type", generatorType);
            writer.WriteElementString("Id", generatorId);
            writer.WriteElementString("Name", generatorName);
            writer.WriteEndElement();

			writer.WriteStartElement("Sources");
			
			foreach (EventSource source in sources)
			{
				writer.WriteStartElement("Source");
				writer.WriteElementString("Type", source.Type);

				// Filters is always written, and is empty when the source has no filter.
				writer.WriteStartElement("Filters");
				if (source.Filter != EventSource.Filters.None)
				{
					EventSource.Filters[] allFilters = (EventSource.Filters[])Enum.GetValues(typeof(EventSource.Filters));
					string[] allFiltersNames = Enum.GetNames(typeof(EventSource.Filters));
					// The loop starts at 1 to skip None, which Enum.GetValues lists first because
					// it sorts by value.
					for (int j = 1; j < allFilters.Length; j++)
					{
						if ((source.Filter & allFilters[j]) != 0)
						{
							writer.WriteElementString("Filter", allFiltersNames[j]);
						}
					}
				}
				writer.WriteEndElement();

				writer.WriteEndElement();
			}
				
			writer.WriteEndElement();

			writer.WriteElementString("OccursGlobally", occursGlobally.ToString());
            writer.WriteElementString("CounterEventId", counterEventId.ToString());
			writer.WriteEndElement();

			writer.WriteEndDocument();
            writer.Close();

            return sb.ToString();
        }

		/// <summary>
		/// Returns true if the source list contains the provided source type.
		/// </summary>
		/// <param name="sourceType">The source type to find.</param>
		public bool SourceListContains(string sourceType)
        {
            // Compares with ordinal, case-sensitive string equality.
            foreach (EventSource es in sources)
            {
                if (es.Type == sourceType)
                    return true;
            }
            return false;
        }

		/// <summary>
		/// Returns true if all source types for this event type exists in the list provided.
		/// </summary>
		/// <param name="list">The source types to look for.</param>
		public bool CheckAllSourcesInList(string[] list)
        {
            // True when sources is empty. False when list is empty but sources is not.
            bool allOk = true;
            bool sourceIn;
            foreach (EventSource es in sources)
            {
                sourceIn = false;
                foreach (string s in list)
                {
                    sourceIn |= es.Type == s;
                }
                allOk &= sourceIn;
            }
            return allOk;
        }

		/// <summary>
		/// Returns true if the filter is available for the source at provided index.
		/// </summary>
		/// <param name="index">The index of the source configuration requested.</param>
		/// <param name="filter">The filter to test for.</param>
		public bool CheckForSpecificFilter(int index, EventSource.Filters filter)
        {
            // An index outside sources throws IndexOutOfRangeException. Testing Filters.None
            // always gives false.
            EventSource es = sources[index];
            return (es.Filter & filter) != 0;
        }

		/// <summary>
		/// Returns a list of available source types for this event type.
		/// </summary>
		public string[] GetSourceListWithoutFilters()
        {
            // Keeps the order of sources, duplicates included.
            string[] returnArray = new string[sources.Length];
            for (int i = 0; i < sources.Length; i++)
            {
                returnArray[i] = sources[i].Type;
            }
            return returnArray;
        }

    }
}
