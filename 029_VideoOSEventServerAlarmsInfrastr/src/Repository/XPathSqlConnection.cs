using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml;
using Microsoft.Extensions.Logging;
using VideoOS.EventServer.Alarms.Domain;
using VideoOS.EventServer.Common.Infrastructure.Repository;
using VideoOS.EventServer.Common.Infrastructure.Repository.Exceptions;
using VideoOS.Platform.Data;
using VideoOS.EventServer.Common.Infrastructure.Repository;
using VideoOS.Utilities.Database;

namespace VideoOS.EventServer.Alarms.Infrastructure.Repository
{
    /// <summary>
    /// XPathSqlConnection imports arbitrary XML into an SQL database. 
    /// The table structure must be defined in AlarmDB.cfg 
    /// (.NET XmlDocument does not deserialize arbitrary XML without a schema).
    /// </summary>
    public class XPathSqlConnection
    {
        /// <summary>
        /// The resource name is the executing assembly's name followed by
        /// ".Repository.AlarmDB.cfg", so the file must stay embedded under that folder for
        /// Initialize to find it.
        /// </summary>
        private static string ConfigurationFileFullPath =>
            String.Format(CultureInfo.InvariantCulture, "{0}.Repository.AlarmDB.cfg", Assembly.GetExecutingAssembly().GetName().Name);

        private readonly ILogger _logger;
        private readonly DataTypeMapper _dataTypeMapper = new();

