/*
 * Reads and changes license plate lists in SQL Server by calling stored procedures in the LPR
 * schema. Each public instance method opens its own connection from the DatabaseManager passed to
 * the constructor, runs one procedure and disposes the connection. The static method for the
 * unregistered list instead runs on a connection the caller has already opened. Trigger events are
 * stored as XML text: ModifyLicensePlateList writes them with FQIDsToXml, and GetLicensePlateLists
 * reads them back with XmlToFQIDs. Up to five custom properties per list map, by ColumnIndex 0 to
 * 4, to the numbered Property columns and parameters. Failures are logged through
 * EnvironmentManager and rethrown as DbHandlerException.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Xml;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.LPR.Plugin.DB;
using VideoOS.LPR.Plugin.DB.Exceptions;
using VideoOS.Platform;
using VideoOS.LPR.ClientResources;
using VideoOS.LPR.Common;
using System.Linq;
using System.Text;

namespace VideoOS.LPR.Plugin.PlateLists.DB
{
    /// <summary>
    /// Keeps no per-call state, since every method builds and disposes its own command and reader,
    /// so one instance can serve repeated calls.
    /// </summary>
    public class ListQueryHandler
    {
        /// <summary>
        /// Source of every connection opened by the instance methods;
        /// AddUnregisteredLicensePlateList does not use it.
        /// </summary>
        private DatabaseManager _databaseManager;

        // Hard coded in English, required to match setup
        private static string _unregistredMessage = ClientStrings.ResourceManager.GetString("UnregisteredPlate", new CultureInfo("en-US"));


        /// <summary>
        /// The manager is stored without a check, so a null one shows up only when a method calls
        /// CreateConnection.
        /// </summary>
        public ListQueryHandler(DatabaseManager databaseManager)
        {
            _databaseManager = databaseManager;
        }

        /// <summary>
        /// Gets the license plate lists.
        /// </summary>
        public LicensePlateList[] GetLicensePlateLists()
        {
            // The try covers creating and opening the connection as well as running the procedure,
            // so failures from either step reach the catch blocks below.
            try
            {
                using (SqlConnection connection = _databaseManager.CreateConnection())
                {
                    connection.Open();

                    // Guard after Open: if the connection ends up Broken or Closed, the method
                    // logs and throws DbHandlerException instead of running the command.
                    if (connection.State != ConnectionState.Broken && connection.State != ConnectionState.Closed)
                    {
                        using (SqlCommand command = new SqlCommand("[LPR].[GetLicensePlateLists]", connection))
                        {
                            command.CommandType = CommandType.StoredProcedure;

                            // Filled one entry per result row, in the order the procedure returns
                            // the rows.
                            List<LicensePlateList> licensePlateLists = new List<LicensePlateList>();

                            using (SqlDataReader reader = command.ExecuteReader())
                            {
                                while (reader.Read())
                                {
                                    // Defaults stand in for NULL columns: a NULL Name gives "", a
                                    // NULL Id gives Guid.Empty, and a NULL TriggerEvents gives "",
                                    // which XmlToFQIDs turns into an empty array.
                                    string name = "";
                                    Guid id = Guid.Empty;
                                    string triggerEvents = "";
                                    List<LicensePlatePropertyDefinition> propertyDefinitions = new List<LicensePlatePropertyDefinition>();


                                    // GetOrdinal looks each column up by name and throws if the
                                    // result set lacks it, so the procedure must return every
                                    // column read here, including all ten numbered Property
                                    // columns.
                                    if (!reader.IsDBNull(reader.GetOrdinal("Name")))
                                    {
                                        name = reader.GetString(reader.GetOrdinal("Name"));
                                    }
                                    if (!reader.IsDBNull(reader.GetOrdinal("Id")))
                                    {
                                        id = reader.GetGuid(reader.GetOrdinal("Id"));
                                    }

                                    if (!reader.IsDBNull(reader.GetOrdinal("TriggerEvents")))
                                    {
                                        triggerEvents = reader.GetString(reader.GetOrdinal("TriggerEvents"));
                                    }

                                    // Checks the five property slots in turn; slot i reads columns
                                    // named with i + 1, so i = 0 reads Property1Name and
                                    // Property1DisplayOrder.
                                    for (int i = 0; i < 5; ++i)
                                    {
                                        string propertyNameColumname = string.Format(CultureInfo.InvariantCulture, "Property{0}Name", i + 1);
                                        string propertyDisplayOrdercolumn = string.Format(CultureInfo.InvariantCulture, "Property{0}DisplayOrder", i + 1);

                                        // A slot is kept only when both its name and display order
                                        // are non-NULL. Example: if only Property1 and Property3
                                        // are filled, the result holds ColumnIndex 0 and 2, and
                                        // ColumnIndex 1 is missing. GetInt16 expects the display
                                        // order column to be a smallint.
                                        if (!reader.IsDBNull(reader.GetOrdinal(propertyNameColumname)) && !reader.IsDBNull(reader.GetOrdinal(propertyDisplayOrdercolumn)))
                                            propertyDefinitions.Add(new LicensePlatePropertyDefinition() { ColumnIndex = i, Name = reader.GetString(reader.GetOrdinal(propertyNameColumname)), DisplayOrder = reader.GetInt16(reader.GetOrdinal(propertyDisplayOrdercolumn)) });
                                    }

                                    // TriggerEvents holds the XML that FQIDsToXml wrote, with an
                                    // FQIDs root and one FQID element per event; XmlToFQIDs
                                    // rebuilds the FQID array from it.
                                    licensePlateLists.Add(new LicensePlateList() { Name = name, Id = id, PropertyDefinitions = propertyDefinitions.ToArray(), TriggerEvents = XmlToFQIDs(triggerEvents) });
                                }
                            }
                            // Returning inside the using blocks still disposes the reader, the
                            // command and the connection before the array reaches the caller.
                            return licensePlateLists.ToArray();
                        }
                    }
                    else
                    {
                        EnvironmentManager.Instance.Log(true, "LPR.LookupQueryHandler.GetLicensePlateLists", String.Format(CultureInfo.InvariantCulture, "Failed to get license plate lists. Sql connection failed to open."));
                        throw new DbHandlerException("Failed to get license plate lists. Sql connection failed to open.");
                    }
                }
            }
            catch (System.Data.SqlClient.SqlException e)
            {
                // Each catch logs the message and wraps the cause in DbHandlerException as the
                // inner exception, so callers handle one exception type.
                EnvironmentManager.Instance.Log(true, "LPR.LookupQueryHandler.GetLicensePlateLists", String.Format(CultureInfo.InvariantCulture, "Failed to get license plate lists. Exception: {0}", e.Message));
                throw new DbHandlerException("Failed to get license plate lists. Sql exception.", e);
            }
            catch (System.InvalidOperationException e)
            {
                EnvironmentManager.Instance.Log(true, "LPR.LookupQueryHandler.GetLicensePlateLists", String.Format(CultureInfo.InvariantCulture, "Failed to get license plate lists. Exception: {0}", e.Message));
                throw new DbHandlerException("Failed to get license plate lists. Invalid operation exception.", e);
            }
            catch (System.Configuration.ConfigurationException e)
            {
                EnvironmentManager.Instance.Log(true, "LPR.LookupQueryHandler.GetLicensePlateLists", String.Format(CultureInfo.InvariantCulture, "Failed to get license plate lists. Exception: {0}", e.Message));
                throw new DbHandlerException("Failed to get license plate lists. Configration exception.", e);
            }
            catch (DatabaseNotInitializedException)
            {
                // This exception is not passed on as the inner exception; only the message records
                // what happened.
                EnvironmentManager.Instance.Log(true, "LPR.LookupQueryHandler.GetLicensePlateLists", String.Format(CultureInfo.InvariantCulture, "Failed to get license plate lists. Database not initialized."));
                throw new DbHandlerException("Failed to get license plate lists. Database not initialized.");
            }
        }

        /// <summary>
        /// Adds a license plate lists.
        /// </summary>
        public void AddLicensePlateList(Guid id, string name)
        {
            // Both checks run before the try, so their DbHandlerException goes straight to the
            // caller without the catch blocks. Guid.Empty is refused as an id.
            if (id == Guid.Empty)
            {
                EnvironmentManager.Instance.Log(true, "LPR.ListQueryHandler.AddLicensePlateList", String.Format(CultureInfo.InvariantCulture, "Failed to add license plate list. License plate list id is empty."));
                throw new DbHandlerException("License plate list id is empty. List is not added");
            }

            // Null and "" are refused, but a name made only of spaces passes to the procedure.
            if (string.IsNullOrEmpty(name))
            {
                EnvironmentManager.Instance.Log(true, "LPR.ListQueryHandler.AddLicensePlateList", String.Format(CultureInfo.InvariantCulture, "Failed to add license plate list. License plat list name is null or empty."));
                throw new DbHandlerException("License plat list name is null or empty. List is not added");
            }

            try
            {
                using (SqlConnection connection = _databaseManager.CreateConnection())
                {
                    connection.Open();

                    if (connection.State != ConnectionState.Broken && connection.State != ConnectionState.Closed)
                    {
                        using (SqlCommand command = new SqlCommand("[LPR].[AddList]", connection))
                        {
                            command.CommandType = CommandType.StoredProcedure;

                            // Parameters are added in the same order the procedure expects: @id as
                            // uniqueidentifier, then @name declared as nvarchar(110).
                            SqlParameter[] parameters = new SqlParameter[] {
                                new SqlParameter("@id", SqlDbType.UniqueIdentifier),
                                new SqlParameter("@name", SqlDbType.NVarChar, 110),
                            };

                            parameters[0].Value = id;
                            parameters[1].Value = name;

                            command.Parameters.AddRange(parameters);

                            command.ExecuteNonQuery();
                        }
                    }
                    else
                    {
                        EnvironmentManager.Instance.Log(true, "LPR.ListQueryHandler.AddLicensePlateList", String.Format(CultureInfo.InvariantCulture, "Failed to add license plate list. Sql connection failed to open."));
                        throw new DbHandlerException("Failed add license plate list. Sql connection failed to open.");
                    }
                }
            }
            catch (System.Data.SqlClient.SqlException e)
            {
                EnvironmentManager.Instance.Log(true, "LPR.ListQueryHandler.AddLicensePlateList", String.Format(CultureInfo.InvariantCulture, "Failed to add license plate list. Exception: {0}", e.Message));
                throw new DbHandlerException("Failed add license plate list. Sql exception.", e);
            }
            catch (System.InvalidOperationException e)
            {
                EnvironmentManager.Instance.Log(true, "LPR.ListQueryHandler.AddLicensePlateList", String.Format(CultureInfo.InvariantCulture, "Failed to add license plate list. Exception: {0}", e.Message));
                throw new DbHandlerException("Failed add license plate list. Invalid operation exception.", e);
            }
            catch (System.Configuration.ConfigurationException e)
            {
                EnvironmentManager.Instance.Log(true, "LPR.ListQueryHandler.AddLicensePlateList", String.Format(CultureInfo.InvariantCulture, "Failed to add license plate list. Exception: {0}", e.Message));
                throw new DbHandlerException("Failed add license plate list. Configration exception.", e);
            }
            catch (DatabaseNotInitializedException)
            {
                EnvironmentManager.Instance.Log(true, "LPR.ListQueryHandler.AddLicensePlateList", String.Format(CultureInfo.InvariantCulture, "Failed to add license plate list. Database not initialized."));
                throw new DbHandlerException("Failed to add license plate list. Database not initialized.");
            }
        }

        /// <summary>
        /// Adds the unregistered license plate list
        /// </summary>
        public static void AddUnregisteredLicensePlateList(SqlConnection connection)
        {
            // The connection is neither opened nor disposed here; the caller owns it and must have
            // opened it before the call.
            if (connection == null)
            {
                EnvironmentManager.Instance.Log(true, "LPR.ListQueryHandler.AddUnregisteredLicensePlateList", String.Format(CultureInfo.InvariantCulture, "Failed to add unregistered license plate list. Sql connection was null."));
                throw new DbHandlerException("Failed to add unregistered license plate list. Sql connection was null.");
            }

            try
            {
                // Only the connection state is checked, because this method never calls Open.
                if (connection.State != ConnectionState.Broken && connection.State != ConnectionState.Closed)
                {
                    using (SqlCommand command = new SqlCommand("[LPR].[AddUnregisteredList]", connection))
                    {
                        command.CommandType = CommandType.StoredProcedure;

                        SqlParameter[] parameters = new SqlParameter[] {
                            new SqlParameter("@id", SqlDbType.UniqueIdentifier),
                            new SqlParameter("@name", SqlDbType.NVarChar, 110),
                        };

                        // A fixed id from Constants and the English resource text as the name, so
                        // the same list id and name are sent on every call whatever the UI
                        // culture.
                        parameters[0].Value = Constants.UnregisteredPlateId;
                        parameters[1].Value = _unregistredMessage;

                        command.Parameters.AddRange(parameters);

                        command.ExecuteNonQuery();
                    }
                }
                else
                {
                    EnvironmentManager.Instance.Log(true, "LPR.ListQueryHandler.AddUnregisteredLicensePlateList", String.Format(CultureInfo.InvariantCulture, "Failed to add unregistered license plate list. Sql connection failed to open."));
                    throw new DbHandlerException("Failed to add unregistered license plate list. Sql connection failed to open.");
                }
            }
            catch (System.Data.SqlClient.SqlException e)
            {
                // Only the three exception types below are wrapped here, and each is logged first;
                // the inner exception keeps the original cause.
                EnvironmentManager.Instance.Log(true, "LPR.ListQueryHandler.AddUnregisteredLicensePlateList", String.Format(CultureInfo.InvariantCulture, "Failed to add unregistered license plate list. Exception: {0}", e.Message));
                throw new DbHandlerException("Failed to add unregistered license plate list. Sql exception.", e);
            }
            catch (System.InvalidOperationException e)
            {
                EnvironmentManager.Instance.Log(true, "LPR.ListQueryHandler.AddUnregisteredLicensePlateList", String.Format(CultureInfo.InvariantCulture, "Failed to add unregistered license plate list. Exception: {0}", e.Message));
                throw new DbHandlerException("Failed to add unregistered license plate list. Invalid operation exception.", e);
            }
            catch (System.Configuration.ConfigurationException e)
            {
                EnvironmentManager.Instance.Log(true, "LPR.ListQueryHandler.AddUnregisteredLicensePlateList", String.Format(CultureInfo.InvariantCulture, "Failed to add unregistered license plate list. Exception: {0}", e.Message));
                throw new DbHandlerException("Failed to add unregistered license plate list. Configration exception.", e);
            }
        }

        /// <summary>
        /// Deletes the license plate lists.
        /// </summary>
        public void DeleteLicensePlateLists(Guid[] ids)
        {
            try
            {
                // Builds the XML sent as @listIds, one Id element per entry. Example: two ids give
                // <Ids><Id>first</Id><Id>second</Id></Ids>, and an empty array gives <Ids></Ids>.
                // The ids array must not be null, because foreach reads it before any connection
                // opens.
                StringBuilder idList = new StringBuilder("<Ids>");

                foreach (Guid id in ids)
                {
                    idList.Append("<Id>");
                    // Guid.ToString uses the hyphenated 32-digit form, which holds only hex digits
                    // and hyphens, so the text needs no XML escaping.
                    idList.Append(id.ToString());
                    idList.Append("</Id>");
                }
                idList.Append("</Ids>");

                using (SqlConnection connection = _databaseManager.CreateConnection())
                {
                    connection.Open();

                    if (connection.State != ConnectionState.Broken && connection.State != ConnectionState.Closed)
                    {
                        using (SqlCommand command = new SqlCommand("[LPR].[DeleteLists]", connection))
                        {
                            command.CommandType = CommandType.StoredProcedure;

                            SqlParameter[] parameters = new SqlParameter[] {
                                new SqlParameter("@listIds", SqlDbType.Xml) };

                            // The string is sent as SqlDbType.Xml, so the server parses it as XML
                            // before the procedure reads the ids.
                            parameters[0].Value = idList.ToString();

                            command.Parameters.AddRange(parameters);

                            command.ExecuteNonQuery();
                        }
                    }
                    else
                    {
                        EnvironmentManager.Instance.Log(true, "LPR.ListQueryHandler.DeleteLicensePlateLists", String.Format(CultureInfo.InvariantCulture, "Failed to delete license plate lists. Sql connection failed to open."));
                        throw new DbHandlerException("Failed to delete license plate lists. Sql connection failed to open.");
                    }
                }
            }
            catch (System.Data.SqlClient.SqlException e)
            {
                EnvironmentManager.Instance.Log(true, "LPR.ListQueryHandler.DeleteLicensePlateLists", String.Format(CultureInfo.InvariantCulture, "Failed to delete license plate lists. Exception: {0}", e.Message));
                throw new DbHandlerException("Failed to delete license plate lists. Sql exception.", e);
            }
            catch (System.InvalidOperationException e)
            {
                EnvironmentManager.Instance.Log(true, "LPR.ListQueryHandler.DeleteLicensePlateLists", String.Format(CultureInfo.InvariantCulture, "Failed to delete license plate lists. Exception: {0}", e.Message));
                throw new DbHandlerException("Failed to delete license plate lists. Invalid operation exception.", e);
            }
            catch (System.Configuration.ConfigurationException e)
            {
                EnvironmentManager.Instance.Log(true, "LPR.ListQueryHandler.DeleteLicensePlateLists", String.Format(CultureInfo.InvariantCulture, "Failed to delete license plate lists. Exception: {0}", e.Message));
                throw new DbHandlerException("Failed to delete license plate lists. Configration exception.", e);
            }
            catch (DatabaseNotInitializedException)
            {
                EnvironmentManager.Instance.Log(true, "LPR.ListQueryHandler.DeleteLicensePlateLists", String.Format(CultureInfo.InvariantCulture, "Failed to delete license plate lists. Database not initialized."));
                throw new DbHandlerException("Failed to delete license plate lists. Database not initialized.");
            }
        }

        /// <summary>
        /// Renames a license plate list.
        /// </summary>
        public void RenameLicensePlateList(Guid id, string name)
        {
            // Unlike AddLicensePlateList, the id and name are not checked here; whatever is passed
            // is sent to [LPR].[RenameList] as it is.
            try
            {
                using (SqlConnection connection = _databaseManager.CreateConnection())
                {
                    connection.Open();

                    if (connection.State != ConnectionState.Broken && connection.State != ConnectionState.Closed)
                    {
                        using (SqlCommand command = new SqlCommand("[LPR].[RenameList]", connection))
                        {
                            command.CommandType = CommandType.StoredProcedure;

                            SqlParameter[] parameters = new SqlParameter[] {
                                new SqlParameter("@id", SqlDbType.UniqueIdentifier),
                                new SqlParameter("@name", SqlDbType.NVarChar, 110),
                            };

                            parameters[0].Value = id;
                            parameters[1].Value = name;

                            command.Parameters.AddRange(parameters);

                            command.ExecuteNonQuery();
                        }
                    }
                    else
                    {
                        EnvironmentManager.Instance.Log(true, "LPR.ListQueryHandler.RenameLicensePlateList", String.Format(CultureInfo.InvariantCulture, "Failed to rename license plate list. Sql connection failed to open."));
                        throw new DbHandlerException("Failed to rename license plate list. Sql connection failed to open.");
                    }
                }
            }
            catch (System.Data.SqlClient.SqlException e)
            {
                EnvironmentManager.Instance.Log(true, "LPR.ListQueryHandler.RenameLicensePlateList", String.Format(CultureInfo.InvariantCulture, "Failed to rename license plate list. Exception: {0}", e.Message));
                throw new DbHandlerException("Failed to rename license plate list. Sql exception.", e);
            }
            catch (System.InvalidOperationException e)
            {
                EnvironmentManager.Instance.Log(true, "LPR.ListQueryHandler.RenameLicensePlateList", String.Format(CultureInfo.InvariantCulture, "Failed to rename license plate list. Exception: {0}", e.Message));
                throw new DbHandlerException("Failed to rename license plate list. Invalid operation exception.", e);
            }
            catch (System.Configuration.ConfigurationException e)
            {
                EnvironmentManager.Instance.Log(true, "LPR.ListQueryHandler.RenameLicensePlateList", String.Format(CultureInfo.InvariantCulture, "Failed to rename license plate list. Exception: {0}", e.Message));
                throw new DbHandlerException("Failed to rename license plate list. Configration exception.", e);
            }
            catch (DatabaseNotInitializedException)
            {
                EnvironmentManager.Instance.Log(true, "LPR.ListQueryHandler.RenameLicensePlateList", String.Format(CultureInfo.InvariantCulture, "Failed to rename license plate list. Database not initialized."));
                throw new DbHandlerException("Failed to rename license plate list. Database not initialized.");
            }
        }

        /// <summary>
        /// Modifies a license plate list
        /// </summary>
        public void ModifyLicensePlateList(Guid id, string name, LicensePlatePropertyDefinition[] propertyDefinitions, FQID[] triggerEvents)
        {
            try
            {
                using (SqlConnection connection = _databaseManager.CreateConnection())
                {
                    connection.Open();

                    if (connection.State != ConnectionState.Broken && connection.State != ConnectionState.Closed)
                    {
                        // Before the parameters are built, propertyDefinitions is searched once
                        // for each slot 0 to 4. A definition whose ColumnIndex is outside 0 to 4
                        // is ignored, and if two share an index, only the first one counts. The
                        // array must not be null, because FirstOrDefault throws on a null source.
                        using (SqlCommand command = new SqlCommand("[LPR].[ModifyList]", connection))
                        {
                            // initialize
                            var prop1 = propertyDefinitions.FirstOrDefault(x => x.ColumnIndex == 0);
                            var prop2 = propertyDefinitions.FirstOrDefault(x => x.ColumnIndex == 1);
                            var prop3 = propertyDefinitions.FirstOrDefault(x => x.ColumnIndex == 2);
                            var prop4 = propertyDefinitions.FirstOrDefault(x => x.ColumnIndex == 3);
                            var prop5 = propertyDefinitions.FirstOrDefault(x => x.ColumnIndex == 4);


                            command.CommandType = CommandType.StoredProcedure;

                            // A size of -1 declares nvarchar(max) for the trigger XML and the
                            // property names, while the list name stays nvarchar(110) as in Add
                            // and Rename. The display orders are smallint, matching the columns
                            // read in GetLicensePlateLists.
                            SqlParameter[] parameters = new SqlParameter[] {
                                new SqlParameter("@id", SqlDbType.UniqueIdentifier),
                                new SqlParameter("@name", SqlDbType.NVarChar, 110),
                                new SqlParameter("@triggerEvents", SqlDbType.NVarChar, -1),
                                new SqlParameter("@property1Name", SqlDbType.NVarChar, -1),
                                new SqlParameter("@property2Name", SqlDbType.NVarChar, -1),
                                new SqlParameter("@property3Name", SqlDbType.NVarChar, -1),
                                new SqlParameter("@property4Name", SqlDbType.NVarChar, -1),
                                new SqlParameter("@property5Name", SqlDbType.NVarChar, -1),
                                new SqlParameter("@property1DisplayOrder", SqlDbType.SmallInt),
                                new SqlParameter("@property2DisplayOrder", SqlDbType.SmallInt),
                                new SqlParameter("@property3DisplayOrder", SqlDbType.SmallInt),
                                new SqlParameter("@property4DisplayOrder", SqlDbType.SmallInt),
                                new SqlParameter("@property5DisplayOrder", SqlDbType.SmallInt),
                            };

                            parameters[0].Value = id;
                            parameters[1].Value = name;
                            // triggerEvents must not be null, because FQIDsToXml loops over it. An
                            // empty array still sends an FQIDs root element with no children.
                            parameters[2].Value = FQIDsToXml(triggerEvents);
                            // A slot with no definition sends DBNull for both its name and its
                            // display order. GetLicensePlateLists skips such a slot when reading,
                            // so a slot left out here is missing from the next read.
                            parameters[3].Value = prop1 == null ? DBNull.Value : (object)prop1.Name;
                            parameters[4].Value = prop2 == null ? DBNull.Value : (object)prop2.Name;
                            parameters[5].Value = prop3 == null ? DBNull.Value : (object)prop3.Name;
                            parameters[6].Value = prop4 == null ? DBNull.Value : (object)prop4.Name;
                            parameters[7].Value = prop5 == null ? DBNull.Value : (object)prop5.Name;
                            // DisplayOrder is cast to short to match the SmallInt parameter type;
                            // the boxed short is what the parameter carries.
                            parameters[8].Value = prop1 == null ? DBNull.Value : (object)(short)prop1.DisplayOrder;
                            parameters[9].Value = prop2 == null ? DBNull.Value : (object)(short)prop2.DisplayOrder;
                            parameters[10].Value = prop3 == null ? DBNull.Value : (object)(short)prop3.DisplayOrder;
                            parameters[11].Value = prop4 == null ? DBNull.Value : (object)(short)prop4.DisplayOrder;
                            parameters[12].Value = prop5 == null ? DBNull.Value : (object)(short)prop5.DisplayOrder;



                            command.Parameters.AddRange(parameters);

                            command.ExecuteNonQuery();
                        }
                    }
                    else
                    {
                        EnvironmentManager.Instance.Log(true, "LPR.ListQueryHandler.ModifyLicensePlateList", String.Format(CultureInfo.InvariantCulture, "Failed to modify license plate list. Sql connection failed to open."));
                        throw new DbHandlerException("Failed modify License plate list. Sql connection failed to open");
                    }
                }
            }
            catch (System.Data.SqlClient.SqlException e)
            {
                EnvironmentManager.Instance.Log(true, "LPR.ListQueryHandler.ModifyLicensePlateList", String.Format(CultureInfo.InvariantCulture, "Failed to modify license plate list. Exception: {0}", e.Message));
                throw new DbHandlerException("Failed to modify license plate list. Sql exception.", e);
            }
            catch (System.InvalidOperationException e)
            {
                EnvironmentManager.Instance.Log(true, "LPR.ListQueryHandler.ModifyLicensePlateList", String.Format(CultureInfo.InvariantCulture, "Failed to modify license plate list. Exception: {0}", e.Message));
                throw new DbHandlerException("Failed to modify license plate list. Invalid operation exception.", e);
            }
            catch (System.Configuration.ConfigurationException e)
            {
                EnvironmentManager.Instance.Log(true, "LPR.ListQueryHandler.ModifyLicensePlateList", String.Format(CultureInfo.InvariantCulture, "Failed to modify license plate list. Exception: {0}", e.Message));
                throw new DbHandlerException("Failed to modify license plate list. Configration exception.", e);
            }
            catch (DatabaseNotInitializedException)
            {
                EnvironmentManager.Instance.Log(true, "LPR.ListQueryHandler.ModifyLicensePlateList", String.Format(CultureInfo.InvariantCulture, "Failed to modify license plate list. Database not initialized."));
                throw new DbHandlerException("Failed to modify license plate list. Database not initialized.");
            }
        }

        /// <summary>
        /// Converts the FQID array to an xml string
        /// </summary>
        private static string FQIDsToXml(FQID[] fqids)
        {
            // The XmlWriter writes into this StringBuilder. With default settings, it also writes
            // an XML declaration before the FQIDs root.
            StringBuilder xml = new StringBuilder();
            using (XmlWriter xmlWriter = XmlWriter.Create(xml))
            {
                xmlWriter.WriteStartElement("FQIDs");

                foreach (FQID fqid in fqids)
                {
                    // Each FQID writes its own XML into the open FQIDs element. XmlToFQIDs later
                    // selects FQIDs/FQID, so each serialized FQID must be an element named FQID
                    // for the round trip to restore it.
                    fqid.Serialize(xmlWriter);
                }

                xmlWriter.WriteEndElement();
                // Flush moves any buffered output into the StringBuilder, so the text is complete
                // when ToString is read after the writer is disposed.
                xmlWriter.Flush();
            }
            return xml.ToString();
        }

        /// <summary>
        /// Converts an xml string to a FQID array
        /// </summary>
        private static FQID[] XmlToFQIDs(string xml)
        {
            // Stays empty for null or "" input, so a list with no stored trigger events gets an
            // empty array rather than null.
            List<FQID> fqids = new List<FQID>();

            if (!string.IsNullOrEmpty(xml))
            {
                XmlDocument xmlDocument = new XmlDocument();
                // With no resolver, LoadXml does not fetch external resources such as DTDs while
                // parsing the stored text.
                xmlDocument.XmlResolver = null;

                // Text that is not well-formed XML makes LoadXml throw XmlException, which none of
                // the catch blocks in GetLicensePlateLists wrap.
                xmlDocument.LoadXml(xml);
                // The path is relative to the document, so it matches only FQID elements that are
                // direct children of an FQIDs root; FQID elements anywhere else are skipped.
                XmlNodeList nodes = xmlDocument.SelectNodes(@"FQIDs/FQID");

                foreach (XmlNode node in nodes)
                {
                    // Each FQID is rebuilt from its element's full markup, tag included, through
                    // the FQID constructor that takes an XML string.
                    fqids.Add(new FQID(node.OuterXml));
                }
            }

            return fqids.ToArray();
        }
    }
}
