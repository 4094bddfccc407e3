using System;
using System.IO;
using System.Xml.XPath;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.Rule;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// Class to parse event information from driver and send to event server
    /// </summary>
    public static class EventParsing
    {
        /// <summary>
        /// Parse event data (eventxml) to VideoOS event information
        /// </summary>
        /// <param name="definition">Main device definition object</param>
        /// <param name="eventXmlFragment">event data with xml format defined by the driver framework.</param>
        /// <param name="eventId">event id (unique per event)</param>
        /// <param name="metadata">event metadata</param>
        public static void ParseEventData(MainDefinition definition, string eventXmlFragment, out Guid eventId, out EventMetaDataCollection metadata)
        {
            // Both outputs are set before any parsing. An early return therefore yields Guid.Empty
            // and an empty collection rather than unset values.
            eventId = Guid.Empty;
            metadata = new EventMetaDataCollection();

            // Malformed XML makes the XPathDocument constructor throw. That exception is not
            // caught here and goes to the caller.
            using (StringReader strReader = new StringReader(eventXmlFragment))
            {
                XPathDocument doc = new XPathDocument(strReader);
                XPathNavigator navigator = doc.CreateNavigator();

                // A relative path from the document root, so it matches only a root element named
                // "event". If the root differs, navEvent is null and the two guarded blocks below
                // swallow the resulting exception.
                XPathNavigator navEvent = navigator.SelectSingleNode("event");
                // Reading the session is best effort. Any failure other than OutOfMemoryException
                // is ignored and the metadata is left without a session id.
                try
                {
                    string session = navEvent.GetAttribute("session", "");
                    if (!string.IsNullOrEmpty(session))
                        metadata.SetMetadataAsString("System.EventSessionId", session);
                }
                catch (OutOfMemoryException)
                {
                    // Out-of-memory is rethrown, not swallowed like the other failures.
                    throw;
                }
                catch
                {
                }

                // The deferred flag is set only for type "Event/DataAvailable", compared
                // case-insensitively, e.g. "event/dataavailable" also matches. Any other type
                // leaves the flag unset rather than false.
                try
                {
                    if (string.Equals(navEvent.GetAttribute("type", ""), "Event/DataAvailable", StringComparison.OrdinalIgnoreCase))
                        metadata.SetMetadataAsBool("System.EventIsDeferred", true);
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch
                {
                }

                // Without userdata the method returns here. Metadata elements are then never read,
                // even if present.
                XPathNavigator nav = navigator.SelectSingleNode("/event/userdata");

                if (nav == null)
                    return;

                // The userdata text is itself an XML document, carried as CDATA in the driver
                // event. Its text value is parsed a second time.
                using (StringReader strReaderUserData = new StringReader(nav.Value))
                {
                    XPathDocument docUserData = new XPathDocument(strReaderUserData);
                    XPathNavigator navigatorUserData = docUserData.CreateNavigator();
                    XPathNavigator navEventId = navigatorUserData.SelectSingleNode("/data/eventid");
                    // A missing eventid also ends parsing before the metadata section. The session
                    // and deferred values already set are kept.
                    if (navEventId == null)
                        return;
                    // The Guid constructor accepts the braced form seen in the driver event
                    // example. Text in a format it does not recognise throws FormatException,
                    // which is not caught.
                    eventId = new Guid(navEventId.Value);
                }

                XPathNavigator navMeta = navigator.SelectSingleNode("/event/metadata");
                if (navMeta != null)
                {
                    // Only direct "data" children with no namespace are read. Elements with an
                    // empty or missing name attribute are skipped.
                    XPathNodeIterator nodeDataIterator = navMeta.SelectChildren("data", "");
                    while (nodeDataIterator.MoveNext())
                    {
                        string key = nodeDataIterator.Current.GetAttribute("name", "");
                        if (!string.IsNullOrEmpty(key))
                        {
                            string value = nodeDataIterator.Current.Value;
                            string type = nodeDataIterator.Current.GetAttribute("type", "");
                            // With no type attribute, the meta type defaults to Raw and the data
                            // type to String. Only values that are given are converted through
                            // EventMetaData.
                            EventMetaData.MetaTypeEnum metatype = EventMetaData.MetaTypeEnum.Raw;
                            if (!string.IsNullOrEmpty(type))
                                metatype = EventMetaData.GetMetaTypeEnum(type);

                            string datatype = nodeDataIterator.Current.GetAttribute("datatype", "");
                            EventMetaData.DataTypeEnum dataType = EventMetaData.DataTypeEnum.String;
                            if (!string.IsNullOrEmpty(datatype))
                                dataType = EventMetaData.GetDataTypeEnum(datatype);
                            // Every named data element is passed to SetMetadata in document order.
                            // How a repeated name is handled is decided by the collection.
                            metadata.SetMetadata(key, metatype, dataType, value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Parse event data received from driver to event xml fragment.
        /// </summary>
        /// <param name="driverEventXml">Event xml from driver</param>
        /// <param name="eventXmlFragment">Event xml fragment with eventdata formated as eventxml defined by the driver framework</param>
        /// <returns>true if parse is succesful.
        /// driver event format:
        /// <![CDATA[
        /// <event time="2009-07-18T16:08:29.1637500+02:00" type="TCP/HTTP" session="{70CE5C2F-817D-4db2-8BE3-FDE87506B07A}" path="filename">
        ///    <localinfo localaddr="172.30.226.220" localport="8081" />
        ///    <rules>
        ///       <rule name="MyRule" value="MyValue" />
        ///    </rules>
        ///	    <userdata>
        ///       <![CDATA[<data><eventid>{c58e13e1-3f6b-4512-be27-3e6da2cce0b5}</eventid></data>]]>
        ///    </userdata>
        /// </event>
        /// ]]>
        /// More information in the Driver Framework SDK document.
        public static bool ParseDriverEvent(string driverEventXml, out string eventXmlFragment)
        {
            // Stays null whenever false is returned.
            eventXmlFragment = null;

            using (StringReader strReader = new StringReader(driverEventXml))
            {
                XPathDocument doc = new XPathDocument(strReader);
                XPathNavigator navigator = doc.CreateNavigator();

                // Only an event element directly under a root "message" element is accepted. Its
                // outer XML, including attributes and children, becomes the fragment.
                XPathNavigator nav = navigator.SelectSingleNode("/message/event");

                if (nav != null)
                {
                    eventXmlFragment = nav.OuterXml;
                    return true;
                }
            }
            // Reached when there is no /message/event. Malformed XML throws instead of returning
            // false.
            return false;
        }

        /// <summary>
        /// try and get event information from event data xml fragment
        /// </summary>
        /// <param name="eventXmlFragment">Event xml fragment with eventdata formatted as eventxml defined by the driver framework</param>
        /// <param name="sourceType">sourcetype</param>
        /// <param name="sourceId">source id</param>
        /// <param name="eventId">event id</param>
        /// <returns>true if sub elements could be found</returns>
        public static bool ParseEventXmlFragmentInformation(string eventXmlFragment, out string sourceType, out string sourceId, out string eventId)
        {
            sourceType = null;
            sourceId = null;
            eventId = null;
            // Kept outside the first using block so the userdata text survives after the first
            // reader is disposed and can be parsed on its own.
            string userData = null;

            using (StringReader strReader = new StringReader(eventXmlFragment))
            {
                XPathDocument doc = new XPathDocument(strReader);
                XPathNavigator navigator = doc.CreateNavigator();

                XPathNavigator nav = navigator.SelectSingleNode("/event");
                if (nav == null)
                    return false;
                XPathNavigator subNav = nav.SelectSingleNode("userdata");
                if (subNav == null)
                    return false;
                // The text value of userdata, e.g. the CDATA content
                // "<data><eventid>…</eventid></data>", is reparsed below as a separate document.
                userData = subNav.Value;
            }

            using (StringReader strReader = new StringReader(userData))
            {
                XPathDocument doc = new XPathDocument(strReader);
                XPathNavigator navigator = doc.CreateNavigator();

                // Success requires a root "data" element holding all three of sourcetype, sourceid
                // and eventid. If any is missing, false is returned and every output stays null.
                XPathNavigator nav = navigator.SelectSingleNode("/data");
                if (nav == null)
                    return false;
                XPathNavigator typeNav = nav.SelectSingleNode("sourcetype");
                if (typeNav == null)
                    return false;
                XPathNavigator sourceIdNav = nav.SelectSingleNode("sourceid");
                if (sourceIdNav == null)
                    return false;
                XPathNavigator eventIdNav = nav.SelectSingleNode("eventid");
                if (eventIdNav == null)
                    return false;

                // Outputs are assigned only after all three elements are found, so callers never
                // see a partial result.
                sourceType = typeNav.Value;
                sourceId = sourceIdNav.Value;
                eventId = eventIdNav.Value;
                return true;
            }
        }
    }
}
