/*
 * Maps plate-list operations onto stored procedures in the LPR schema: add, add wildcard, delete,
 * clear, page through and count plates for a list identified by a Guid. Writes send plates as one
 * XML document built in a MemoryStream and wrapped in SqlXml. Plate strings have '?' rewritten as
 * '_' on the way in, and GetLicensePlates turns '_' back into '?' on the way out. Each call opens
 * its own connection from the shared DatabaseManager and reads back an output parameter or a
 * result set. SQL, invalid-operation, configuration and not-initialized failures are logged and
 * rethrown as DbHandlerException. The manager is the only state, so calls can come in any order.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.LPR.Plugin.DB;
using VideoOS.LPR.Plugin.DB.Exceptions;
using VideoOS.Platform;

namespace VideoOS.LPR.Plugin.PlateLists.DB.QueryHandlers
{
    /// <summary>
    /// Class for adding or removing license plates.
    /// </summary>
    public class PlateQueryHandler
    {
        #region Operations


        /// <summary>
        /// The only dependency. Each operation calls CreateConnection on it, so no connection is
        /// held between calls.
        /// </summary>
        private VideoOS.LPR.Plugin.DB.DatabaseManager _databaseManager;

        /// <summary>
        /// Initializes a new instance of <see cref="PlateQueryHandler"/> class.
        /// </summary>
        /// <param name="databaseManager"></param>
        public PlateQueryHandler(DatabaseManager databaseManager)
        {
            // The manager is stored without a check. A null value only shows up when an operation
            // first calls CreateConnection.
            _databaseManager = databaseManager;
        }

        /// <summary>
        /// Adds a list of licensePlateInfos to the database.
        /// </summary>
        /// <param name="listId"></param>
        /// <param name="licensePlateInfos"></param>
        /// <returns></returns>
        /// <exception cref="DbHandlerException"></exception>
        public int AddLicensePlates(Guid listId, LicensePlateInfo[] licensePlateInfos)
        {
            // Each exception type caught below is logged with the tag
            // "LPR.PlateQueryHandler.AddLicensePlatesAsync" and rethrown as DbHandlerException, so
            // callers deal with one failure type.
            try
            {
                // A new connection is made for each call. The using block closes it on every path,
                // including the throw after the state check.
                using (SqlConnection connection = _databaseManager.CreateConnection())
                {
                    connection.Open();
                    // Open raises an exception when it cannot connect. This check also guards
                    // against a connection left Broken or Closed, which falls through to the
                    // log-and-throw below the block.
                    if (connection.State != ConnectionState.Broken && connection.State != ConnectionState.Closed)
                    {
                        using (SqlCommand command = new SqlCommand("[LPR].[AddOrUpdatePlates]", connection))
                        {
                            // The XML is written in full into memory before the command runs,
                            // because the SqlXml value for @plateInfos is built from this stream.
                            using (System.IO.Stream sqlXmlStream = new MemoryStream())
                            {
                                // Each registration number has '?' turned into '_', and at most
                                // five properties per plate are written as Prop1..Prop5 elements.
                                WriteLicensePlateInfosXml(sqlXmlStream, licensePlateInfos);

                                command.CommandType = CommandType.StoredProcedure;

                                // Order matters: the result is read back by position as
                                // sqlParameters[2]. Putting a parameter before @inserted would
                                // shift that index.
                                SqlParameter[] sqlParameters = new[]
                                {
                                    new SqlParameter("@listId", SqlDbType.UniqueIdentifier) { Value = listId },
                                    new SqlParameter("@plateInfos", SqlDbType.Xml) { Value = new System.Data.SqlTypes.SqlXml(sqlXmlStream)},
                                    new SqlParameter("@inserted", SqlDbType.Int) { Direction = ParameterDirection.Output }
                                };

                                command.Parameters.AddRange(sqlParameters);

                                // Output parameters are only filled once execution completes, so
                                // the read on the next line has to come after this call.
                                command.ExecuteNonQuery();
                                // Example: if the procedure sets @inserted to 3, this method
                                // returns 3.
                                return (int)sqlParameters[2].Value;
                            }
                        }
                    }
                    // Reached only when the connection state check fails after Open.
                    EnvironmentManager.Instance.Log(true, "LPR.PlateQueryHandler.AddLicensePlatesAsync", string.Format(CultureInfo.InvariantCulture, "Failed to add license plates. Sql connection failed to open."));
                    throw new DbHandlerException("Failed to add license plates. Sql connection failed to open.");
                }
            }
            catch (SqlException ex)
            {
                EnvironmentManager.Instance.Log(true, "LPR.PlateQueryHandler.AddLicensePlatesAsync", string.Format(CultureInfo.InvariantCulture, "Failed to add license plates. Exception: {0}", ex.Message));
                throw new DbHandlerException("Failed to add license plates. Sql exception.");
            }
            catch (InvalidOperationException ioEx)
            {
                EnvironmentManager.Instance.Log(true, "LPR.PlateQueryHandler.AddLicensePlatesAsync", string.Format(CultureInfo.InvariantCulture, "Failed to add license plates. Exception: {0}", ioEx.Message));
                throw new DbHandlerException("Failed to add license plates. Invalid operation exception.", ioEx);
            }
            catch (ConfigurationException confEx)
            {
                EnvironmentManager.Instance.Log(true, "LPR.PlateQueryHandler.AddLicensePlatesAsync", string.Format(CultureInfo.InvariantCulture, "Failed to add license plates. Exception: {0}", confEx.Message));
                throw new DbHandlerException("Failed to add license plates. Configration exception.", confEx);
            }
            catch (DatabaseNotInitializedException)
            {
                EnvironmentManager.Instance.Log(true, "LPR.PlateQueryHandler.AddLicensePlatesAsync", string.Format(CultureInfo.InvariantCulture, "Failed to add license plates. Database not initialized."));
                throw new DbHandlerException("Failed to add license plates. Database not initialized.");
            }
        }

        /// <summary>
        /// Adds a list of wildcard licensePlateInfos to the database.
        /// </summary>
        /// <param name="listId"></param>
        /// <param name="licensePlateInfos"></param>
        /// <returns></returns>
        /// <exception cref="DbHandlerException"></exception>
        public int AddWildcardLicensePlates(Guid listId, LicensePlateInfo[] licensePlateInfos)
        {
            // Follows the same steps as AddLicensePlates but calls the wildcard procedure. The
            // shared XML writer sends "AB?12" as "AB_12", the pattern form SQL Server LIKE uses.
            try
            {
                using (SqlConnection connection = _databaseManager.CreateConnection())
                {
                    connection.Open();
                    if (connection.State != ConnectionState.Broken && connection.State != ConnectionState.Closed)
                    {
                        // Only the procedure name differs from AddLicensePlates. The parameters
                        // and the XML shape are the same.
                        using (SqlCommand command = new SqlCommand("[LPR].[AddOrUpdateWildcardPlates]", connection))
                        {
                            using (System.IO.Stream sqlXmlStream = new MemoryStream())
                            {
                                WriteLicensePlateInfosXml(sqlXmlStream, licensePlateInfos);

                                command.CommandType = CommandType.StoredProcedure;

                                SqlParameter[] sqlParameters = new[]
                                {
                                    new SqlParameter("@listId", SqlDbType.UniqueIdentifier) { Value = listId },
                                    new SqlParameter("@plateInfos", SqlDbType.Xml) { Value = new System.Data.SqlTypes.SqlXml(sqlXmlStream)},
                                    new SqlParameter("@inserted", SqlDbType.Int) { Direction = ParameterDirection.Output }
                                };

                                command.Parameters.AddRange(sqlParameters);

                                command.ExecuteNonQuery();
                                // Index 2 is @inserted, as set by the wildcard procedure.
                                return (int)sqlParameters[2].Value;
                            }
                        }
                    }
                    EnvironmentManager.Instance.Log(true, "LPR.PlateQueryHandler.AddWildcardLicensePlates", string.Format(CultureInfo.InvariantCulture, "Failed to add wildcard license plates. Sql connection failed to open."));
                    throw new DbHandlerException("Failed to add wildcard license plates. Sql connection failed to open.");
                }
            }
            catch (SqlException ex)
            {
                EnvironmentManager.Instance.Log(true, "LPR.PlateQueryHandler.AddWildcardLicensePlates", string.Format(CultureInfo.InvariantCulture, "Failed to add wildcard license plates. Exception: {0}", ex.Message));
                throw new DbHandlerException("Failed to add wildcard license plates. Sql exception.", ex);
            }
            catch (InvalidOperationException ioEx)
            {
                EnvironmentManager.Instance.Log(true, "LPR.PlateQueryHandler.AddWildcardLicensePlates", string.Format(CultureInfo.InvariantCulture, "Failed to add wildcard license plates. Exception: {0}", ioEx.Message));
                throw new DbHandlerException("Failed to add wildcard license plates. Invalid operation exception.", ioEx);
            }
            catch (ConfigurationException confEx)
            {
                EnvironmentManager.Instance.Log(true, "LPR.PlateQueryHandler.AddWildcardLicensePlates", string.Format(CultureInfo.InvariantCulture, "Failed to add wildcard license plates. Exception: {0}", confEx.Message));
                throw new DbHandlerException("Failed to add wildcard license plates. Configration exception.", confEx);
            }
            catch (DatabaseNotInitializedException)
            {
                EnvironmentManager.Instance.Log(true, "LPR.PlateQueryHandler.AddWildcardLicensePlates", string.Format(CultureInfo.InvariantCulture, "Failed to add wildcard license plates. Database not initialized."));
                throw new DbHandlerException("Failed to add wildcard license plates. Database not initialized.");
            }
        }

        public int DeleteLicensePlates(Guid id, string[] plates)
        {
            try
            {
                using (SqlConnection connection = _databaseManager.CreateConnection())
                {
                    connection.Open();
                    if (connection.State != ConnectionState.Broken && connection.State != ConnectionState.Closed)
                    {
                        using (SqlCommand command = new SqlCommand("[LPR].[DeletePlates]", connection))
                        {
                            using (System.IO.Stream sqlXmlStream = new MemoryStream())
                            {
                                // Uses the plain-string writer, because only registration numbers
                                // are passed here, without properties.
                                WriteLicensePlatesXml(sqlXmlStream, plates);

                                command.CommandType = CommandType.StoredProcedure;

                                // The list parameter is still named @listId, even though the
                                // method argument is called id.
                                SqlParameter[] sqlParameters = new[]
                                {
                                    new SqlParameter("@listId", SqlDbType.UniqueIdentifier) { Value = id },
                                    new SqlParameter("@plates", SqlDbType.Xml) { Value = new System.Data.SqlTypes.SqlXml(sqlXmlStream) },
                                    new SqlParameter("@deleted", SqlDbType.Int) { Direction = ParameterDirection.Output }
                                };

                                command.Parameters.AddRange(sqlParameters);

                                command.ExecuteNonQuery();
                                // @deleted is the third parameter and is read back by position.
                                return (int)sqlParameters[2].Value;
                            }
                        }
                    }
                    EnvironmentManager.Instance.Log(true, "LPR.PlateQueryHandler.DeleteLicensePlatesAsync", string.Format(CultureInfo.InvariantCulture, "Failed to delete license plates. Sql connection failed to open."));
                    throw new DbHandlerException("Failed to delete License plates. Sql connection failed to open");
                }
            }
            catch (SqlException ex)
            {
                EnvironmentManager.Instance.Log(true, "LPR.PlateQueryHandler.DeleteLicensePlatesAsync", string.Format(CultureInfo.InvariantCulture, "Failed to delete license plates. Exception: {0}", ex.Message));
                throw new DbHandlerException("Failed to delete license plates. Sql exception.", ex);
            }
            catch (InvalidOperationException ioEx)
            {
                EnvironmentManager.Instance.Log(true, "LPR.PlateQueryHandler.DeleteLicensePlatesAsync", string.Format(CultureInfo.InvariantCulture, "Failed to delete license plates. Exception: {0}", ioEx.Message));
                throw new DbHandlerException("Failed to delete license plates. Invalid operation exception.", ioEx);
            }
            catch (ConfigurationException confEx)
            {
                EnvironmentManager.Instance.Log(true, "LPR.PlateQueryHandler.DeleteLicensePlatesAsync", string.Format(CultureInfo.InvariantCulture, "Failed to delete license plates. Exception: {0}", confEx.Message));
                throw new DbHandlerException("Failed to delete license plates. Configration exception.", confEx);
            }
            catch (DatabaseNotInitializedException)
            {
                EnvironmentManager.Instance.Log(true, "LPR.PlateQueryHandler.DeleteLicensePlatesAsync", string.Format(CultureInfo.InvariantCulture, "Failed to delete license plates. Database not initialized."));
                throw new DbHandlerException("Failed to delete license plates. Database not initialized.");
            }
        }

        public int ClearLicensePlates(Guid id)
        {
            try
            {
                using (SqlConnection connection = _databaseManager.CreateConnection())
                {
                    connection.Open();
                    if (connection.State != ConnectionState.Broken && connection.State != ConnectionState.Closed)
                    {
                        using (SqlCommand command = new SqlCommand("[LPR].[ClearPlates]", connection))
                        {
                            using (System.IO.Stream sqlXmlStream = new MemoryStream())
                            {
                                command.CommandType = CommandType.StoredProcedure;

                                SqlParameter[] sqlParameters = new[]
                                {
                                    new SqlParameter("@listId", SqlDbType.UniqueIdentifier) { Value = id },
                                    new SqlParameter("@deleted", SqlDbType.Int) { Direction = ParameterDirection.Output }
                                };

                                command.Parameters.AddRange(sqlParameters);

                                command.ExecuteNonQuery();
                                // With only two parameters, the output is at index 1, not at index
                                // 2 as in the other methods.
                                return (int)sqlParameters[1].Value;
                            }
                        }
                    }
                    EnvironmentManager.Instance.Log(true, "LPR.PlateQueryHandler.ClearLicensePlatesAsync", string.Format(CultureInfo.InvariantCulture, "Failed to clear license plates. Sql connection failed to open."));
                    throw new DbHandlerException("Failed to clear License plates. Sql connection failed to open");
                }
            }
            catch (SqlException ex)
            {
                EnvironmentManager.Instance.Log(true, "LPR.PlateQueryHandler.ClearLicensePlatesAsync", string.Format(CultureInfo.InvariantCulture, "Failed to clear license plates. Exception: {0}", ex.Message));
                throw new DbHandlerException("Failed to clear license plates. Sql exception.", ex);
            }
            catch (InvalidOperationException ioEx)
            {
                EnvironmentManager.Instance.Log(true, "LPR.PlateQueryHandler.ClearLicensePlatesAsync", string.Format(CultureInfo.InvariantCulture, "Failed to clear license plates. Exception: {0}", ioEx.Message));
                throw new DbHandlerException("Failed to clear license plates. Invalid operation exception.", ioEx);
            }
            catch (ConfigurationException confEx)
            {
                EnvironmentManager.Instance.Log(true, "LPR.PlateQueryHandler.ClearLicensePlatesAsync", string.Format(CultureInfo.InvariantCulture, "Failed to clear license plates. Exception: {0}", confEx.Message));
                throw new DbHandlerException("Failed to clear license plates. Configration exception.", confEx);
            }
            catch (DatabaseNotInitializedException)
            {
                EnvironmentManager.Instance.Log(true, "LPR.PlateQueryHandler.ClearLicensePlatesAsync", string.Format(CultureInfo.InvariantCulture, "Failed to clear license plates. Database not initialized."));
                throw new DbHandlerException("Failed to clear license plates. Database not initialized.");
            }
        }

        public LicensePlateInfo[] GetLicensePlates(Guid listId, int startIndex, int count, string searchFilter)
        {
            // Converted before the try block. For example, "AB?" becomes "AB_%", while null or
            // empty input comes back unchanged and is sent as null below.
            searchFilter = ToDatabaseWildCards(searchFilter, true);
            try
            {
                using (SqlConnection connection = _databaseManager.CreateConnection())
                {
                    connection.Open();
                    if (connection.State != ConnectionState.Broken && connection.State != ConnectionState.Closed)
                    {
                        using (SqlCommand command = new SqlCommand("[LPR].[GetLicensePlates]", connection))
                        {
                            command.CommandType = CommandType.StoredProcedure;

                            // @filter is declared with size 50. An empty filter is passed as null
                            // rather than as an empty pattern.
                            SqlParameter[] sqlParameters = new[]
                            {
                                new SqlParameter("@listId", SqlDbType.UniqueIdentifier) { Value = listId },
                                new SqlParameter("@from", SqlDbType.Int) { Value = startIndex},
                                new SqlParameter("@count", SqlDbType.Int) { Value = count},
                                new SqlParameter("@filter", SqlDbType.NVarChar, 50) {Value = string.IsNullOrEmpty(searchFilter) ? null: searchFilter}
                            };

                            command.Parameters.AddRange(sqlParameters);

                            List<LicensePlateInfo> plateInfos = new List<LicensePlateInfo>();
                            // Rows are taken in the order the procedure returns them; nothing is
                            // sorted here.
                            using (SqlDataReader reader = command.ExecuteReader())
                            {
                                while (reader.Read())
                                {
                                    // Rows whose RegistrationNumber is NULL are skipped
                                    // completely, so the returned array can be shorter than the
                                    // number of rows read.
                                    if (!reader.IsDBNull(reader.GetOrdinal("RegistrationNumber")))
                                    {
                                        string registrationNumber = reader.GetString(reader.GetOrdinal("RegistrationNumber"));
                                        // Add properties up to max number of license plate properties
                                        List<LicensePlateProperty> properties = new List<LicensePlateProperty>();
                                        // Five matches the fixed Property1..Property5 column pairs
                                        // and the Take(5) limit in WriteLicensePlateInfosXml.
                                        for (int i = 0; i < 5; i++)
                                        {
                                            // Example: i = 0 reads the columns Property1Name and
                                            // Property1 and gives ColumnIndex 0.
                                            // WriteLicensePlateInfosXml writes that same index as
                                            // Prop1, so indices survive a round trip.
                                            string propertyNameName = string.Format(CultureInfo.InvariantCulture, "Property{0}Name", i + 1);
                                            string propertyValueName = string.Format(CultureInfo.InvariantCulture, "Property{0}", i + 1);
                                            // A mandatory license plate property will have a name even if it is empty (for instance Country)
                                            if (!reader.IsDBNull(reader.GetOrdinal(propertyNameName)))
                                            {
                                                // Add the property, with an empty value if no value exists
                                                string value = !reader.IsDBNull(reader.GetOrdinal(propertyValueName)) ? reader.GetString(reader.GetOrdinal(propertyValueName)) : string.Empty;
                                                // A slot whose name column is NULL is left out, so
                                                // ColumnIndex values can have gaps, for example 0
                                                // and 2 without 1.
                                                properties.Add(new LicensePlateProperty() { ColumnIndex = i, Value = value });
                                            }
                                        }

                                        // The stored "AB_1" is returned as "AB?1", which matches
                                        // the form callers passed in when adding.
                                        LicensePlateInfo plateInfo = new LicensePlateInfo()
                                        {
                                            LicensePlate = new LicensePlate { RegistrationNumber = FromDatabaseWildCards(registrationNumber) },
                                            Properties = properties.ToArray(),
                                        };

                                        plateInfos.Add(plateInfo);
                                    }
                                }
                            }
                            // A list with no matching rows gives an empty array, not null.
                            return plateInfos.ToArray();
                        }
                    }
                    EnvironmentManager.Instance.Log(true, "LPR.LookupQueryHandler.GetLicensePlates", string.Format(CultureInfo.InvariantCulture, "Failed to get license plates. Sql connection failed to open."));
                    throw new DbHandlerException("Failed to get license plates. Sql connection failed to open.");
                }
            }
            catch (SqlException ex)
            {
                EnvironmentManager.Instance.Log(true, "LPR.LookupQueryHandler.GetLicensePlates", string.Format(CultureInfo.InvariantCulture, "Failed to get license plates. Exception: {0}", ex.Message));
                throw new DbHandlerException("Failed to get license plates. Sql exception.", ex);
            }
            catch (InvalidOperationException ioEx)
            {
                EnvironmentManager.Instance.Log(true, "LPR.LookupQueryHandler.GetLicensePlates", string.Format(CultureInfo.InvariantCulture, "Failed to get license plates. Exception: {0}", ioEx.Message));
                throw new DbHandlerException("Failed to get license plates. Invalid operation exception.", ioEx);
            }
            catch (ConfigurationException confEx)
            {
                EnvironmentManager.Instance.Log(true, "LPR.LookupQueryHandler.GetLicensePlates", string.Format(CultureInfo.InvariantCulture, "Failed to get license plates. Exception: {0}", confEx.Message));
                throw new DbHandlerException("Failed to get license plates. Configration exception.", confEx);
            }
            catch (DatabaseNotInitializedException)
            {
                EnvironmentManager.Instance.Log(true, "LPR.LookupQueryHandler.GetLicensePlates", string.Format(CultureInfo.InvariantCulture, "Failed to get license plates. Database not initialized."));
                throw new DbHandlerException("Failed to get license plates. Database not initialized.");
            }
        }

        /// <summary>
        /// Counts the plates in listId that match searchFilter. It uses the same conversion as
        /// GetLicensePlates, so "AB" is sent as "AB%" and both methods agree on which plates match.
        /// </summary>
        public int GetLicensePlateCount(Guid listId, string searchFilter)
        {
            searchFilter = ToDatabaseWildCards(searchFilter, true);
            try
            {
                using (SqlConnection connection = _databaseManager.CreateConnection())
                {
                    connection.Open();
                    if (connection.State != ConnectionState.Broken && connection.State != ConnectionState.Closed)
                    {
                        // The list, filter and output parameters go to a separate count procedure;
                        // no rows are read.
                        using (SqlCommand command = new SqlCommand("[LPR].[GetLicensePlateCount]", connection))
                        {
                            command.CommandType = CommandType.StoredProcedure;

                            SqlParameter[] sqlParameters = new[]
                            {
                                new SqlParameter("@listId", SqlDbType.UniqueIdentifier) { Value = listId },
                                new SqlParameter("@filter", SqlDbType.NVarChar, 50) {Value = string.IsNullOrEmpty(searchFilter) ? null: searchFilter},
                                new SqlParameter("@count", SqlDbType.Int) { Direction = ParameterDirection.Output }
                            };

                            command.Parameters.AddRange(sqlParameters);

                            command.ExecuteNonQuery();
                            // Here @count is an output at index 2, whereas in GetLicensePlates
                            // @count is the input page size.
                            return (int)sqlParameters[2].Value;
                        }
                    }
                    EnvironmentManager.Instance.Log(true, "LPR.PlateQueryHandler.GetLicensePlateCount", string.Format(CultureInfo.InvariantCulture, "Failed to get license plate count. Sql connection failed to open."));
                    throw new DbHandlerException("Failed to get license plate count. Sql connection failed to open.");
                }
            }
            catch (SqlException ex)
            {
                EnvironmentManager.Instance.Log(true, "LPR.PlateQueryHandler.GetLicensePlateCount", string.Format(CultureInfo.InvariantCulture, "Failed to get license plate count. Exception: {0}", ex.Message));
                throw new DbHandlerException("Failed to get license plate count. Sql exception.", ex);
            }
            catch (InvalidOperationException ioEx)
            {
                EnvironmentManager.Instance.Log(true, "LPR.PlateQueryHandler.GetLicensePlateCount", string.Format(CultureInfo.InvariantCulture, "Failed to get license plate count. Exception: {0}", ioEx.Message));
                throw new DbHandlerException("Failed to get license plate count. Invalid operation exception.", ioEx);
            }
            catch (ConfigurationException confEx)
            {
                EnvironmentManager.Instance.Log(true, "LPR.PlateQueryHandler.GetLicensePlateCount", string.Format(CultureInfo.InvariantCulture, "Failed to get license plate count. Exception: {0}", confEx.Message));
                throw new DbHandlerException("Failed to get license plate count. Configration exception.", confEx);
            }
            catch (DatabaseNotInitializedException)
            {
                EnvironmentManager.Instance.Log(true, "LPR.PlateQueryHandler.GetLicensePlateCount", string.Format(CultureInfo.InvariantCulture, "Failed to get license plate count. Database not initialized."));
                throw new DbHandlerException("Failed to get license plate count. Database not initialized.");
            }
        }


        #endregion Operations

        #region Private methods

        /// <summary>
        /// Write Xml.
        /// </summary>
        /// <param name="sqlXmlStream"></param>
        /// <param name="licensePlateInfos"></param>
        private static void WriteLicensePlateInfosXml(System.IO.Stream sqlXmlStream, IEnumerable<LicensePlateInfo> licensePlateInfos)
        {
            // OmitXmlDeclaration keeps only the bare elements in the stream. CloseOutput keeps its
            // default, so disposing the writer flushes the XML into sqlXmlStream without closing
            // it for the caller.
            using (System.Xml.XmlWriter writer = XmlWriter.Create(sqlXmlStream, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                // Produces
                // <PlateInfos><PlateInfo><Plate>AB_1</Plate><Prop1>x</Prop1></PlateInfo></PlateInfos>.
                // An empty input still writes the root element.
                writer.WriteStartElement("PlateInfos");

                foreach (LicensePlateInfo licensePlateInfo in licensePlateInfos)
                {
                    writer.WriteStartElement("PlateInfo");
                    // '?' becomes '_' so that stored wildcards use the SQL LIKE single-character
                    // form.
                    writer.WriteElementString("Plate", licensePlateInfo.LicensePlate.RegistrationNumber.Replace('?', '_'));

                    // Take a maximum of 5 properties
                    foreach (LicensePlateProperty property in licensePlateInfo.Properties.OrderBy(p => p.ColumnIndex).Take(5))
                    {
                        // Properties are sorted by ColumnIndex and only the first five are kept.
                        // Element names are one-based, so ColumnIndex 2 becomes Prop3.
                        writer.WriteElementString(string.Concat("Prop", property.ColumnIndex + 1), property.Value);
                    }

                    writer.WriteEndElement();
                }
                // Closes the root element. Disposing the writer next flushes the buffered output
                // into the stream.
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Write Xml.
        /// </summary>
        /// <param name="sqlXmlStream"></param>
        /// <param name="plates"></param>
        private static void WriteLicensePlatesXml(System.IO.Stream sqlXmlStream, IEnumerable<string> plates)
        {
            using (System.Xml.XmlWriter writer = XmlWriter.Create(sqlXmlStream, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                // Produces <Plates><Plate>…</Plate></Plates>. An empty array gives just <Plates
                // />.
                writer.WriteStartElement("Plates");

                foreach (string plate in plates)
                {
                    // Uses the same '?' to '_' mapping as WriteLicensePlateInfosXml, so a delete
                    // matches the form the plates were stored in.
                    writer.WriteElementString("Plate", plate.Replace('?', '_'));
                }
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Convert from plate list format to database representation.
        /// The wildcard is '?' in the plate list, but stored as '_' in the database.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="isSearchFilter">If true, add % to the end used for the "like" operator on a search filter</param>
        /// <returns></returns>
        private static string ToDatabaseWildCards(string value, bool isSearchFilter)
        {
            // Null and empty values are returned unchanged; only non-empty input is rewritten.
            // Example with isSearchFilter true: "A?C" becomes "A_C%", which matches numbers that
            // start with A, then any character, then C.
            if (!string.IsNullOrEmpty(value))
            {
                // Replace '?' wild card with '_' wildcard used in sql server
                value = value.Replace('?', '_');

                // Add '%' at the end of the value if search filter.
                if (isSearchFilter)
                {
                    value = value + "%";
                }
            }
            return value;
        }

        /// <summary>
        /// Convert from database representation to plate list format.
        /// The wildcard is '?' in the plate list, but stored as '_' in the database.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string FromDatabaseWildCards(string value)
        {
            // Every '_' becomes '?', whether or not it was written as a wildcard.
            if (!string.IsNullOrEmpty(value))
            {
                // Replace sql server wild card '_' with "plate list" wildcard '?'.
                value = value.Replace('_', '?');
            }
            return value;
        }

        #endregion Private methods
    }
}