        /// <summary>Dictionary mapping the XPath of the relevant xmlNode to an
        /// XPathSqlCommand object.</summary>
        private readonly Dictionary<string, XPathSqlCommand> _xPathSqlCommands = new(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// One lock per instance serialises imports, because the cached XPathSqlCommand objects
        /// hold per-insert parameter values and a shared identity that are overwritten on every
        /// call.
        /// </summary>
        private readonly object _insertLock = new object();

        public XPathSqlConnection(ILogger logger)
        {
            _logger = logger;
            _includeTaqAttributes = false;
            _ignoreMissingDatabaseObjects = true;

            // If loading the configuration fails, the error is only logged and the command map
            // stays empty, so every later import finds no commands.
            Initialize();
        }

        // Controls whether or not to include TAQ attributes as columns
        private readonly bool _includeTaqAttributes;

        // When true, all XML nodes with no corresponding database objects are ignored. 
        private readonly bool _ignoreMissingDatabaseObjects;

        /// <summary>
        /// This method imports an Xml Document into the corresponding database
        /// tables specified by the configuration file.
        /// </summary>
        /// <param name="xmlDocument">The document is assumed to be specified
        /// by a TAQ, TAF must be false.</param>
        /// <param name="baseEvent">The base event from which the XML was derived.</param>
        /// <returns>True if the document can be stored in the database.
        /// </returns>
        // Justification for Blanket Catch: Exception containment
        public (bool importStatus, UpdatedAlarmLine alarmLine) TryImportXml(XmlDocument xmlDocument, BaseEvent baseEvent)
        {
            UpdatedAlarmLine alarmLine = null;
            if (xmlDocument == null)
                return (false, alarmLine);

            // The whole body may run more than once: a RetryException makes ExecuteRetryable run
            // it again, possibly on a new connection.
            return DBConnectionManager.SqlConnectionManager.ExecuteRetryable(connection =>
            {
                lock (_insertLock)
                {
                    bool importStatus = true;
                    foreach (XmlNode rootNode in xmlDocument.ChildNodes)
                    {
                        // This skips an XML declaration node, which is not an element.
                        if (rootNode.Name == "xml")
                            continue;

                        if (rootNode.NodeType != XmlNodeType.Element)
                            continue;

                        // A root node with no element children has nothing to import and is
                        // skipped without changing importStatus.
                        if (IsThisRecordHeader(rootNode))
                        {
                            try
                            {
                                // A false result means some nodes had no configured table and were
                                // skipped; the rows already written are kept.
                                if (!EnumerateOverChildNodes(rootNode, "", 0,
                                        connection))
                                {
                                    _logger.LogInformation(
                                        "XPathSqlConnection, Missing database objects for XML were ignored.");
                                }

                                alarmLine = ExecutePostCommand(rootNode, baseEvent, connection);
                            }
                            catch (ReinitializeException)
                            {
                                // The map is rebuilt from the embedded file before the retry so
                                // the retried import uses freshly created commands.
                                _xPathSqlCommands.Clear();
                                Initialize();
                                throw new RetryException(RetryType.Immediate);
                            }
                            catch (Exception e) when (e.GetType() != typeof(DatabaseException))
                            {
                                string eMessage = e.Message;
                                if (e.InnerException != null)
                                {
                                    eMessage += " InnerException: " + e.InnerException.Message;
                                }

                                string eventId = "Unknown";
                                XmlNamespaceManager nsManager = new XmlNamespaceManager(xmlDocument.NameTable);
                                // The event ID is looked up only for the log message; if it cannot
                                // be found, "Unknown" is logged.
                                nsManager.AddNamespace("ns", "urn:calbevia-systems");
                                XmlNode eventIdNode = rootNode.SelectSingleNode("ns:EventHeader/ns:ID", nsManager);
                                if (eventIdNode != null)
                                {
                                    eventId = eventIdNode.InnerText;
                                }

                                _logger.LogError("XPathSqlConnection, Error importing XML: " + eMessage +
                                                       " \r\nSkipping import of root node: <" + rootNode.Name + ">. " +
                                                        "EventHeader ID: " + eventId +
                                                       " \r\n" + e.StackTrace);

                                // Cleanup relies on the root command's identity from this attempt,
                                // so it has to run before any later root node is imported.
                                HandleErrorOnImportXml(rootNode, connection);
                                importStatus = false;
                            }
                        }
                    }

                    return (importStatus, alarmLine);
                }
            });
        }

        /// <summary>
        /// Initializes the XPathSqlCommands from an embedded resource
        /// configuration file. Problems locating, reading or parsing the
        /// configuration file are logged.
        /// </summary>
        private void Initialize()
        {
            try
            {
                using (Stream defaultResourceInputStream = Assembly.GetExecutingAssembly()
                           .GetManifestResourceStream(ConfigurationFileFullPath))
                {
                    using (StreamReader sr = new StreamReader(defaultResourceInputStream))
                    {
                        // The file layout is: a schema line, then "Table count=N". Each table then
                        // has five lines (xPath, table, parent xPath, post-command flag,
                        // node-as-text flag), then "Column count=M" and three lines per column
                        // (name, size, db type).
                        string schema = sr.ReadLine();
                        int tableCount = GetCount(sr.ReadLine(), "Table count=(\\d*)");

                        for (int tCount = 0; tCount < tableCount; tCount++)
                        {
                            // XPaths and names are lower-cased, which matches the case-insensitive
                            // dictionary.
                            string xPath = sr.ReadLine().ToLower(CultureInfo.InvariantCulture);
                            string tableName = sr.ReadLine().ToLower(CultureInfo.InvariantCulture);
                            string parentXPath = sr.ReadLine().ToLower(CultureInfo.InvariantCulture);
                            string postCommand = sr.ReadLine().ToLower(CultureInfo.InvariantCulture);
                            string nodeXmlAsTextString = sr.ReadLine().ToLower(CultureInfo.InvariantCulture);

                            XPathSqlCommand xpathSqlCommand = new XPathSqlCommand(_logger);
                            // Define the relevant ID parameter for referencing the PARENT ID
                            if (!string.IsNullOrEmpty(parentXPath))
                            {
                                // For example, parent "/eventheader" gives the parameter
                                // "/eventheader_ID", which must match the identity output name
                                // "<table>_ID" only when the parent's table name equals its
                                // configured xPath.
                                xpathSqlCommand.AddParentIdParameter(parentXPath + "_ID");
                            }
                            // Determine if arbitrary xml data is to be kept as text in
                            // the database
                            if (nodeXmlAsTextString == "true")
                            {
                                xpathSqlCommand.NodeContentAsText = true;
                            }

                            int columnCount = GetCount(sr.ReadLine(), "Column count=(\\d*)");
                            for (int colCount = 0; colCount < columnCount; colCount++)
                            {
                                string columnName = sr.ReadLine().ToLower(CultureInfo.InvariantCulture);
                                int size = Convert.ToInt32(sr.ReadLine(), CultureInfo.InvariantCulture);
                                string dbType = sr.ReadLine();
                                xpathSqlCommand.AddParameter(columnName, _dataTypeMapper.LookupSqlDbType(dbType), size);
                            }

                            // Need to know if this was an AUTO INCREMENTING ID
                            // so that the value may be saved if so and so that 
                            // it may be deleted in the event of a problem.
                            if (postCommand == "true")
                            {
                                // The identity is captured so children can reference it and so
                                // HandleErrorOnImportXml can delete the rows by it.
                                xpathSqlCommand.AddIdentityOutputParameter(tableName + "_ID");
                            }

                            string commandText = "[" + schema + "]" + ".[" + tableName + "]";
                            xpathSqlCommand.SetCommandText(commandText);

                            // Set the name for post commands if operational (only really for root nodes)
                            if (xPath.IndexOf('/', 1) == -1)
                            {
                                xpathSqlCommand.PostCommandName = "[" + schema + "]" + ".[sp_" + tableName + "_PostCommand]";
                            }

                            // Add throws on a duplicate xPath, and the catch then drops every
                            // table after it.
                            _xPathSqlCommands.Add(xPath, xpathSqlCommand);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                _logger.LogError("XPathSqlConnection, Error initializing from embedded resource file '" + ConfigurationFileFullPath +
                                        "'. Exception: " + e.Message);
            }
        }

        /// <summary>
        /// Method to extract the number of records to be imported from
        /// the configuration file.
        /// </summary>
        /// <param name="line">The line from the file that contains the
        /// number of tables/columns.
        /// </param>
        /// <param name="regularExpression">A constant represeting number of
        /// tables or columns in the file.
        /// </param>
        /// <returns>The number of tables or columns in the configuration
        /// file line.
        /// </returns>
        private static int GetCount(string line, string regularExpression)
        {
            int count;
            // The pattern captures digits with \d*, so "Table count=" matches with an empty group
            // and then fails in the conversion below.
            Match m = Regex.Match(line, regularExpression, RegexOptions.IgnoreCase | RegexOptions.Compiled);
            if (!m.Success)
                throw new Exception("Unable to get count of tables or columns from the line: " + line);

            try
            {
                count = Convert.ToInt32(m.Groups[1].ToString(), CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                throw new Exception(string.Format("Unable to convert string into number: {0}", m.Groups[1]));
            }
            return count;
        }

        /// <summary>
        /// Method to verify if the current node is an event header
        /// </summary>
        /// <param name="node">The current node we are looking at.
        /// </param>
        /// <returns>True or False depending on if the node is a 
        /// header node</returns>
        private static bool IsThisRecordHeader(XmlNode node)
        {
            // A node counts as a record header (a table row) when it has at least one element
            // child. Leaf elements become column values.
            foreach (var childNode in node.ChildNodes)
            {
                if (((XmlNode)childNode).NodeType == XmlNodeType.Element)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Helper method to enumerate over child nodes, assigned to
        /// tables configured in a configuration file.
        /// </summary>
        /// <param name="currentXmlNode">This is the node we are currently at</param>
        /// <param name="parentXPath">ParentXPath is the Xpath to the current
        /// node's parent, used in the db commands.
        /// </param>
        /// <param name="parentID">The parentID of the current node, used to insert
        /// into db commands.
        /// </param>
        /// <param name="sqlConnection">SQL Server database connection.</param>
        /// <returns>True if the child nodes and the current node
        /// were successfully enumerated (& imported).</returns>
        private bool EnumerateOverChildNodes(XmlNode currentXmlNode, string parentXPath, int parentID,
                                             DatabaseConnection sqlConnection)
        {
            bool enumerateStatus = true;
            // Paths grow from the root, for example "/alarm/source"; the empty parentXPath at the
            // root yields "/alarm".
            string xPath = parentXPath + "/" + currentXmlNode.Name;
            XPathSqlCommand dbInsertCommand;
            if (!_xPathSqlCommands.TryGetValue(xPath, out dbInsertCommand))
            {
                if (_ignoreMissingDatabaseObjects)
                    return false;
                    
                throw new Exception("Unable to get SqlCommand for XPath: " + xPath);
            }

            // Commands are reused between calls, so values left from the previous row must be
            // cleared first.
            dbInsertCommand.SetDbNullValues();

            dbInsertCommand.SetParentID(parentID);
            if (dbInsertCommand.NodeContentAsText)
            {
                // In node-as-text mode the whole inner XML goes into the "innerXml" column, and no
                // recursion into children happens.
                if (!dbInsertCommand.SetValue("innerXml", currentXmlNode.InnerXml))
                {
                    enumerateStatus = false;
                }

                dbInsertCommand.ExecuteInsertCommand(sqlConnection);

                return enumerateStatus;
            }

            if (_includeTaqAttributes)
            {
                foreach (XmlAttribute attribute in currentXmlNode.Attributes)
                {
                    if (!attribute.Name.Contains(":"))
                    {
                        if (!dbInsertCommand.SetValue(attribute.Name, attribute.Value))
                        {
                            enumerateStatus = false;
                        }
                    }
                }
            }

            foreach (XmlNode childNode in currentXmlNode.ChildNodes)
            {
                // Only leaf elements are columns here; record-header children become rows of their
                // own after this insert.
                if (childNode.NodeType == XmlNodeType.Element && !IsThisRecordHeader(childNode))
                {
                    if (!dbInsertCommand.SetValue(childNode.Name, childNode.InnerText))
                    {
                        enumerateStatus = false;
                    }
                }
            }

            // The parent row must be inserted first so its identity can be passed as parentID to
            // the child rows.
            var insertedIndex = dbInsertCommand.ExecuteInsertCommand(sqlConnection);

            foreach (XmlNode childNode in currentXmlNode.ChildNodes)
            {
                if (childNode.NodeType == XmlNodeType.Element)
                {
                    // Use recursion to move down the node hierarchy
                    if (IsThisRecordHeader(childNode))
                    {
                        // A false result from a child marks the whole tree as incomplete but does
                        // not stop processing its siblings.
                        if (!EnumerateOverChildNodes(childNode, xPath, insertedIndex, sqlConnection))
                        {
                            enumerateStatus = false;
                        }
                    }
                }
            }
            return enumerateStatus;
        }

        /// <summary>
        /// Method to perform any cleanup action when there is 
        /// an error performing the sql insert into the database. This
        /// method deletes any records that have been inserted into 
        /// the database up to the point of error.
        /// </summary>
        /// <param name="rootNode">The root xml node</param>
        /// <param name="sqlConnection">SQL Server database connection.</param>
        private void HandleErrorOnImportXml(XmlNode rootNode,
                                            DatabaseConnection sqlConnection)
        {
            string rootNodeXPath = "/" + rootNode.Name;
            XPathSqlCommand xpathRootCommand;
            if (_xPathSqlCommands.TryGetValue(rootNodeXPath, out xpathRootCommand))
            {
                // If we have a valid identity then we need to delete any stuff 
                // that may have been written to the database.
                if (xpathRootCommand.IsIdentityValid)
                {
                    try
                    {
                        PerformDatabaseCleanUp(xpathRootCommand.DeleteCommandText,
                                               sqlConnection);
                    }
                    catch (Exception e)
                    {
                        _logger.LogError("XPathSqlConnection, Error performing database clean-up: " + e.Message);
                    }
                }
            }
        }

        /// <summary>Method to perform a clean up on the DB, this is used after a failed
        /// attempt to insert data.</summary>
        /// <param name="commandText">Used to execute the SQL delete command.</param>
        /// <param name="sqlConnection">SQL Server database connection.</param>
        private static void PerformDatabaseCleanUp(string commandText,
                                                   DatabaseConnection sqlConnection)
        {
            using (var dbCommand = sqlConnection.CreateCommand(commandText))
            {
                dbCommand.ExecuteNonQuery();
            }
        }

        /// <summary>Method to execute the post-insert command which is configured in the AlarmDB.cfg </summary>
        /// <param name="rootNode">The root xml node.</param>
        /// <param name="baseEvent">The base event from which the XML was derived.</param>
        /// <param name="sqlConnection">Sql Server database connection.</param>
        /// <returns>UpdatedAlarmLine: contains all actions taken on alarm to update the alarm client.</returns>
        private UpdatedAlarmLine ExecutePostCommand(XmlNode rootNode, BaseEvent baseEvent, DatabaseConnection sqlConnection)
        {
            string rootNodeXPath = "/" + rootNode.Name;
            if (!_xPathSqlCommands.TryGetValue(rootNodeXPath, out var xpathRootCommand))
            {
                throw new Exception("Unable to lookup the table given by xPath:\r\n" + rootNodeXPath);
            }

            // The access-control IDs are passed only when the event is an AccessControlEvent;
            // otherwise all four are null.
            return xpathRootCommand.ExecutePostCommand(sqlConnection, (baseEvent as AccessControlEvent)?.AccessControlSystemEventId,
                (baseEvent as AccessControlEvent)?.AccessControlSystemId,
                (baseEvent as AccessControlEvent)?.AccessControlEventTypeId,
                (baseEvent as AccessControlEvent)?.AccessControlEventSourceId);
        }
    }
}
