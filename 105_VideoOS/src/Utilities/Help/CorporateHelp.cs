/*
 * Opens management client help pages by building a URL and handing it to Process.Start. The server
 * name, port and culture come from static fields, which Initialize sets; without that call the
 * defaults localhost, port 80 and en-US are used. ShowHelpTopic maps a topic name to a topic
 * number through Topics.xml, and every Show method ends in ShowHelp, which picks the URL pattern
 * for the help type. Failures surface as HelpException.
 */
using System;
using System.Diagnostics;
using System.Xml;
using System.Windows.Forms;
using System.ComponentModel;
using System.IO;
using System.Reflection;


namespace VideoOS.Utilities.Help
{
    /// <summary>
    /// Contains logic for showing VideoOS Corporate help topics
    /// </summary>
    public static class CorporateHelp
    {
        /// <summary>
        /// These fields are shared by every caller in the process, and each Initialize call
        /// overwrites them, so the last call wins.
        /// </summary>
        private static string serverName = @"localhost";
        private static int serverPort = 80;
        private static string cultureName = "en-US";

        /// <summary>Url to the Help Topic</summary>
        private const string HELP_URL_FORMAT_TOPIC = @"http://{0}:{1}/htmlhelp/managementclient/{2}/{3}.htm";
        /// <summary>Url to the Help Contents</summary>
        private const string HELP_URL_FORMAT_INDEX = @"http://{0}:{1}/htmlhelp/managementclient/{2}/index.htm?indexpage.htm?{3}.htm";
        /// <summary>Url to the Help Search</summary>
        private const string HELP_URL_FORMAT_SEARCH = @"http://{0}:{1}/htmlhelp/managementclient/{2}/index.htm?dhtml_search.htm?{3}.htm";

        /// <summary>
        /// Topic number used for the contents, index and search pages, and as the fallback when a
        /// topic name has no usable entry in Topics.xml.
        /// </summary>
        private const int IndexPageTopicID = 1377;

        /// <summary>Name of the Help Folder below the entry assembly's folder</summary>
        private const string HELP_FOLDER = "Help";
        /// <summary>Name of file with dictionary between topic name and internal id</summary>
        private const string HELP_TOPICS_FILENAME = "Topics.xml";

        /// <summary>
        /// Chooses the URL pattern in ShowHelp; Topic and Content share the plain topic pattern.
        /// </summary>
        private enum HelpType
        {
            /// <summary>Specific help topic</summary>
            Topic = 1,
            /// <summary>Help Contents</summary>
            Content,
            /// <summary>Help Index</summary>
            Index,
            /// <summary>Help Find</summary>
            Find
        }

        /// <summary>
        /// Initialize help module
        /// </summary>
        /// <param name="managementServerName">IP address of management server</param>
        /// <param name="managementServerPort">Port of management server</param>
        /// <param name="currentCulture">i.e. en-US</param>
        public static void Initialize(string managementServerName, int managementServerPort, string currentCulture)
        {
            serverName = managementServerName;
            serverPort = managementServerPort;
            cultureName = currentCulture;
        }
        /// <summary>
        /// Initialize help module
        /// </summary>
        /// <param name="managementServerName">IP address of management server</param>
        /// <param name="managementServerPort">Port of management server</param>
        public static void Initialize(string managementServerName, int managementServerPort)
        {
            // Leaves cultureName unchanged, so the culture from an earlier three-argument call, or
            // the en-US default, stays in force.
            serverName = managementServerName;
            serverPort = managementServerPort;
        }

        /// <summary>
        /// Shows the help contents.
        /// </summary>
        public static void ShowContentHelp()
        {
            // Content uses the topic URL pattern, so it opens the IndexPageTopicID page directly
            // rather than the index.htm frame that index and search use.
            ShowHelp(IndexPageTopicID, HelpType.Content);
        }

        /// <summary>
        /// Shows the help search.
        /// </summary>
        public static void ShowFindHelp()
        {
            ShowHelp(IndexPageTopicID, HelpType.Find);
        }

        /// <summary>
        /// Shows the corporate help index.
        /// </summary>
        public static void ShowIndexHelp()
        {
            ShowHelp(IndexPageTopicID, HelpType.Index);
        }

