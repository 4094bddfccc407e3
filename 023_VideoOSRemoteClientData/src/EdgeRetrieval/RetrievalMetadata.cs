/*
 * Holds retrieval metadata (user name, UTC creation time, an identifier and a list of related task
 * GUIDs) and converts it to and from XML through IXmlSerializable. WriteXml puts the single values
 * as attributes on the element the caller has opened. It writes the task GUIDs as Identifier
 * children of a RelatedTasks element. ReadXml parses that same layout back, replaces the task
 * list, and leaves the reader after the element's end tag so an enclosing reader can go on.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace VideoOS.RemoteClient.Data.EdgeRetrieval
{
	/// <summary>
	/// Description of RemoteRetrievalMetaData.
	/// </summary>
	public class RetrievalMetadata : IXmlSerializable
	{
        private string _userName = "";
        private IList<Guid> _relatedTaskIdentifiers = new List<Guid>();
        /// <summary>
        /// Stays MinValue unless it is set directly or ReadXml finds a non-blank Created attribute.
        /// </summary>
        private DateTime _creationDate = DateTime.MinValue;
        /// <summary>
        /// Each new instance gets a fresh GUID. ReadXml overwrites it only when the XML has a
        /// non-blank Identifier attribute, so reading XML without one keeps the random value.
        /// </summary>
        private Guid _identifier = Guid.NewGuid();

        public string UserName
        {
            get
            {
                return _userName;
            }
            set
            {
                _userName = value;
            }
        }

        public DateTime CreationDate
        {
            get
            {
                return _creationDate;
            }
            set
            {
                _creationDate = value;
            }
        }

        /// <summary>
        /// Exposes the live list and has no setter, so callers add to it directly. ReadXml swaps in
        /// a new list, so a reference taken before reading will not see the parsed entries.
        /// </summary>
        public IList<Guid> RelatedTaskIdentifiers
        {
            get
            {
                return _relatedTaskIdentifiers;
            }
        }

        public Guid Identifier {
            get {
                return _identifier;
            }
            private set {
                _identifier = value;
            }
        }

        /// <summary>
        /// No schema is published; returning null is the usual choice for IXmlSerializable.
        /// </summary>
        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Acts only when the first content node is an element named RetrievalMetadata; otherwise
        /// nothing is read or changed.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            if (reader.MoveToContent() == XmlNodeType.Element)
            {
                if (reader.LocalName == "RetrievalMetadata")
                {
                    _relatedTaskIdentifiers = new List<Guid>();
                    // The indexer returns null when the attribute is absent, so UserName can
                    // become null here even though it starts as an empty string.
                    UserName = reader["UserName"];

                    var val = reader.GetAttribute("Created");
                    if (!string.IsNullOrWhiteSpace(val))
                    {
                        // Utc mode converts the parsed value to UTC. For example, a value with a
                        // +02:00 offset ends up two hours earlier in UTC.
                        CreationDate = XmlConvert.ToDateTime(val, XmlDateTimeSerializationMode.Utc);
                    }

                    val = reader.GetAttribute("Identifier");
                    if (!string.IsNullOrWhiteSpace(val))
                    {
                        Identifier = Guid.Parse(val);
                    }

                    // The depth of the RetrievalMetadata element, used below to tell its own end
                    // tag apart from the end tags of nested elements.
                    int depth = reader.Depth;
                    // A self-closing element has no children and no end tag, so one Read moves
                    // past it and parsing stops.
                    if (reader.IsEmptyElement)
                    {
                        reader.Read();
                        return;
                    }

                    reader.Read();

                    if (reader.MoveToContent() == XmlNodeType.Element)
                    {
                        if (reader.LocalName == "RelatedTasks")
                        {
                            // Loop through child elements
                            do
                            {
                                // An empty RelatedTasks element has no children and no end tag, so
                                // the loop stops at once.
                                if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "RelatedTasks" &&
                                    reader.IsEmptyElement)
                                {
                                    break;
                                }

                                // Read out retrieval tasks
                                if (reader.NodeType == XmlNodeType.Element && reader.Name == "Identifier")
                                {
                                    // ReadString consumes the text and leaves the reader on the
                                    // Identifier end tag. Guid.Parse throws FormatException on
                                    // text that is not a GUID.
                                    _relatedTaskIdentifiers.Add(Guid.Parse(reader.ReadString()));
                                }

                                // Stopping on the RelatedTasks end tag leaves it to the loop below
                                // to walk to the RetrievalMetadata end tag.
                                if (reader.NodeType == XmlNodeType.EndElement && reader.LocalName == "RelatedTasks")
                                {
                                    break;
                                }

                            } while (reader.Read());
                        }
                    }

                    // Move past the end tag of RetrievalMetadata so the caller can read on.
                    while ((reader.NodeType != XmlNodeType.EndElement || reader.Depth > depth) && reader.Read())
                    {
                    }
                    // The loop above skips end tags deeper than the saved depth and stops on the
                    // one at that depth; this Read moves beyond it.
                    reader.Read();
                }
            }
        }

        /// <summary>
        /// The RetrievalMetadata start and end tags are not written here, because the caller has
        /// already opened the element. RelatedTasks is written even when the list is empty, and
        /// ReadXml handles that empty element.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteAttributeString("UserName", UserName);
            // Utc mode produces the UTC text form that ReadXml parses back from the Created
            // attribute.
            writer.WriteAttributeString("Created", XmlConvert.ToString(CreationDate, XmlDateTimeSerializationMode.Utc));
            writer.WriteAttributeString("Identifier", _identifier.ToString());

            writer.WriteStartElement("RelatedTasks");
            foreach (var guid in _relatedTaskIdentifiers)
            {
                writer.WriteElementString("Identifier", guid.ToString());
            }
            writer.WriteEndElement();
        }
    }

}
