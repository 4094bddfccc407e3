/*
 * Opens help pages through the shell by building a URL from a server name, port, culture and
 * numeric topic id. Initialize stores the server and culture in static fields that every later
 * ShowHelp call reads, so it must run before help is shown, or the defaults are used.
 * ShowHelpTopic maps an application topic key to a numeric id through an XML file beside the entry
 * assembly. The content, find and index methods all open pages built around IndexPageTopicID.
 */
namespace VideoOS.Common.Utilities.Help
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Reflection;
    using System.Xml;

    public static class CorporateHelp
    {
        #region Private fields
        private enum HelpType { Topic = 1, Content, Index, Find };

        private static string serverName = "localhost";
        private static int serverPort = 80;
        private static string cultureName = "en-US";

        /// <summary>
        /// All three formats take the server name, port, culture name and topic id, in that order.
        /// </summary>
        private const string HELP_URL_FORMAT_TOPIC = "http://{0}:{1}/htmlhelp/managementclient/{2}/{3}.htm";
        private const string HELP_URL_FORMAT_INDEX = "http://{0}:{1}/htmlhelp/managementclient/{2}/index.htm?indexpage.htm?{3}.htm";
        private const string HELP_URL_FORMAT_SEARCH = "http://{0}:{1}/htmlhelp/managementclient/{2}/index.htm?dhtml_search.htm?{3}.htm";

        private const int IndexPageTopicID = 1377;

        private const string HELP_FOLDER = "Help";
        private const string HELP_TOPICS_FILENAME = @"Topics.xml";

        #endregion

        public static void Initialize(string managementServerName, int managementServerPort, string currentCulture)
        {
            serverName = managementServerName;
            serverPort = managementServerPort;
            cultureName = currentCulture;
        }

        /// <summary>
        /// Leaves cultureName unchanged, so it keeps the value from an earlier call or the default.
        /// </summary>
        public static void Initialize(string managementServerName, int managementServerPort)
        {
            serverName = managementServerName;
            serverPort = managementServerPort;
        }

        public static void ShowContentHelp()
        {
            ShowHelp(IndexPageTopicID, HelpType.Content);
        }

        public static void ShowFindHelp()
        {
            ShowHelp(IndexPageTopicID, HelpType.Find);
        }

        public static void ShowIndexHelp()
        {
            ShowHelp(IndexPageTopicID, HelpType.Index);
        }

        /// <summary>
        /// Reads Help\Topics.xml under the entry assembly's folder on every call. It finds the
        /// first topic element whose id attribute equals internalTopicId, and that element's text
        /// is the numeric page id. A missing file or malformed XML makes Load throw.
        /// </summary>
        public static void ShowHelpTopic(string internalTopicId)
        { 
            // Get application base folder.
            string filePath = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
                      
            // Fetch file which contains help topic ids and .htm mapping.
            string topicsFilePath = Path.Combine(filePath, HELP_FOLDER);
            topicsFilePath = Path.Combine(topicsFilePath, HELP_TOPICS_FILENAME);

            XmlDocument doc = new XmlDocument();
            doc.Load(topicsFilePath);

            string xpath = "//topic[@id='{0}']";
            xpath = string.Format(xpath, internalTopicId);
            XmlNode node = doc.SelectSingleNode(xpath);

            // If no element matches, or the matching element has blank text, the index page topic
            // is shown instead.
            if ((null == node) || (node.InnerText.Trim().Length == 0))
            {
                ShowHelp(IndexPageTopicID, HelpType.Topic);
                return;
            }            

            int topicId = IndexPageTopicID;
            int.TryParse(node.InnerText, out topicId);
            ShowHelp(topicId, HelpType.Topic);
        }

        /// <summary>
        /// Topic and Content share the plain topic format, while Index and Find each use their own
        /// format. An empty or null serverName leaves the URL empty, which ends in HelpException
        /// instead of starting a process.
        /// </summary>
        private static void ShowHelp(int topicId, HelpType helpType)
        {
            string helpUrl = string.Empty;
            if (!string.IsNullOrEmpty(serverName))
            {
                if (helpType == HelpType.Topic || helpType == HelpType.Content)
                {
                    helpUrl = string.Format(HELP_URL_FORMAT_TOPIC, serverName, serverPort, cultureName, topicId);
                }
                else
                    if (helpType == HelpType.Index)
                    {
                        helpUrl = string.Format(HELP_URL_FORMAT_INDEX, serverName, serverPort, cultureName, topicId);
                    }
                    else
                        if (helpType == HelpType.Find)
                        {
                            helpUrl = string.Format(HELP_URL_FORMAT_SEARCH, serverName, serverPort, cultureName, topicId);
                        }
                        else
                        {
                            // Default to a help topic
                            helpUrl = string.Format(HELP_URL_FORMAT_TOPIC, serverName, serverPort, cultureName, topicId);
                        }
            }

            if (!string.IsNullOrEmpty(helpUrl))
            {
                // Passing a URL to Process.Start lets the shell open it, normally in the default
                // browser.
                Process.Start(helpUrl);
            }
            else
            {
                throw new HelpException();
            }
        }
    }
}