        /// <summary>
        /// Shows the specified help.
        /// </summary>
        /// <param name="internalTopicId">Specific Topic Name in Topics.xml file</param>
        public static void ShowHelpTopic(string internalTopicId)
        {
            // The topics file is read from disk on every call, from the Help folder beside the
            // entry assembly. Load throws if the file is missing or is not valid XML.
            string helpFile = Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), HELP_FOLDER);
            helpFile = Path.Combine(helpFile, HELP_TOPICS_FILENAME);

            XmlDocument topicsXmlDoc = new XmlDocument();
            topicsXmlDoc.Load(helpFile);

            // The lookup matches the first topic element anywhere in the document whose id
            // attribute equals the given name exactly.
            string topicsXmlXpath = "//topic[@id='{0}']";
            topicsXmlXpath = string.Format(topicsXmlXpath, internalTopicId);
            XmlNode topicNode = topicsXmlDoc.SelectSingleNode(topicsXmlXpath);

            // A missing node or blank text falls back to the IndexPageTopicID topic page instead
            // of failing.
            if (topicNode == null || topicNode.InnerText.Trim().Length == 0)
            {
                ShowHelp(IndexPageTopicID, HelpType.Topic);
                return;
            }
            int topicId = IndexPageTopicID;
            int.TryParse(topicNode.InnerText, out topicId);
            // Example: a topic with id "Cameras" and text 42, after Initialize("ms1", 8080,
            // "da-DK"), requests page 42.htm under the da-DK managementclient help path on ms1
            // port 8080.
            ShowHelp(topicId, HelpType.Topic);
        }
        private static void ShowHelp(int topicId, HelpType helpType)
        {
            string url = string.Empty;
            // A null or empty server name leaves url empty, which ends in a HelpException with no
            // message and no request made.
            if (!string.IsNullOrEmpty(serverName))
            {
                if (helpType == HelpType.Topic || helpType == HelpType.Content)
                {
                    url = String.Format(HELP_URL_FORMAT_TOPIC, serverName, serverPort, cultureName, topicId);
                }
                else if (helpType == HelpType.Index)
                {
                    // Index and search load index.htm, with a query naming indexpage.htm or
                    // dhtml_search.htm followed by the topic page.
                    url = String.Format(HELP_URL_FORMAT_INDEX, serverName, serverPort, cultureName, topicId);
                }
                else if (helpType == HelpType.Find)
                {
                    url = String.Format(HELP_URL_FORMAT_SEARCH, serverName, serverPort, cultureName, topicId);
                }
                else
                {
                    url = String.Format(HELP_URL_FORMAT_TOPIC, serverName, serverPort, cultureName, topicId);
                }
            }
            if (!string.IsNullOrEmpty(url))
            {
                try
                {
                    Process.Start(url);
                }
                catch (Win32Exception w32ex)
                {
                    // Only a Win32Exception is translated, with the original kept as the inner
                    // exception; any other exception from Process.Start propagates unchanged.
                    throw new HelpException("An error occurred when opening the help", w32ex);
                }
            }
            else
            {
                throw new HelpException();
            }
        }
    }

    /// <summary>
    /// Represents errors that occur during handling of help.
    /// </summary>
    [Serializable]
    public class HelpException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HelpException"/> class.
        /// </summary>
        public HelpException() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="HelpException"/> class.
        /// </summary>
        /// <param name="message">The exception message.</param>
        public HelpException(string message) : base(message) { }
        /// <summary>
        /// Initializes a new instance of the <see cref="HelpException"/> class.
        /// </summary>
        /// <param name="message">The exception message.</param>
        /// <param name="inner">The inner exception.</param>
        public HelpException(string message, Exception inner) : base(message, inner) { }
        /// <summary>
        /// Initializes a new instance of the <see cref="HelpException"/> class.
        /// </summary>
        /// <param name="info">The information.</param>
        /// <param name="context">The context.</param>
        protected HelpException(
          System.Runtime.Serialization.SerializationInfo info,
          System.Runtime.Serialization.StreamingContext context)
            : base(info, context) { }
    }
}
