/*
 * Imports event XML documents into SQL tables by walking the XML tree and running a pre-built
 * insert command for each element path, with the commands loaded from an embedded configuration
 * resource. Initialize reads that resource into a dictionary keyed by lower-case XPath.
 * TryImportXml then opens a connection under a lock, inserts each top-level record recursively so
 * that child rows receive their parent's identity, and runs the root table's post command to
 * obtain the updated alarm line. On a general failure it runs the root command's delete text, and
 * on ReinitializeException it rebuilds the commands and asks the caller to retry later. The
 * CODE_ANALYSIS symbol is defined so the SuppressMessage attributes, which are conditional on it,
 * take effect.
 */
#define CODE_ANALYSIS

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml;
using VideoOS.Event.Server.Alarm.FetchSession;
using VideoOS.Event.Server.Utils.Loggers;
using VideoOS.EventServer.Utils;
using VideoOS.Platform.Data;

namespace VideoOS.Event.Server.DB.AlarmDbHandlers
{
    using Log = VideoOS.Event.Server.Utils.Loggers.Log;
    public class XPathSqlConnection
    {
        /// <summary>
        /// The name follows the manifest resource naming form, the assembly name plus the folder
        /// path. For example, an assembly named X gives "X.DB.AlarmDbConfig.AlarmDB.cfg".
        /// </summary>
        private static readonly string ConfigurationFileFullPath =
            $"{Assembly.GetExecutingAssembly().GetName().Name}.DB.AlarmDbConfig.AlarmDB.cfg";
        private DataTypeMapper          _dataTypeMapper   = new DataTypeMapper();
        /// <summary>
        /// The key is a lower-case XPath such as "/alarm/item". Each path has one command object
        /// that is reused for every insert, so its parameter values are overwritten on every call.
        /// </summary>
        private readonly Dictionary<string, XPathSqlCommand> _xPathSqlCommands = new Dictionary<string, XPathSqlCommand>();
        /// <summary>
        /// While this is false, element attributes are not copied into command parameters.
        /// </summary>
        private readonly bool                                _includeTaqAttributes;
        /// <summary>
        /// While this is true, an element with no configured command is skipped and reported as
        /// false instead of throwing.
        /// </summary>
        private readonly bool                                _ignoreMissingDatabaseObjects;
        /// <summary>
        /// Serialises imports on this instance, because the shared command objects hold per-call
        /// parameter values.
        /// </summary>
        private object                                       _insertLock = new object();


        public XPathSqlConnection()
        {
            _includeTaqAttributes         = false;
            _ignoreMissingDatabaseObjects = true;

            Initialize();
        }


        /// <summary>
        /// Returns false for a null document or when any root record failed. Ignored missing
        /// mappings still count as success. alarmLine holds the post-command result of the last
        /// root that imported without error. RetryException(Delayed) is thrown when the connection
        /// cannot open and after a reinitialization.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "InnerException")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "EventHeader")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Design", "CA1059:MembersShouldNotExposeCertainConcreteTypes", MessageId = "System.Xml.XmlNode", Justification = "Old implementation")]
        public bool TryImportXml(XmlDocument xmlDocument, BaseEvent baseEvent, out UpdatedAlarmLine alarmLine)
        {
            alarmLine = null;
            if (xmlDocument == null)
            {
                return false;
            }

            lock (_insertLock)
            {
                bool entirelySuccessful = true;

                using (SqlConnection sqlConnection = DBConnectionManager.GetConnection())
                {
                    if (!DBConnectionManager.OpenConnection(sqlConnection))
                    {
                        Log.Error("XPathSqlConnection", "Unable to open database connection.");
                        throw new RetryException(RetryType.Delayed);
                    }

                    // A top-level element counts as a record only when it has element children.
                    // The XML declaration and text-only roots are skipped.
                    foreach (XmlNode rootNode in xmlDocument.ChildNodes)
                    {
                        if (rootNode.Name != "xml" && rootNode.NodeType == XmlNodeType.Element && IsThisRecordHeader(rootNode))
                        {
                            try
                            {
                                // A false result only means that some elements or values had no
                                // configured command or column, so the import still goes on to the
                                // post command.
                                if (!EnumerateOverChildNodes(rootNode, "", 0, sqlConnection))
                                {
                                    Log.Info("XPathSqlConnection", "Missing database objects for XML were ignored.");
                                }

                                // When the document holds several record roots, each one
                                // overwrites alarmLine.
                                alarmLine = ExecutePostCommand(rootNode, baseEvent, sqlConnection);
                            }
                            catch (ReinitializeException)
                            {
                                // Clear must come before Initialize, because Initialize uses
                                // Dictionary.Add and would throw on keys that already exist. The
                                // whole document is then deferred to a later retry.
                                _xPathSqlCommands.Clear();
                                Initialize();
                                throw new RetryException(RetryType.Delayed);
                            }
                            catch (Exception ex)
                            {
                                string message = ex.Message;
                                if (ex.InnerException != null)
                                {
                                    message = message + " InnerException: " + ex.InnerException.Message;
                                }

                                // Finds the EventHeader ID through the document's namespace for
                                // the log message. "Unknown" stays when the node is absent.
                                string eventheaderID = "Unknown";
                                XmlNamespaceManager manager = new XmlNamespaceManager(xmlDocument.NameTable);
                                manager.AddNamespace("ns", "urn:calbevia-systems");
                                XmlNode eventHeaderIdNode = rootNode.SelectSingleNode("ns:EventHeader/ns:ID", manager);
                                if (eventHeaderIdNode != null)
                                {
                                    eventheaderID = eventHeaderIdNode.InnerText;
                                }

                                Log.Error("XPathSqlConnection", "Error importing XML: " + message + "\r\nSkipping import of" +
                                          " root node: <" + rootNode.Name + ">. EventHeader ID: " + eventheaderID);
                                // Deletes the rows already inserted for this root and then moves
                                // on to the next root.
                                HandleErrorOnImportXml(rootNode, sqlConnection);

                                entirelySuccessful = false;
                            }
                        }
                    }
                }

                return entirelySuccessful;
            }
        }


