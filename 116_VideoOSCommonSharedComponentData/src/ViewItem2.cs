/*
 * Converts a view item to and from a "viewitem" XML element: a type attribute, an optional
 * smartClientId GUID, a nested "properties" block handled by base-class helpers, and one other
 * child element kept as raw markup. ReadXml walks the reader node by node and fills the same
 * fields that WriteXml and WriteXmlFragment emit. This lets a read followed by a write carry these
 * parts through. The two write methods differ only in which base method they call after opening
 * the element.
 */
namespace VideoOS.Common.SharedComponent.Data
{
    using System;
    using System.Xml;

    /// <summary>
    /// View item entity
    /// </summary>
    public class ViewItem2 : PropertyBase
    {
        private string _type;
        private string _viewiteminfo;
        
        /// <summary>
        ///     Initializes a new instance of the ViewItem class.
        /// </summary>
        public ViewItem2()
            : base("viewitem")
        {
        }

        public string Type
        {
            get { return _type; }
            set { _type = value; }
        }

        public string ViewItemInfo
        {
            get { return _viewiteminfo; }
            set { _viewiteminfo = value; }
        }

        /// <summary>
        /// Guid.Empty stands for "no id", and the write methods leave the attribute out in that
        /// case; there is no getter.
        /// </summary>
        private Guid _smartClientId = Guid.Empty;
        public Guid SmartClientId
        {
            set { _smartClientId = value; }
        }
        
        /// <summary>
        /// Reads the XML.
        /// </summary>
        /// <param name="reader">The reader.</param>
        public override void ReadXml(XmlReader reader)
        {
            // The loop runs until the closing viewitem tag, so the reader is left positioned on
            // that end tag for the caller, or on the viewitem element itself when it is empty.
            while (reader.Read())
            {
                // Nodes whose names match neither case, such as text and whitespace, fall to the
                // default branch, which acts only on elements.
                switch (reader.Name)
                {
                    case "viewitem":
                        if (reader.NodeType == XmlNodeType.EndElement)
                            return;
                        // This is read before the attribute moves, because once the reader sits on
                        // an attribute, IsEmptyElement no longer describes the element.
                        bool isEmptyElement = reader.IsEmptyElement;

                        base.ReadXml(reader);
                        if (reader.MoveToAttribute("type"))
                        {
                            _type = reader.ReadContentAsString();
                        }

                        if (reader.MoveToAttribute("smartClientId"))
                        {
                            // A bad value does not fail the whole read. For example,
                            // smartClientId="abc" throws FormatException and leaves the id at
                            // Guid.Empty.
                            try
                            {
                                _smartClientId = new Guid(reader.ReadContentAsString());
                            }
                            catch (ArgumentNullException)
                            {
                                _smartClientId = Guid.Empty;
                            }
                            catch (OverflowException)
                            {
                                _smartClientId = Guid.Empty;
                            }
                            catch (FormatException)
                            {
                                _smartClientId = Guid.Empty;
                            }
                        }

                        if (isEmptyElement)
                        {
                            // An empty element has no end tag for the loop to stop on, so the
                            // method returns here. The reader is first moved back from the
                            // attribute to the element node.
                            reader.MoveToElement();
                            return;
                        }

                        continue;

                    case "properties":
                        // The subtree reader limits ReadProperty to the properties element and its
                        // children.
                        ReadProperty(reader.ReadSubtree());
                        continue;

                    default:
                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            XmlReader viewreader = reader.ReadSubtree();
                            if (viewreader.Read())
                            {
                                // ReadOuterXml keeps the child's full markup, tags included, so
                                // the write methods can emit it back unchanged with WriteRaw.
                                _viewiteminfo = viewreader.ReadOuterXml();
                            }
                        }

                        continue;
                }
            }
        }

        /// <summary>
        /// Writes XML for the view item entity
        /// </summary>
        /// <param name="writer">The writer.</param>
        public override void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("viewitem");
            base.WriteXml(writer);

            writer.WriteAttributeString("type", _type);
            // An id left at Guid.Empty, either never set or replaced after a failed parse in
            // ReadXml, produces no attribute.
            if (_smartClientId != Guid.Empty)
            {
                writer.WriteAttributeString("smartClientId", _smartClientId.ToString());
            }

            if (!string.IsNullOrEmpty(_viewiteminfo))
            {
                // WriteRaw emits the stored text without escaping, so it must already be
                // well-formed XML, as ReadXml captures it.
                writer.WriteRaw(_viewiteminfo);
            }

            // The properties block is written after the raw child markup; the switch in ReadXml
            // accepts either order.
            WriteProperty(writer);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes the XML fragment.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public override void WriteXmlFragment(XmlWriter writer)
        {
            writer.WriteStartElement("viewitem");
            // Apart from this call, the output matches WriteXml, so any difference between the two
            // methods comes from the base class.
            base.WriteXmlFragment(writer);

            writer.WriteAttributeString("type", _type);
            if (_smartClientId != Guid.Empty)
            {
                writer.WriteAttributeString("smartClientId", _smartClientId.ToString());
            }

            if (!string.IsNullOrEmpty(_viewiteminfo))
            {
                writer.WriteRaw(_viewiteminfo);
            }

            WriteProperty(writer);

            writer.WriteEndElement();
        }
    }
}
