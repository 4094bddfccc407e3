/*
 * Wraps a native event parser behind IDriverEventParser. Open gets a nonzero handle and a new
 * session Guid from the wrapper, and ParseData sends raw bytes through that handle to get
 * event-result XML. ParseEventResult reads the status element's continue attribute and rebuilds
 * the other children into an event element tagged with the session. A zero handle means closed,
 * and Close and Dispose reset it. Proxy-unavailable exceptions are reported to
 * DriverProxyEventAggregator: ParseData rethrows them, while Open and Close swallow them.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.XPath;

using VideoOS.Common.Integration.Drivers;

namespace VideoOS.IO.Drivers.Interop
{
    /// <summary>
    /// Original .NET driver side implementation of IDriverEventParser must use a native ISDK parser. <br></br>
    /// </summary>
    public class InteropEventParser : IDriverEventParser, IDisposable
    {
        /// <summary>
        /// Owned by this instance and disposed only in Dispose(true), after Close has used it.
        /// </summary>
        private InteropEventParserWrapper internalParser;
        /// <summary>
        /// Zero means no open native session; IsOpen and Close both rely on this.
        /// </summary>
        private UInt16 handle;
        private InteropEventParserWrapper.Protocol protocol;
        /// <summary>
        /// Set only when Open gets a nonzero handle, so a failed Open keeps the previous id
        /// (Guid.Empty at first); written into the session attribute of every rebuilt event.
        /// </summary>
        private Guid parserSessionId;
        private bool disposed;

        public Guid ParserSessionId
        {
            [DebuggerStepThrough]
            get { return parserSessionId; }
        }

        public InteropEventParser(InteropEventParserWrapper parserInstance, InteropEventParserWrapper.Protocol protocol)
        {
            handle = 0;
            internalParser = parserInstance;
            this.protocol = protocol;
        }

        /// <summary>
        /// Dispose(false) touches no managed members, so a finalized instance never closes its
        /// native handle.
        /// </summary>
        ~InteropEventParser()
        {
            Dispose(false);
        }

        public bool Open()
        {
            try
            {
                // A new Guid is made on every attempt, but it is stored only after the wrapper
                // returns a nonzero handle.
                Guid session = Guid.NewGuid();
                handle = internalParser.Open(protocol, session);
                if (handle != 0)
                {
                    parserSessionId = session;
                    return true;
                }
            }
            catch (DriverProxyServerUnavailableException e)
            {
                // The failure is reported and swallowed, so callers only see false.
                DriverProxyEventAggregator.Instance.OnDriverProxyUnavailable(this, ProxyConvert.ToDriverProxyEventArgs(e));
            }
            return false;
        }

        public void Close()
        {
            if (handle != 0)
            {
                try
                {
                    internalParser.Close(handle);
                }
                catch (DriverProxyServerUnavailableException e)
                {
                    DriverProxyEventAggregator.Instance.OnDriverProxyUnavailable(this, ProxyConvert.ToDriverProxyEventArgs(e));
                }
                // The handle is cleared even after a proxy-unavailable failure, so IsOpen turns
                // false; any other exception type escapes before this reset.
                handle = 0;
            }
        }

        public bool IsOpen
        {
            get { return handle != 0; }
        }

        public bool ParseData(byte[] data, out string eventResultXml)
        {
            try
            {
                return internalParser.ParseData(handle, data, out eventResultXml);
            }
            catch (DriverProxyServerUnavailableException e)
            {
                DriverProxyEventAggregator.Instance.OnDriverProxyUnavailable(this, ProxyConvert.ToDriverProxyEventArgs(e));
                // Unlike Open and Close, the exception is rethrown after it is reported.
                throw;
            }
        }

        public bool ParseEventResult(string eventResultXml, out string eventXmlFragment, out string continueAction, out string savePath)
        {
            // Default out param values
            continueAction = null;
            savePath = null;
            eventXmlFragment = null;

            // Extract status element and check value of "continue".
            using (StringReader stringReader = new StringReader(eventResultXml))
            using (XmlReader xmlReader = XmlReader.Create(stringReader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
            {
                // The reader prohibits DTDs and has no resolver, so a document with a DOCTYPE
                // throws XmlException instead of returning false.
                XPathDocument doc = new XPathDocument(xmlReader);
                XPathNavigator nav = doc.CreateNavigator();

                // The absolute path requires the root element to be named eventresult; any other
                // root yields false.
                XPathNavigator statusNavigator = nav.SelectSingleNode("/eventresult/status");
                if (statusNavigator == null)
                    return false;

                // GetAttribute returns an empty string when the attribute is missing, which the
                // next check turns into false.
                string continueString = statusNavigator.GetAttribute("continue", "");
                if (string.IsNullOrEmpty(continueString))
                    return false;

                // Matching ignores case and the stored value is lowercased, e.g. "TRUE" becomes
                // "true".
                if (string.Equals(continueString, "true", StringComparison.OrdinalIgnoreCase))
                {
                    continueAction = continueString.ToLower(CultureInfo.InvariantCulture);
                }
                else if (string.Equals(continueString, "false", StringComparison.OrdinalIgnoreCase))
                {
                    continueAction = continueString.ToLower(CultureInfo.InvariantCulture);
                }
                else if (string.Equals(continueString, "save", StringComparison.OrdinalIgnoreCase))
                {
                    // Save needs a non-empty path; without one the method returns false with
                    // continueAction still null.
                    string pathString = statusNavigator.GetAttribute("path", "");
                    if (string.IsNullOrEmpty(pathString))
                        return false;
                    continueAction = continueString.ToLower(CultureInfo.InvariantCulture);
                    savePath = pathString;
                }
                else
                {
                    return false;
                }

                // Build xml->string using the xmlwriter-> remove stuff not needed in a normal event (<status> and status attributes (<eventresult> and </eventresult>). 
                bool hasUserData = false;
                StringBuilder sb = new StringBuilder();
                using (XmlWriter xtw = new XmlTextWriter(new StringWriter(sb, CultureInfo.InvariantCulture)))
                {
                    // Example: <eventresult><status
                    // continue="true"/><userdata>x</userdata></eventresult> becomes <event
                    // session="{guid}" type="Event"><userdata>x</userdata></event>.
                    xtw.WriteStartElement("event");
                    xtw.WriteAttributeString("session", parserSessionId.ToString());
                    xtw.WriteAttributeString("type", "Event");

                    XPathNodeIterator iter = nav.Select("/eventresult/*");
                    if (iter == null)
                        return false;
                    while (iter.MoveNext())
                    {
                        string localname = iter.Current.LocalName;
                        switch (localname)
                        {
                            // The status element is control data for this method and is left out
                            // of the rebuilt event.
                            case "status":
                                {
                                    break;
                                }
                            case "userdata":
                                {
                                    hasUserData = true;
                                    // WriteNode copies the element with its whole subtree.
                                    xtw.WriteNode(iter.Current, false);
                                    break;
                                }
                            default:
                                {
                                    xtw.WriteNode(iter.Current, false);
                                    break;
                                }
                        }

                    }
                    xtw.WriteEndElement();
                }

                // Only fill in this out parameter if the eventresult.xml has userdata.
                if (hasUserData)
                    eventXmlFragment = sb.ToString();
                // Returns true even without userdata; continueAction is then set while
                // eventXmlFragment stays null.
                return true;
            }
        }

        public bool ParseEventXmlFragmentInformation(string eventXmlFragment, out string sourceType, out string sourceId, out string eventId)
        {
            // Delegates to the shared static EventParsing helper; no parser state is used.
            return VideoOS.IO.Drivers.EventParsing.ParseEventXmlFragmentInformation(eventXmlFragment, out sourceType, out sourceId, out eventId);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The flag is set outside the check, so repeated calls are harmless and only the first
        /// disposing call closes and disposes.
        /// </summary>
        void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    // Close must run before the wrapper is disposed because it calls into the
                    // wrapper.
                    this.Close();
                    this.internalParser.Dispose();
                }
            }
            this.disposed = true;
        }
    }
}