        /// <summary>
        /// The resource is read line by line. It holds the database name, a "Table count=N" line,
        /// and then five lines per table: XPath, table name, parent name, exists flag and
        /// content-as-text flag. Each table then has a "Column count=M" line and three lines per
        /// column: name, length and type name. Any read or parse error is logged, and the tables
        /// added before the error stay in the dictionary.
        /// </summary>
        private void Initialize()
        {
            // Instantiate all of the XPathSqlCommands and add them to the dictionary.
            // Each XPathSqlCommand contains all of the metadata needed to call the stored
            // procedures to insert rows into the database that resulted from an XPath,
            // optionally have an IDENTITY field added and try to fill it in, know what other
            // tables to join against with that IDENTITY, know what parent IDENTITY needs to
            // be passed in, cache the exact SqlParameters to avoid re-instantiating them
            // (and re-parsing the SQL text) every single time we need to insert into the
            // database, etc.
            // This is so that no reflection or any other generic, on-the-fly SqlCommand
            // generation has to occur in this code during the critical path.  For that reason
            // it's done all at once at initialization and all of this building of in-memory 
            // objects is described by a config file embedded in this assembly.
            // The XPathSqlCommands are instantiated with every SqlParameter and all of its
            // metadata which amounts to pre-building the SqlCommands to populate itself with
            // DbNull.Value as this is the configuration.
            string       databaseName;
            string       tableName;
            string       parentName;
            string       xPath;
            string       nodeContentAsTextStr;
            string       outputIdentityName;
            string       tableExistsInDatabaseStr;
            string       line;
            int          numTables;
            int          numColumns;
            XPathSqlCommand xPathSqlCommand;
            string       parameterName;
            int          parameterLength;
            SqlDbType    parameterTypeName;
            string       fullyQualifiedTableName;

            try
            {
                using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(ConfigurationFileFullPath))
                using (StreamReader reader = new StreamReader(stream))
                {
                    databaseName = reader.ReadLine();
                    line = reader.ReadLine();
                    numTables = GetCount(line, @"Table count=(\d*)");

                    for (int t = 0; t < numTables; ++t)
                    {
                        xPath                    = reader.ReadLine()                         .ToLower(CultureInfo.InvariantCulture);
                        tableName                = reader.ReadLine()                         .ToLower(CultureInfo.InvariantCulture);
                        parentName               = reader.ReadLine()                         .ToLower(CultureInfo.InvariantCulture);
                        tableExistsInDatabaseStr = reader.ReadLine()                         .ToLower(CultureInfo.InvariantCulture);
                        nodeContentAsTextStr     = reader.ReadLine()                         .ToLower(CultureInfo.InvariantCulture);

                        xPathSqlCommand = new XPathSqlCommand();

                        // A child table gets a "<parent>_ID" parameter, for example "event_ID",
                        // which SetParentID later fills with the parent row's identity.
                        if (!string.IsNullOrEmpty(parentName))
                        {
                            xPathSqlCommand.AddParentIdParameter(parentName + "_ID");
                        }

                        if (nodeContentAsTextStr == "true")
                        {
                            xPathSqlCommand.NodeContentAsText = true;
                        }

                        line = reader.ReadLine();
                        numColumns = GetCount(line, @"Column count=(\d*)");

                        for (int c = 0; c < numColumns; ++c)
                        {
                            parameterName     = reader.ReadLine().ToLower(CultureInfo.InvariantCulture);
                            // Convert.ToInt32 throws on a non-numeric line, which ends the load
                            // through the catch below.
                            parameterLength   =   Convert.ToInt32(reader.ReadLine(), CultureInfo.InvariantCulture);
                            parameterTypeName = _dataTypeMapper.LookupSqlDbType(reader.ReadLine());

                            xPathSqlCommand.AddParameter(parameterName, parameterTypeName, parameterLength);
                        }

                        // Only tables flagged as existing get a "<table>_ID" identity output
                        // parameter. That value becomes the parent ID of their child rows.
                        if (tableExistsInDatabaseStr == "true")
                        {
                            outputIdentityName = tableName + "_ID";

                            xPathSqlCommand.AddIdentityOutputParameter(outputIdentityName);
                        }

                        // For example, database "db" and table "alarm" give "[db].[alarm]".
                        fullyQualifiedTableName = "[" + databaseName + "].[" + tableName + "]";
                        xPathSqlCommand.SetCommandText(fullyQualifiedTableName);

                        // A root XPath has no slash after its first character, so "/alarm" is a
                        // root and "/alarm/item" is not. Only roots get a post-command procedure,
                        // such as "[db].[sp_alarm_PostCommand]".
                        if (xPath.IndexOf('/', 1) == -1) // Is a root node
                        {
                            xPathSqlCommand.PostCommandName = "[" + databaseName + "].[sp_" + tableName + "_PostCommand]";
                        }

                        // Add throws on a duplicate XPath, which ends the load through the catch
                        // below.
                        _xPathSqlCommands.Add(xPath, xPathSqlCommand);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("XPathSqlConnection", "Error initializing from embedded resource file '" +
                    ConfigurationFileFullPath + "'. Exception: " + ex.Message);
            }
        }


        /// <summary>
        /// Returns the text inside the last bracket pair. For example, "[db].[alarm]" gives
        /// "alarm", and a string that does not match the pattern throws.
        /// </summary>
        private string GetTableNameWithoutSchemaPrefix(string fullyQualifiedTableName)
        {
            Match match = Regex.Match(fullyQualifiedTableName, @"\[.*\].\[(.*)\]",
                RegexOptions.Compiled | RegexOptions.IgnoreCase);

            if (!match.Success)
            {
                throw (new Exception("Unable to extract table name from the fully qualified table name."));
            }

            string tableName = match.Groups[1].ToString();
            return tableName;
        }


        /// <summary>
        /// Returns the captured digits as an int, so "Table count=3" gives 3. Because \d* can match
        /// nothing, a line such as "Table count=" still matches and then fails in the conversion
        /// with the "Unable to convert" error.
        /// </summary>
        static private int GetCount(string line, string regularExpression)
        {
            int    count = 0;
            Match  match = Regex.Match(line, regularExpression, RegexOptions.Compiled | RegexOptions.IgnoreCase);

            if (!match.Success)
            {
                throw (new Exception("Unable to get count of tables or columns from the line: " + line));
            }
            try
            {
                count = Convert.ToInt32(match.Groups[1].ToString(), CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                throw (new Exception("Unable to convert string into number: " + match.Groups[1]));
            }

            return count;
        }


        /// <summary>
        /// A node is a record, meaning a row of its own, when it has at least one element child.
        /// Leaf elements that hold only text are column values of their parent.
        /// </summary>
        static private bool IsThisRecordHeader(XmlNode node)
        {
            foreach (XmlNode childNode in node.ChildNodes)
            {
                if (childNode.NodeType == XmlNodeType.Element)
                {
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Inserts one row for thisNode and then recurses into its record children, passing along
        /// the new row's identity. For example,
        /// &lt;alarm&gt;&lt;name&gt;x&lt;/name&gt;&lt;item&gt;&lt;id&gt;1&lt;/id&gt;&lt;/item&gt;&lt;/alarm&gt;
        /// inserts "/alarm" with name = x, then inserts "/alarm/item" with id = 1 and the alarm
        /// row's ID as its parent. Returns false when any path or value had no mapping.
        /// </summary>
        private bool EnumerateOverChildNodes(XmlNode thisNode, string parentXPath, int parentID,
            SqlConnection sqlConnection)
        {
            bool successful = true;
            int  id;

            string thisXPath = parentXPath + "/" + thisNode.Name;

            if (!_xPathSqlCommands.TryGetValue(thisXPath.ToLower(CultureInfo.InvariantCulture), out XPathSqlCommand xPathSqlCommand))
            {
                if (_ignoreMissingDatabaseObjects)
                {
                    return false;
                }
                else
                {
                    throw (new Exception("Unable to get SqlCommand for XPath: " + thisXPath));
                }
            }

            // Resetting every parameter to DBNull first stops values from the previous use of this
            // shared command from leaking into this row.
            xPathSqlCommand.SetDbNullValues();
            xPathSqlCommand.SetParentID(parentID);

            // Content-as-text tables store the node's inner XML in a single parameter and do not
            // descend into the children.
            if (xPathSqlCommand.NodeContentAsText) // I.e., is an Item-like XML
            {
                if (!xPathSqlCommand.SetValue("innerXml", thisNode.InnerXml))
                {
                    successful = false;
                }
                xPathSqlCommand.ExecuteInsertCommand(sqlConnection);
                return successful;
            }
            if (_includeTaqAttributes)
            {
                foreach (XmlAttribute attribute in thisNode.Attributes)
                {
                    // Prefixed attributes, such as namespace declarations, are skipped.
                    if (attribute.Name.Contains(":"))
                    {
                        continue;
                    }

                    if (!xPathSqlCommand.SetValue(attribute.Name, attribute.Value))
                    {
                        successful = false;
                    }
                }
            }

            // The first pass copies only leaf children into parameters. The insert has to run
            // before the recursion below so that the child rows can receive this row's identity.
            foreach (XmlNode childNode in thisNode.ChildNodes)
            {
                if (childNode.NodeType == XmlNodeType.Element && !IsThisRecordHeader(childNode))
                {
                    if (!xPathSqlCommand.SetValue(childNode.Name, childNode.InnerText))
                    {
                        successful = false;
                    }
                }
            }

            id = xPathSqlCommand.ExecuteInsertCommand(sqlConnection);

            // The second pass recurses into the record children and passes this row's id as their
            // parent ID.
            foreach (XmlNode childNode in thisNode.ChildNodes)
            {
                if (childNode.NodeType == XmlNodeType.Element && IsThisRecordHeader(childNode))
                {
                    if (!EnumerateOverChildNodes(childNode, thisXPath, id, sqlConnection))
                    {
                        successful = false;
                    }
                }
            }

            return successful;
        }


        /// <summary>
        /// Only a root command with a valid identity is used for cleanup. Errors during the cleanup
        /// are logged and swallowed so the import can go on with the next root.
        /// </summary>
        private void HandleErrorOnImportXml(XmlNode rootNode, SqlConnection sqlConnection)
        {
            string rootXPath = "/" + rootNode.Name;

            // Try to clean up by doing a manual delete using the Identity (means the root table
            // Identity)
            if (_xPathSqlCommands.TryGetValue(rootXPath.ToLower(CultureInfo.InvariantCulture), out XPathSqlCommand xPathSqlCommand) &&
                xPathSqlCommand.IsIdentityValid) // I.e., it's a root node
            {
                try
                {
                    PerformDatabaseCleanUp(xPathSqlCommand.DeleteCommandText, sqlConnection);
                }
                catch (Exception ex)
                {
                    Log.Error("XPathSqlConnection", "Error performing database clean-up: " + ex.Message);
                }
            }
        }


        private void PerformDatabaseCleanUp(string commandText, SqlConnection sqlConnection)
        {
            SqlCommand sqlCommand = new SqlCommand();
            sqlCommand.Connection = sqlConnection;
            sqlCommand.CommandText = commandText;
            sqlCommand.ExecuteNonQuery();
        }

        /// <summary>
        /// Throws when no command is configured for the root path. Events that are not
        /// access-control events pass null for all four IDs.
        /// </summary>
        private UpdatedAlarmLine ExecutePostCommand(XmlNode rootNode, BaseEvent baseEvent, SqlConnection sqlConnection)
        {
            string rootXPath = "/" + rootNode.Name;

            if (!_xPathSqlCommands.TryGetValue(rootXPath.ToLower(CultureInfo.InvariantCulture), out XPathSqlCommand xPathSqlCommand))
            {
                throw (new Exception("Unable to lookup the table given by xPath:\r\n" + rootXPath));
            }

            var accessControlEvent = baseEvent as AccessControlEvent;
            var updatedAlarmLine = xPathSqlCommand
                .ExecutePostCommand(sqlConnection,
                    accessControlEvent?.AccessControlSystemEventId,
                    accessControlEvent?.AccessControlSystemId,
                    accessControlEvent?.AccessControlEventTypeId,
                    accessControlEvent?.AccessControlEventSourceId);
            return updatedAlarmLine;
        }
    }
}
