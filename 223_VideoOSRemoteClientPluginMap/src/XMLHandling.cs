namespace VideoOS.RemoteClient.Plugin.Map
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Security.Cryptography;
    using System.Security.Policy;
    using System.Text;
    using System.Xml;
    using System.Xml.XPath;

    using Microsoft.Extensions.Logging;

    using VideoOS.Common.Telemetry;

    using Telemetry = VideoOS.Common.Telemetry.Telemetry;

    /// <summary>
    /// Helps store and read XML data.
    /// </summary>
    internal class XMLHandling
    {
        #region Private Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="XMLHandling"/> class.
        /// Hides constructor.
        /// </summary>
        private XMLHandling()
        {
        }
        #endregion

        #region Internal Methods

        /// <summary>
        /// Creates or updates a displayXML where multiple values are contained.
        /// </summary>
        /// <param name="currentXML">
        /// The display XmL that may be empty or contain a single or multiple elements and maybe with or without similar elements to the current one. To be effective the XMLRoot should be added via CreateXMLRootForDisplayXML method. 
        /// </param>
        /// <param name="XMLToBeAddedOrChanged">
        /// XML that needs to be added or replaced.
        /// </param>
        /// <param name="XMLElementName">
        /// The element that will house the new or old XML.
        /// </param>
        /// <returns>
        /// Returns XML data if it is possible to generate the new XML otherwise null.
        /// </returns>
        internal static string GenerateDisplayXML(string currentXML, string XMLToBeAddedOrChanged, string XMLElementName)
        {
            // Returns null on any of the caught failures. Exception types that are not listed here
            // still propagate to the caller.
            ILogger MapControlLog = Telemetry.ProcessLoggerFactoryInstance.CreateLogger(Constants.LogClientLogName);
            string returningXMLString = null;
            try
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Encoding = Encoding.Unicode;
                // A null currentXML makes the StringReader constructor throw
                // ArgumentNullException, which the ArgumentException handler catches. Unlike the
                // list overload, this one does not create the root for an empty string, so Load
                // then fails with an XmlException.
                using (StringReader stringReader = new StringReader(currentXML))
                {
                    XmlDocument xd = new XmlDocument();
                    // Clearing the resolver stops the document from loading external entities or
                    // DTDs referenced in the input.
                    xd.XmlResolver = null;
                    xd.Load(stringReader);
                    XmlElement rootElement = xd.DocumentElement;
                    // The name is evaluated as an XPath relative to the root, so it must be a
                    // valid expression. Only the first match is replaced. An invalid expression
                    // raises XPathException, which is not caught here.
                    XmlNode updateCurrentNode = rootElement.SelectSingleNode(XMLElementName);
                    if (updateCurrentNode != null)
                    {
                        XmlNode edited = xd.CreateElement(XMLElementName);
                        // Setting InnerXml parses the value as markup, so the caller's string may
                        // contain child elements. Malformed markup raises XmlException, which is
                        // logged, and the method returns null.
                        edited.InnerXml = XMLToBeAddedOrChanged;
                        rootElement.ReplaceChild(edited, updateCurrentNode);
                    }
                    else
                    {
                        XmlNode writeNewNode = xd.CreateElement(XMLElementName);
                        writeNewNode.InnerXml = XMLToBeAddedOrChanged;
                        // New elements are appended under the element named by DisplayXMLRootName.
                        // If the document's root has a different name, this lookup is null, and
                        // the resulting NullReferenceException is caught.
                        xd[Constants.DisplayXMLRootName].AppendChild(writeNewNode);
                    }

                    stringReader.Close();
                    stringReader.Dispose();
                    returningXMLString = xd.OuterXml;
                }
            }
            catch (XmlException xmle)
            {
                LoggerExtensions.LogError(
                    MapControlLog,
                    xmle,
                    "MAP: An XML string could not be stored correctly. This was the string that could not be stored: {XMLToBeAddedOrChanged}. The error message was: {ExceptionMessage}",
                    XMLToBeAddedOrChanged,
                    xmle.Message);
            }
            catch (InvalidOperationException ioe)
            {
                LoggerExtensions.LogError(
                    MapControlLog,
                    ioe,
                    "MAP: An XML string could not be stored correctly. This was the string that could not be stored: {XMLToBeAddedOrChanged}. The error message was: {ExceptionMessage}",
                    XMLToBeAddedOrChanged,
                    ioe.Message);
            }
            catch (ArgumentException ae)
            {
                LoggerExtensions.LogError(
                    MapControlLog,
                    ae,
                    "MAP: An XML string could not be stored correctly. This was the string that could not be stored: {XMLToBeAddedOrChanged}. The error message was: {ExceptionMessage}",
                    XMLToBeAddedOrChanged,
                    ae.Message);
            }
            catch (NullReferenceException nre)
            {
                LoggerExtensions.LogError(
                    MapControlLog,
                    nre,
                    "MAP: An XML string could not be stored correctly. This was the string that could not be stored: {XMLToBeAddedOrChanged}. The error message was: {ExceptionMessage}",
                    XMLToBeAddedOrChanged,
                    nre.Message);
            }

            return returningXMLString;
        }

        /// <summary>
        /// Creates or updates a displayXML where multiple values are contained.
        /// </summary>
        /// <param name="currentXML">
        /// The display XmL that may be empty or contain a single or multiple elements and maybe with or without similar elements to the current one. To be effective the XMLRoot should be added via CreateXMLRootForDisplayXML method. 
        /// </param>
        /// <param name="xmlDataCollection">
        /// XML that needs to be replaced, added or changed. The collection must contain the complete path of the individual nodes, seperated by "/" and as the first item DisplayXMLRoot. For more than one node to be altered simply add more key value pairs to the collection.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// Method GenerateDisplayXML recieved a null argument(s).
        /// </exception>
        /// <returns>
        /// The DisplayXML that has been generated.
        /// </returns>
        internal static string GenerateDisplayXML(string currentXML, List<KeyValuePair<string, string>> xmlDataCollection)
        {
            ILogger MapControlLog = Telemetry.ProcessLoggerFactoryInstance.CreateLogger(Constants.LogClientLogName);
            if (xmlDataCollection == null)
            {
                // The message text goes into the ParamName slot of ArgumentNullException, not into
                // Message.
                throw new ArgumentNullException("MAP: GenerateDisplayXML recieved a null argument");
            }

            // An empty or null document starts from a fresh root, so the first call can build the
            // XML from nothing.
            if (string.IsNullOrEmpty(currentXML))
            {
                currentXML = CreateXMLRootForDisplayXML();
            }

            string returningXMLString = null;
            string xmlName = string.Empty;
            string xmlData = string.Empty;
            try
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Encoding = Encoding.Unicode;
                // This reader is only closed on the success path. On an exception it is left for
                // the garbage collector.
                StringReader stringReader = new StringReader(currentXML);
                XmlDocument xd = new XmlDocument();
                xd.XmlResolver = null;
                xd.Load(stringReader);
                XmlElement rootElement = xd.DocumentElement;
                foreach (KeyValuePair<string, string> singleData in xmlDataCollection)
                {
                    xmlName = singleData.Key;
                    xmlData = singleData.Value;
                    // An empty name or a null value aborts the whole batch. The ArgumentException
                    // handler below then logs it and returns null, so no entries are applied,
                    // including the earlier ones.
                    if (string.IsNullOrEmpty(xmlName) || (xmlData == null))
                    {
                        throw new ArgumentException("MAP: One of the GenerateDisplayXML arguments array positions were empty");
                    }

                    // When the key is a multi-step path, ReplaceChild on the root fails for nodes
                    // that are not its direct children. It throws ArgumentException, and the whole
                    // batch is lost.
                    XmlNode updateCurrentNode = rootElement.SelectSingleNode(xmlName);
                    if (updateCurrentNode != null)
                    {
                        XmlNode edited = xd.CreateElement(xmlName);
                        // Unlike the single-element overload, this stores the value as escaped
                        // text, so markup in the value is not parsed. For example, "a<b" is
                        // written as "a&lt;b".
                        edited.AppendChild(xd.CreateTextNode(xmlData));
                        rootElement.ReplaceChild(edited, updateCurrentNode);
                    }
                    else
                    {
                        XmlNode writeNewNode = xd.CreateElement(xmlName);
                        writeNewNode.AppendChild(xd.CreateTextNode(xmlData));
                        xd[Constants.DisplayXMLRootName].AppendChild(writeNewNode);
                    }
                }

                returningXMLString = xd.OuterXml;
                stringReader.Close();
                stringReader.Dispose();
            }
            catch (XmlException xmle)
            {
                LoggerExtensions.LogError(
                    MapControlLog,
                    xmle,
                    "MAP: An XML string could not be stored correctly. This was the string that could not be stored: {XMLToBeAddedOrChanged}. The error message was: {ExceptionMessage}",
                    xmlData,
                    xmle.Message);
            }
            catch (InvalidOperationException ioe)
            {
                LoggerExtensions.LogError(
                    MapControlLog,
                    ioe,
                    "MAP: An XML string could not be stored correctly. This was the string that could not be stored: {XMLToBeAddedOrChanged}. The error message was: {ExceptionMessage}",
                    xmlData,
                    ioe.Message);
            }
            catch (ArgumentException ae)
            {
                LoggerExtensions.LogError(
                    MapControlLog,
                    ae,
                    "MAP: An XML string could not be stored correctly. This was the string that could not be stored: {XMLToBeAddedOrChanged}. The error message was: {ExceptionMessage}",
                    xmlData,
                    ae.Message);
            }
            catch (NullReferenceException nre)
            {
                LoggerExtensions.LogError(
                    MapControlLog,
                    nre,
                    "MAP: An XML string could not be stored correctly. This was the string that could not be stored: {XMLToBeAddedOrChanged}. The error message was: {ExceptionMessage}",
                    xmlData,
                    nre.Message);
            }

            return returningXMLString;
        }

        /// <summary>
        /// Creates the standard XMLRoot file for a DislayXml. This must be done as a first thing if multiple elements is being inserted to a DisplayXML.
        /// </summary>
        /// <returns>
        /// The beginning of the XMLString what must be extended with data to create a DisplayXML.
        /// </returns>
        internal static string CreateXMLRootForDisplayXML()
        {
            string lowercaseHead;

            // The declaration says utf-16 to match .NET strings, which are UTF-16. Each {0} is
            // replaced with the same root name, giving an empty root element.
            lowercaseHead = string.Format(CultureInfo.InvariantCulture, "<?xml version=\"1.0\" encoding=\"utf-16\"?><{0}></{0}>", Constants.DisplayXMLRootName);
            return lowercaseHead;
        }

        /// <summary>
        /// Reads a single XML element inside a larger DisplayXML.
        /// </summary>
        /// <param name="displayXML">
        /// The XML to read from.
        /// </param>
        /// <param name="XMLElementName">
        /// The element within to find the correct value(s).
        /// </param>
        /// <returns>
        /// The XML found within the element or null if the element was not created yet or if another error has occured.
        /// </returns>
        internal static string ReadSingleXMLElement(string displayXML, string XMLElementName)
        {
            ILogger MapControlLog = Telemetry.ProcessLoggerFactoryInstance.CreateLogger(Constants.LogClientLogName);
            string readString = null;
            try
            {
                using (StringReader sr = new StringReader(displayXML))
                {
                    XmlReaderSettings readerSettings = new XmlReaderSettings();
                    // Prohibiting DTDs makes a document that contains one fail with XmlException,
                    // which is logged, and the method returns null.
                    readerSettings.DtdProcessing = DtdProcessing.Prohibit;
                    readerSettings.XmlResolver = null;
                    XPathDocument xdoc = new XPathDocument(XmlReader.Create(sr, readerSettings));
                    if (xdoc != null)
                    {
                        XPathNavigator nav = xdoc.CreateNavigator();
                        if (nav != null)
                        {
                            // The path is built from the root name and the element name, so
                            // XMLElementName may itself be a deeper XPath.
                            XPathNavigator xnode = nav.SelectSingleNode(Constants.DisplayXMLRootName + "/" + XMLElementName);
                            if (xnode != null)
                            {
                                // InnerXml returns markup, so characters stored as text come back
                                // escaped. For example, text written as "a<b" by the list overload
                                // reads back as "a&lt;b".
                                readString = xnode.InnerXml;
                            }
                        }
                    }

                    sr.Close();
                    sr.Dispose();
                }
            }
            catch (ArgumentNullException ane)
            {
                LoggerExtensions.LogError(MapControlLog, ane, "MAP: An XMLElement could not be read. This was the error message: {ExceptionMessage}", ane.Message);
                readString = null;
            }
            catch (ArgumentException ae)
            {
                LoggerExtensions.LogError(MapControlLog, ae, "MAP: An XMLElement could not be read. This was the error message: {ExceptionMessage}", ae.Message);
                readString = null;
            }
            catch (XmlException xmle)
            {
                LoggerExtensions.LogError(MapControlLog, xmle, "MAP: An XMLElement could not be read. This was the error message: {ExceptionMessage}", xmle.Message);
                readString = null;
            }
            catch (XPathException xpe)
            {
                LoggerExtensions.LogError(MapControlLog, xpe, "MAP: An XMLElement could not be read. This was the error message: {ExceptionMessage}", xpe.Message);
                readString = null;
            }
            catch (NullReferenceException nre)
            {
                LoggerExtensions.LogError(MapControlLog, nre, "MAP: An XMLElement could not be read. This was the error message: {ExceptionMessage}", nre.Message);
                readString = null;
            }

            return readString;
        }

        /// <summary>
        /// Reads multiple XML elements in the larger DisplayXML.
        /// </summary>
        /// <param name="displayXML">
        /// The XML to read from.
        /// </param>
        /// <param name="XMLElementNames">
        /// A list elements to be found within the larger displayXML.
        /// </param>
        /// <returns>
        /// A dictionary with a list of the XMLElements sent in to the string.
        /// </returns>
        internal static Dictionary<string, string> ReadMultipleXMLElement(string displayXML, List<string> XMLElementNames)
        {
            ILogger MapControlLog = Telemetry.ProcessLoggerFactoryInstance.CreateLogger(Constants.LogClientLogName);
            string readString = null;
            try
            {
                Dictionary<string, string> returningStrings = new Dictionary<string, string>();
                using (StringReader sr = new StringReader(displayXML))
                {
                    XmlReaderSettings readerSettings = new XmlReaderSettings();
                    readerSettings.DtdProcessing = DtdProcessing.Prohibit;
                    readerSettings.XmlResolver = null;
                    XPathDocument xdoc = new XPathDocument(XmlReader.Create(sr, readerSettings));
                    if (xdoc != null)
                    {
                        XPathNavigator nav = xdoc.CreateNavigator();
                        if (nav != null)
                        {
                            // Adding a duplicate name throws ArgumentException, so the whole read
                            // is discarded and the method returns null.
                            foreach (string singleXMLElementName in XMLElementNames)
                            {
                                // An element that is missing or empty maps to string.Empty, not
                                // null, so every requested name appears as a key.
                                readString = string.Empty;
                                XPathNavigator xnode = nav.SelectSingleNode(Constants.DisplayXMLRootName + "/" + singleXMLElementName);
                                if ((xnode != null) && xnode.HasChildren)
                                {
                                    // Only direct text children are joined together. Text inside
                                    // nested child elements is ignored. For example,
                                    // <n>ab<i>c</i>d</n> gives "abd".
                                    XPathNodeIterator xni = xnode.SelectChildren(XPathNodeType.Text);
                                    while (xni.MoveNext())
                                    {
                                        readString += xni.Current.Value;
                                    }
                                }

                                returningStrings.Add(singleXMLElementName, readString);
                            }
                        }
                    }

                    sr.Close();
                    sr.Dispose();
                }

                return returningStrings;
            }
            catch (ArgumentNullException ane)
            {
                LoggerExtensions.LogError(MapControlLog, ane, "MAP: An XMLElement could not be read. This was the error message: {ExceptionMessage}", ane.Message);
            }
            catch (ArgumentException ae)
            {
                LoggerExtensions.LogError(MapControlLog, ae, "MAP: An XMLElement could not be read. This was the error message: {ExceptionMessage}", ae.Message);
            }
            catch (XmlException xmle)
            {
                LoggerExtensions.LogError(MapControlLog, xmle, "MAP: An XMLElement could not be read. This was the error message: {ExceptionMessage}", xmle.Message);
            }
            catch (XPathException xpe)
            {
                LoggerExtensions.LogError(MapControlLog, xpe, "MAP: An XMLElement could not be read. This was the error message: {ExceptionMessage}", xpe.Message);
            }
            catch (NullReferenceException nre)
            {
                LoggerExtensions.LogError(MapControlLog, nre, "MAP: An XMLElement could not be read. This was the error message: {ExceptionMessage}", nre.Message);
            }

            // Returns null only when one of the caught exceptions occurred. A successful read
            // returns a dictionary, which may be empty.
            return null;
        }
        #endregion
    }
}
