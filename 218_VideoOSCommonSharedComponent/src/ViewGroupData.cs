using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Text;
using System.Xml;

namespace VideoOS.Common.SharedComponent
{
    /// <summary>
    /// The ViewGroupData class contains Xml definitions for ViewGroup
    /// </summary>
    public class ViewGroupData
    {
        private List<GroupData> _groups = new List<GroupData>();
        private VideoOS.Common.SharedComponent.Data.ViewGroup _viewGroup;

        private ViewGroupData(string partialXML)
        {
            _viewGroup = new VideoOS.Common.SharedComponent.Data.ViewGroup();
            // An empty namespace means the view group elements are read and written unqualified.
            _viewGroup.XmlNamespace = "";
            // Assigning the property parses the XML into the data model after the namespace has
            // been cleared.
            PartialXML = partialXML;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ViewGroupData()
        {
            _viewGroup = new VideoOS.Common.SharedComponent.Data.ViewGroup();
            _viewGroup.XmlNamespace = "";
        }

        /// <summary>
        /// The Groups contained in this ViewGroup
        /// </summary>
        public ReadOnlyCollection<GroupData> Groups
        {
            get
            {
                // A new read-only wrapper is built on each call. It reflects later additions but
                // does not let callers change the list.
                return new ReadOnlyCollection<GroupData>(_groups);
            }
        }

        /// <summary>
        /// Create an ViewGroupData from a Xml definition
        /// </summary>
        /// <param name="partialXML">XML conforming to the view group reference</param>
        /// <returns>instance of ViewGroupData created from xml</returns>
        public static ViewGroupData CreateFromXMLDefinition(string partialXML)
        {
            return new ViewGroupData(partialXML);
        }


        /// <summary>
        /// Defines the contents of the ViewGroup in Xml
        /// </summary>
        public string PartialXML
        {
            get
            {
                MemoryStream stream = new MemoryStream();

                XmlWriterSettings settings = new XmlWriterSettings();
                // Writing without a byte order mark keeps the decoded string from starting with a
                // BOM character.
                settings.Encoding = new UTF8Encoding(false);
                // A fragment is meant to be embedded, so no XML declaration is written.
                settings.OmitXmlDeclaration = true;

                XmlWriter writer = XmlWriter.Create(stream, settings);
                _viewGroup.WriteXmlFragment(writer);
                writer.Flush();
                writer.Close();

                // Decoding happens only after the writer is flushed and closed, so every buffered
                // byte is in the stream.
                string xml = System.Text.Encoding.UTF8.GetString(stream.ToArray());
                stream.Close();
                stream.Dispose();
                return xml;
            }
            set
            {
                XmlReader reader = XmlReader.Create(new StringReader(value));
                _groups.Clear();
                ReadXml(reader);
            }
        }

        /// <summary>
        /// Create a ViewGroupData from the complete Xml definition
        /// </summary>
        /// <param name="fullXML">XML conforming to the configuration page</param>
        /// <returns>instance of ViewGroupData created from xml</returns>
        public static ViewGroupData CreateFromXML(string fullXML)
        {
            try
            {
                if (!string.IsNullOrEmpty(fullXML))
                {
                    XmlReader reader = XmlReader.Create(new StringReader(fullXML));
                    // Read moves the reader onto the first node before ReadXml runs. If there is
                    // no node, this path reports that the XML held nothing useful.
                    if (reader.Read())
                    {
                        ViewGroupData retval = new ViewGroupData();
                        retval.ReadXml(reader);
                        return retval;
                    }
                    else
                        throw new SharedComponentException("The fullXML does not contain any usefull information");
                }
                else
                    throw new SharedComponentException("The fulleXML cannot be null or empty");
            }
            catch (Exception ex)
            {
                throw new SharedComponentException("ViewGroupData creation error", ex);
            }
        }

        /// <summary>
        /// Add a group to this ViewGroup
        /// </summary>
        /// <param name="partialXML">Xml definition for the group</param>
        /// <returns>Returns the created groupdata</returns>
        public GroupData AddGroupData(string partialXML)
        {
            GroupData groupData = GroupData.CreateFromXMLDefinition(partialXML);

            // The data model and the wrapper list are appended in the same step, so both hold the
            // groups in the same order.
            _viewGroup.Groups.Add(groupData.Item as VideoOS.Common.SharedComponent.Data.Group);
            _groups.Add(groupData);
            return groupData;
        }

        /// <summary>
        /// Add a group to this ViewGroup
        /// </summary>
        /// <param name="groupData">group to add</param>

        internal void AddGroupData(GroupData groupData)
        {
            _viewGroup.Groups.Add(groupData.Item as VideoOS.Common.SharedComponent.Data.Group);
            _groups.Add(groupData);
        }

        /// <summary>
        /// Creates a full xml definition of the viewgroup
        /// </summary>
        /// <returns>Returns the complete Xml definition</returns>
        public string GetFullXML()
        {
            MemoryStream stream = new MemoryStream();

            XmlWriterSettings settings = new XmlWriterSettings();
            // Unlike PartialXML, the full definition keeps the XML declaration, because it stands
            // as a complete document.
            settings.Encoding = new UTF8Encoding(false);

            XmlWriter writer = XmlWriter.Create(stream, settings);
            WriteXml(writer);
            writer.Flush();
            writer.Close();

            string xml = System.Text.Encoding.UTF8.GetString(stream.ToArray());
            stream.Close();
            stream.Dispose();
            return xml;
        }

        /// <summary>
        /// This appends to _groups rather than replacing it, so the PartialXML setter clears the
        /// list first.
        /// </summary>
        private void ReadXml(XmlReader reader)
        {
            _viewGroup.ReadXml(reader);
            // Each group read into the data model gets a GroupData wrapper, so Groups mirrors what
            // was parsed.
            foreach (VideoOS.Common.SharedComponent.Data.Group ga in _viewGroup.Groups)
            {
                GroupData groupData = new GroupData(ga);
                _groups.Add(groupData);
            }
        }

        private void WriteXml(XmlWriter writer)
        {
            _viewGroup.WriteXml(writer);
        }
    }
}
