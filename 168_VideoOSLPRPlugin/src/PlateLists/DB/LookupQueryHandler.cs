/*
 * Looks up license plates and searches plate events by calling SQL Server stored procedures
 * through connections obtained from the injected DatabaseManager. Each query method opens its own
 * connection, serializes its input into an XML parameter or XML text, runs one stored procedure
 * and maps the reader rows into result objects. Plate strings pass through ToDatabaseWildCards on
 * the way in, turning '?' into '_'; only the string-array lookup converts them back with
 * FromDatabaseWildCards. SqlException, InvalidOperationException, ConfigurationException and
 * DatabaseNotInitializedException are logged through EnvironmentManager and rethrown as
 * DbHandlerException, while any other exception type propagates unchanged.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using System.Xml;

using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.LPR.Plugin.Search;
using VideoOS.LPR.Plugin.DB;
using VideoOS.LPR.Plugin.DB.Exceptions;
using VideoOS.Platform;
using VideoOS.Platform.Proxy.Alarm;

namespace VideoOS.LPR.Plugin.PlateLists.DB
{
    #region Class LookupQueryHandler

    /// <summary>
    /// Holds no state except the DatabaseManager, so one instance can serve repeated calls; every
    /// query creates, uses and disposes its own connection inside the method.
    /// </summary>
    public class LookupQueryHandler
    {
        #region Private fields

        /// <summary>
        /// Source of every connection used here; it is assigned once in the constructor and never
        /// replaced.
        /// </summary>
        private DatabaseManager _databaseManager;

        #endregion

        #region Constructor

        public LookupQueryHandler(DatabaseManager databaseManager)
        {
            // No null check is made here, so a null manager only surfaces when a query method
            // calls CreateConnection or CreateAsyncConnection.
            _databaseManager = databaseManager;
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// Sends all plates in one XML parameter to [LPR].[LookupLicensePlates] and splits the
        /// returned rows in two. Rows whose Id equals Constants.UnregisteredPlateId go into Item2,
        /// and every other row goes into Item1. If no row carries that id, Item2 keeps its default
        /// value. If several rows carry it, the last one read wins.
        /// </summary>
        public Tuple<LookupLicensePlateResult[], LookupLicensePlateResult> LookupLicensePlates(string[] licensePlate)
        {
            try
            {
                using (SqlConnection connection = _databaseManager.CreateConnection())
                {
                    // Open normally throws on failure, which the SqlException and
                    // InvalidOperationException handlers below catch; the state check is a second
                    // guard before the command is built.
                    connection.Open();
                    // A Broken or Closed state skips the whole query and falls through to the
                    // log-and-throw after this block.
                    if (connection.State != ConnectionState.Broken && connection.State != ConnectionState.Closed)
                    {
                        using (SqlCommand cmd = new SqlCommand("[LPR].[LookupLicensePlates]", connection))
                        {
                            using (Stream sqlXmlStream = new MemoryStream())
                            {
                                // The XML must be fully written into the stream before SqlXml
                                // wraps it; the stream's using block encloses the whole execution
                                // and reading, so it stays alive until the rows are consumed.
                                WriteLicensePlatesXml(sqlXmlStream, licensePlate);

                                cmd.CommandType = CommandType.StoredProcedure;

                                SqlParameter[] parameters =
                                {
                                    new SqlParameter("@plates", SqlDbType.Xml)
                                    {
                                        Value = new SqlXml(sqlXmlStream)
                                    }
                                };

                                cmd.Parameters.AddRange(parameters);

                                var result = new List<LookupLicensePlateResult>();
                                // Stays at its default unless a row with the unregistered-plate id
                                // is read.
                                var unregisteredResult = default(LookupLicensePlateResult);

                                using (SqlDataReader reader = cmd.ExecuteReader())
                                {
                                    while (reader.Read())
                                    {
                                        // Each null column falls back to these defaults. A null Id
                                        // becomes Guid.Empty, which is then compared against the
                                        // unregistered-plate constant like any other id.
                                        string lookupPlate = string.Empty;
                                        string name = string.Empty;
                                        string eventXml = string.Empty;
                                        Guid id = Guid.Empty;

                                        if (!reader.IsDBNull(reader.GetOrdinal("Id")))
                                        {
                                            id = reader.GetGuid(reader.GetOrdinal("Id"));
                                        }

                                        if (!reader.IsDBNull(reader.GetOrdinal("Name")))
                                        {
                                            name = reader.GetString(reader.GetOrdinal("Name"));
                                        }

                                        if (!reader.IsDBNull(reader.GetOrdinal("TriggerEvents")))
                                        {
                                            eventXml = reader.GetString(reader.GetOrdinal("TriggerEvents"));
                                        }

                                        if (!reader.IsDBNull(reader.GetOrdinal("LookupPlate")))
                                        {
                                            lookupPlate = reader.GetString(reader.GetOrdinal("LookupPlate"));
                                            // Stored patterns use '_' as the single-character
                                            // wildcard and are handed back in filter form, e.g.
                                            // "AB_12" becomes "AB?12".
                                            lookupPlate = FromDatabaseWildCards(lookupPlate);
                                        }

                                        // Routes each row into the list of regular matches or into
                                        // the single unregistered-plate result. Both paths parse
                                        // TriggerEvents the same way.
                                        if (id != Constants.UnregisteredPlateId)
                                            result.Add(new LookupLicensePlateResult(lookupPlate, name, id, XmlToFQIDs(eventXml)));
                                        else
                                            unregisteredResult = new LookupLicensePlateResult(lookupPlate, name, id, XmlToFQIDs(eventXml));
                                    }
                                }

                                // Item1 is an empty array when no regular list matched.
                                return new Tuple<LookupLicensePlateResult[], LookupLicensePlateResult>(result.ToArray(), unregisteredResult);
                            }
                        }
                    }

                    // Reached only when the state check above fails; the DbHandlerException thrown
                    // here is a different type from those caught by the handlers below.
                    EnvironmentManager.Instance.Log(true, "LPR.LookupQueryHandler.LookupLicensePlates", string.Format(CultureInfo.InvariantCulture, "Failed to lookup license plates. Sql connection failed to open."));

                    throw new DbHandlerException("Failed to lookup license plates. Sql connection failed to open");
                }
            }
            catch (SqlException se)
            {
                // Each handler logs the message and wraps the original as the inner exception. The
                // DatabaseNotInitializedException handler is the only one that throws without an
                // inner exception.
                EnvironmentManager.Instance.Log(true, "LPR.LookupQueryHandler.LookupLicensePlates", string.Format(CultureInfo.InvariantCulture, "Failed to lookup license plates. Exception: {0}", se.Message));

                throw new DbHandlerException("Failed to lookup license plates. Sql exception.", se);
            }
            catch (InvalidOperationException ie)
            {
                EnvironmentManager.Instance.Log(true, "LPR.LookupQueryHandler.LookupLicensePlates", string.Format(CultureInfo.InvariantCulture, "Failed to lookup license plates. Exception: {0}", ie.Message));

                throw new DbHandlerException("Failed to lookup license plates. Invalid operation exception.", ie);
            }
            catch (System.Configuration.ConfigurationException ce)
            {
                EnvironmentManager.Instance.Log(true, "LPR.LookupQueryHandler.LookupLicensePlates", string.Format(CultureInfo.InvariantCulture, "Failed to lookup license plates. Exception: {0}", ce.Message));

                throw new DbHandlerException("Failed to lookup license plates. Configration exception.", ce);
            }
            catch (DatabaseNotInitializedException)
            {
                EnvironmentManager.Instance.Log(true, "LPR.LookupQueryHandler.LookupLicensePlates", string.Format(CultureInfo.InvariantCulture, "Failed to lookup license plates. Database not initialized."));

                throw new DbHandlerException("Failed to lookup license plates. Database not initialized.");
            }
        }

        /// <summary>
        /// Looks up many plates, each tied to a list id, through
        /// [LPR].[LookupLicensePlatesOnLists]. The method returns one group per distinct list Id in
        /// the rows, holding that list's metadata and the matched plates with their property
        /// values. Rows arrive flat, one per plate, and are folded into two dictionaries keyed by
        /// list Id before the groups are built.
        /// </summary>
        internal LicensePlateLookupResultGroup[] LookupLicensePlates(LicensePlateLookupGroup[] lookupGroups)
        {
            try
            {
                using (SqlConnection connection = _databaseManager.CreateConnection())
                {
                    connection.Open();
                    if (connection.State != ConnectionState.Broken && connection.State != ConnectionState.Closed)
                    {
                        using (SqlCommand cmd = new SqlCommand("[LPR].[LookupLicensePlatesOnLists]", connection))
                        {
                            using (Stream sqlXmlStream = new MemoryStream())
                            {
                                WriteLicensePlateLookupsXml(sqlXmlStream, lookupGroups);

                                cmd.CommandType = CommandType.StoredProcedure;

                                SqlParameter[] parameters =
                                {
                                    new SqlParameter("@lookupPlates", SqlDbType.Xml)
                                    {
                                        Value = new SqlXml(sqlXmlStream)
                                    }
                                };

                                cmd.Parameters.AddRange(parameters);

                                // lps keeps one LicensePlateList per list Id, and lpis collects
                                // that list's plates. Output order follows the dictionary's
                                // enumeration, not the row order the procedure returned.
                                var lps = new Dictionary<Guid, LicensePlateList>();
                                var lpis = new Dictionary<Guid, List<LicensePlateInfo>>();

                                using (SqlDataReader reader = cmd.ExecuteReader())
                                {
                                    while (reader.Read())
                                    {
                                        // Id and Name are read without null checks here, so the
                                        // procedure is expected to return both on every row.
                                        var id = reader.GetGuid(reader.GetOrdinal("Id"));

                                        // List metadata comes only from the first row seen for an
                                        // Id; the list columns of later rows with the same Id are
                                        // ignored.
                                        if (!lps.ContainsKey(id))
                                        {
                                            var lp = new LicensePlateList()
                                            {
                                                Id = id,
                                                Name = reader.GetString(reader.GetOrdinal("Name"))
                                            };

                                            if (!reader.IsDBNull(reader.GetOrdinal("TriggerEvents")))
                                            {
                                                var eventXml = reader.GetString(reader.GetOrdinal("TriggerEvents"));

                                                lp.TriggerEvents = XmlToFQIDs(eventXml);
                                            }
                                            else
                                            {
                                                // An empty array rather than null, so callers can
                                                // enumerate TriggerEvents without a null check.
                                                lp.TriggerEvents = new FQID[0];
                                            }

                                            var propDefs = new List<LicensePlatePropertyDefinition>();

                                            // Five fixed property slots map to the columns
                                            // Property1Name through Property5Name and their
                                            // DisplayOrder columns. ColumnIndex is zero-based, so
                                            // Property3Name gets ColumnIndex 2. A slot is kept
                                            // only when both its name and display order are
                                            // non-null, and DisplayOrder is read with GetInt16, so
                                            // that column must be a 16-bit integer.
                                            for (int i = 0; i < 5; i++)
                                            {
                                                var propNameCol = string.Format(CultureInfo.InvariantCulture, "Property{0}Name", i + 1);
                                                var propDispOrderCol = string.Format(CultureInfo.InvariantCulture, "Property{0}DisplayOrder", i + 1);

                                                if (!reader.IsDBNull(reader.GetOrdinal(propNameCol)) && !reader.IsDBNull(reader.GetOrdinal(propDispOrderCol)))
                                                {
                                                    propDefs.Add(new LicensePlatePropertyDefinition()
                                                    {
                                                        ColumnIndex = i,
                                                        Name = reader.GetString(reader.GetOrdinal(propNameCol)),
                                                        DisplayOrder = reader.GetInt16(reader.GetOrdinal(propDispOrderCol))
                                                    });
                                                }
                                            }

                                            lp.PropertyDefinitions = propDefs.ToArray();

                                            lps.Add(id, lp);
                                        }

                                        // A row with a null LookupPlate still registers its list
                                        // above but adds no plate, so such a list appears in the
                                        // output with an empty LicensePlateInfos array.
                                        if (!reader.IsDBNull(reader.GetOrdinal("LookupPlate")))
                                        {
                                            // Unlike the string-array lookup, the plate is
                                            // returned as stored, without converting '_' back to
                                            // '?'.
                                            var lookupPlate = reader.GetString(reader.GetOrdinal("LookupPlate"));

                                            var properties = new List<LicensePlateProperty>();

                                            // Property values use the same zero-based ColumnIndex
                                            // as the definitions, so a value pairs with its
                                            // definition by index. Null values are skipped, so
                                            // Properties can hold fewer than five entries and can
                                            // skip indices, e.g. only values at indices 0 and 3.
                                            for (int i = 0; i < 5; i++)
                                            {
                                                var propCol = string.Format(CultureInfo.InvariantCulture, "Property{0}", i + 1);

                                                if (!reader.IsDBNull(reader.GetOrdinal(propCol)))
                                                {
                                                    var propValue = reader.GetString(reader.GetOrdinal(propCol));

                                                    properties.Add(new LicensePlateProperty()
                                                    {
                                                        ColumnIndex = i,
                                                        Value = propValue
                                                    });
                                                }
                                            }

                                            var lpi = new LicensePlateInfo()
                                            {
                                                LicensePlate = new LicensePlate()
                                                {
                                                    RegistrationNumber = lookupPlate
                                                },
                                                Properties = properties.ToArray()
                                            };

                                            List<LicensePlateInfo> lpis2;

                                            // Creates the list's plate collection on first use, so
                                            // each list Id maps to exactly one List.
                                            if (!lpis.TryGetValue(id, out lpis2))
                                            {
                                                lpis2 = new List<LicensePlateInfo>();

                                                lpis.Add(id, lpis2);
                                            }

                                            lpis2.Add(lpi);
                                        }
                                    }
                                }

                                // Builds one output group for every list in lps, whether or not it
                                // gained any plates.
                                var lpgs = new List<LicensePlateLookupResultGroup>();

                                foreach (var kvp in lps)
                                {
                                    var lpg = new LicensePlateLookupResultGroup()
                                    {
                                        LicensePlateList = kvp.Value
                                    };

                                    List<LicensePlateInfo> items;

                                    if (lpis.TryGetValue(kvp.Key, out items))
                                    {
                                        lpg.LicensePlateInfos = items.ToArray();
                                    }
                                    else
                                    {
                                        // Lists that only had rows with a null LookupPlate get an
                                        // empty array instead of null.
                                        lpg.LicensePlateInfos = new LicensePlateInfo[0];
                                    }

                                    lpgs.Add(lpg);
                                }

                                return lpgs.ToArray();
                            }
                        }
                    }

                    EnvironmentManager.Instance.Log(true, "LPR.LookupQueryHandler.LookupLicensePlates", string.Format(CultureInfo.InvariantCulture, "Failed to lookup license plates. Sql connection failed to open."));

                    throw new DbHandlerException("Failed to lookup license plates. Sql connection failed to open");
                }
            }
            catch (SqlException se)
            {
                EnvironmentManager.Instance.Log(true, "LPR.LookupQueryHandler.LookupLicensePlates", string.Format(CultureInfo.InvariantCulture, "Failed to lookup license plates. Exception: {0}", se.Message));

                throw new DbHandlerException("Failed to lookup license plates. Sql exception.", se);
            }
            catch (InvalidOperationException ie)
            {
                EnvironmentManager.Instance.Log(true, "LPR.LookupQueryHandler.LookupLicensePlates", string.Format(CultureInfo.InvariantCulture, "Failed to lookup license plates. Exception: {0}", ie.Message));

                throw new DbHandlerException("Failed to lookup license plates. Invalid operation exception.", ie);
            }
            catch (System.Configuration.ConfigurationException ce)
            {
                EnvironmentManager.Instance.Log(true, "LPR.LookupQueryHandler.LookupLicensePlates", string.Format(CultureInfo.InvariantCulture, "Failed to lookup license plates. Exception: {0}", ce.Message));

                throw new DbHandlerException("Failed to lookup license plates. Configration exception.", ce);
            }
            catch (DatabaseNotInitializedException)
            {
                EnvironmentManager.Instance.Log(true, "LPR.LookupQueryHandler.LookupLicensePlates", string.Format(CultureInfo.InvariantCulture, "Failed to lookup license plates. Database not initialized."));

                throw new DbHandlerException("Failed to lookup license plates. Database not initialized.");
            }
        }

        /// <summary>
        /// Runs [Central].[GetEventLines] asynchronously with the filter and order strings produced
        /// by the SearchFilter, the caller's SIDs as XML and a row count. Each row becomes an
        /// EventLine, and the result pairs the rows with filter.SearchId. Exceptions from the
        /// awaited calls are caught by the same handlers as synchronous ones, because the awaits
        /// sit inside the try.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        public async Task<Tuple<EventLine[], Guid>> SearchLicensePlateEventsAsync(SearchFilter filter, string[] sids)
        {
            try
            {
                // Builds the SID XML by string concatenation with each sid inserted verbatim, so
                // sid values must already be valid XML text. For sids {"A","B"} the result is
                // "<SIDs><SID>A</SID><SID>B</SID></SIDs>", and an empty array gives
                // "<SIDs></SIDs>". A null array throws NullReferenceException, which none of the
                // handlers below catch.
                var sidXml = "<SIDs>";

                foreach (var sid in sids)
                {
                    sidXml += "<SID>" + sid + "</SID>";
                }

                sidXml += "</SIDs>";

                // Uses the manager's separate async connection factory, whose connection is opened
                // with OpenAsync below.
                using (SqlConnection connection = _databaseManager.CreateAsyncConnection())
                {
                    await connection.OpenAsync();
                    if (connection.State != ConnectionState.Broken && connection.State != ConnectionState.Closed)
                    {
                        using (SqlCommand cmd = new SqlCommand("[Central].[GetEventLines]", connection))
                        {
                            cmd.CommandType = CommandType.StoredProcedure;
                            // The timeout is in seconds: 180 instead of the SqlCommand default of
                            // 30, allowing a long event search to finish.
                            cmd.CommandTimeout = 180;

                            // A size of -1 on NVarChar and VarChar means max length; @count and
                            // @from are sent as short varchar text, not as integers.
                            SqlParameter[] parameters =
                            {
                                new SqlParameter("@filter", SqlDbType.NVarChar, -1),
                                new SqlParameter("@sids", SqlDbType.Xml),
                                new SqlParameter("@order", SqlDbType.VarChar, -1),
                                new SqlParameter("@count", SqlDbType.VarChar, 110),
                                new SqlParameter("@from", SqlDbType.VarChar, 110)
                            };

                            parameters[0].Value = filter.ConvertFilter();
                            parameters[1].Value = sidXml;
                            parameters[2].Value = filter.ConvertOrder();
                            // The count travels as invariant-culture text, e.g. 500 becomes "500",
                            // regardless of the machine's culture settings.
                            parameters[3].Value = filter.ReceiveCount.ToString(CultureInfo.InvariantCulture);
                            // @from is always 0 here, so results start at the first row the
                            // procedure orders; the int is converted to the varchar parameter when
                            // sent.
                            parameters[4].Value = 0;

                            cmd.Parameters.AddRange(parameters);

                            using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                            {
                                 // Rows are collected in the order the procedure returns them,
                                 // which the @order parameter controls.
                                 var eventLines = new List<EventLine>();

                                while (await reader.ReadAsync())
                                {
                                    var eventLine = new EventLine();

                                    if (!reader.IsDBNull(reader.GetOrdinal("Event_ID")))
                                    {
                                        // Each column is copied only when non-null, so a missing
                                        // value leaves the EventLine property at its default.
                                        eventLine.LocalId = reader.GetInt32(reader.GetOrdinal("Event_ID"));
                                    }

                                    if (!reader.IsDBNull(reader.GetOrdinal("Id")))
                                    {
                                        // Id is stored as text and parsed with the Guid
                                        // constructor, so a non-Guid string throws
                                        // FormatException, which these handlers do not catch.
                                        eventLine.Id = new Guid(reader.GetString(reader.GetOrdinal("Id")));
                                    }

                                    if (!reader.IsDBNull(reader.GetOrdinal("Name")))
                                    {
                                        eventLine.Name = reader.GetString(reader.GetOrdinal("Name"));
                                    }

                                    if (!reader.IsDBNull(reader.GetOrdinal("Timestamp")))
                                    {
                                        var timestamp = reader.GetDateTime(reader.GetOrdinal("Timestamp"));

                                        // SpecifyKind only labels the value as UTC and does not
                                        // shift it, e.g. a stored 12:00 becomes 12:00 UTC.
                                        eventLine.Timestamp = DateTime.SpecifyKind(timestamp, DateTimeKind.Utc);
                                    }

                                    if (!reader.IsDBNull(reader.GetOrdinal("Type")))
                                    {
                                        eventLine.Type = reader.GetString(reader.GetOrdinal("Type"));
                                    }

                                    if (!reader.IsDBNull(reader.GetOrdinal("Message")))
                                    {
                                        eventLine.Message = reader.GetString(reader.GetOrdinal("Message"));
                                    }

                                    if (!reader.IsDBNull(reader.GetOrdinal("CustomTag")))
                                    {
                                        eventLine.CustomTag = reader.GetString(reader.GetOrdinal("CustomTag"));
                                    }

                                    if (!reader.IsDBNull(reader.GetOrdinal("SourceName")))
                                    {
                                        eventLine.SourceName = reader.GetString(reader.GetOrdinal("SourceName"));
                                    }

                                    if (!reader.IsDBNull(reader.GetOrdinal("ObjectId")))
                                    {
                                        // ObjectId is parsed from text the same way as Id and
                                        // becomes SourceId.
                                        eventLine.SourceId = new Guid(reader.GetString(reader.GetOrdinal("ObjectId")));
                                    }

                                    if (!reader.IsDBNull(reader.GetOrdinal("VendorName")))
                                    {
                                        eventLine.VendorName = reader.GetString(reader.GetOrdinal("VendorName"));
                                    }

                                    if (!reader.IsDBNull(reader.GetOrdinal("RuleType")))
                                    {
                                        eventLine.RuleType = reader.GetString(reader.GetOrdinal("RuleType"));
                                    }

                                    if (!reader.IsDBNull(reader.GetOrdinal("ObjectValue")))
                                    {
                                        eventLine.ObjectValue = reader.GetString(reader.GetOrdinal("ObjectValue"));
                                    }

                                    if (!reader.IsDBNull(reader.GetOrdinal("CameraId")))
                                    {
                                        // CameraId is also text parsed into a Guid, and it fails
                                        // the same way on malformed values.
                                        eventLine.CameraId = new Guid(reader.GetString(reader.GetOrdinal("CameraId")));
                                    }

                                    eventLines.Add(eventLine);
                                }

                                // Returns filter.SearchId unchanged alongside the rows, linking
                                // them to the search that produced them.
                                return new Tuple<EventLine[], Guid>(eventLines.ToArray(), filter.SearchId);
                            }
                        }
                    }

                    // Reached only when the connection state check fails after OpenAsync.
                    EnvironmentManager.Instance.Log(true, "LPR.LookupQueryHandler.SearchLicensePlateEvents", string.Format(CultureInfo.InvariantCulture, "Failed to search license plate events. Sql connection failed to open."));

                    throw new DbHandlerException("Failed to search license plate events. Sql connection failed to open.");
                }
            }
            catch (SqlException se)
            {
                // Same log-and-wrap pattern as the lookups, under the SearchLicensePlateEvents log
                // source.
                EnvironmentManager.Instance.Log(true, "LPR.LookupQueryHandler.SearchLicensePlateEvents", string.Format(CultureInfo.InvariantCulture, "Failed to search license plate events. Exception: {0}", se.Message));

                throw new DbHandlerException("Failed to search license plate events. Sql exception.", se);
            }
            catch (InvalidOperationException ioe)
            {
                EnvironmentManager.Instance.Log(true, "LPR.LookupQueryHandler.SearchLicensePlateEvents", string.Format(CultureInfo.InvariantCulture, "Failed to search license plate events. Exception: {0}", ioe.Message));

                throw new DbHandlerException("Failed to search license plate events. InvalidOperationException exception.", ioe);
            }
            catch (System.Configuration.ConfigurationException ce)
            {
                EnvironmentManager.Instance.Log(true, "LPR.LookupQueryHandler.SearchLicensePlateEvents", string.Format(CultureInfo.InvariantCulture, "Failed to search license plate events. Exception: {0}", ce.Message));

                throw new DbHandlerException("Failed to search license plate events. ConfigurationException exception.", ce);
            }
            catch (DatabaseNotInitializedException)
            {
                EnvironmentManager.Instance.Log(true, "LPR.LookupQueryHandler.SearchLicensePlateEvents", string.Format(CultureInfo.InvariantCulture, "Failed to search license plate events. Database not initialized."));

                throw new DbHandlerException("Failed to search license plate events. Database not initialized.");
            }
        }

        #endregion

        #region Static methods

        /// <summary>
        /// Writes "&lt;Plates&gt;" with one "&lt;Plate&gt;" element per input plate in database
        /// wildcard form, e.g. ["AB?12"] becomes
        /// "&lt;Plates&gt;&lt;Plate&gt;AB_12&lt;/Plate&gt;&lt;/Plates&gt;". The XML declaration is
        /// omitted, and because CloseOutput defaults to false, disposing the writer flushes into
        /// the stream but leaves it open for SqlXml.
        /// </summary>
        private static void WriteLicensePlatesXml(Stream sqlXmlStream, string[] plates)
        {
            using (var writer = XmlWriter.Create(sqlXmlStream,
                new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                writer.WriteStartElement("Plates");

                foreach (var plate in plates)
                {
                    writer.WriteElementString("Plate", ToDatabaseWildCards(plate, false));
                }

                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Flattens groups into one "&lt;PlateLookup&gt;" per plate, each pairing a "&lt;Plate&gt;"
        /// with its group's "&lt;ListId&gt;". A group with plates "AB?1" and "CD2" yields two
        /// elements with the same ListId. A group with no plates writes nothing.
        /// </summary>
        private static void WriteLicensePlateLookupsXml(Stream sqlXmlStream, LicensePlateLookupGroup[] lookupGroups)
        {
            using (var writer = XmlWriter.Create(sqlXmlStream,
                new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                writer.WriteStartElement("PlateLookups");

                foreach (var lookupGroup in lookupGroups)
                {
                    foreach (var lp in lookupGroup.LicensePlates)
                    {
                        writer.WriteStartElement("PlateLookup");

                        writer.WriteElementString("Plate", ToDatabaseWildCards(lp.RegistrationNumber, false));
                        // ListId is written with its default ToString, so its text form must match
                        // what the stored procedure parses.
                        writer.WriteElementString("ListId", lookupGroup.ListId.ToString());

                        writer.WriteEndElement();
                    }
                }

                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Parses trigger-event XML whose root is FQIDs and turns each FQID child into an FQID
        /// built from that node's outer XML. A null or empty string yields an empty array. A
        /// document with another root name also yields an empty array, because the path matches
        /// nothing.
        /// </summary>
        private static FQID[] XmlToFQIDs(string xml)
        {
            var result = new List<FQID>();

            if (!string.IsNullOrEmpty(xml))
            {
                var doc = new XmlDocument();
                // A null XmlResolver stops LoadXml from fetching external DTDs or entities
                // referenced by the stored XML.
                doc.XmlResolver = null;
                // Malformed XML throws XmlException here, which propagates out of the calling
                // lookup, since none of its handlers catch it.
                doc.LoadXml(xml);

                var nodes = doc.SelectNodes("FQIDs/FQID");

                foreach (XmlNode node in nodes)
                {
                    result.Add(new FQID(node.OuterXml));
                }
            }

            return result.ToArray();
        }

        /// <summary>
        /// Converts wildcards from format (_) used by the database to format (?) used in the filter
        /// </summary>
        private static string FromDatabaseWildCards(string value)
        {
            // Null or empty input is returned unchanged. Any '_' is converted, including one meant
            // literally.
            if (!string.IsNullOrEmpty(value))
            {
                // Convert from dbwild card format (_) to filter format (?)
                value = value.Replace('_', '?');
            }

            return value;
        }

        /// <summary>
        /// Converts wildcards from format (?) used in the filter to format (_) used by the database
        /// </summary>
        /// <param name="isSearchFilter">true if the value should be treated as a 'search in' filter. False if it should be treated as a exact match filter</param>
        private static string ToDatabaseWildCards(string value, bool isSearchFilter)
        {
            // Null or empty input is returned unchanged. Both callers in this class pass false, so
            // no '%' is appended here; with true, "AB?12" would become "AB_12%".
            if (!string.IsNullOrEmpty(value))
            {
                // Convert from filter format (?) to dbwild card format (_)
                value = value.Replace('?', '_');

                if (isSearchFilter)
                {
                    // Add % to value to let the value become a 'search in' filter instead of a exact match filter.
                    // Example: value = searchTerm will become value = searchTerm%
                    value += '%';
                }
            }

            return value;
        }

        #endregion
    }
    #endregion
}
