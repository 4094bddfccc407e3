/*
 * Reads, writes and deletes license plate style aliases through three stored procedures, opening a
 * new connection from the database manager for each call. Reading loads every alias row and then
 * applies any specification filter in memory. Creating and updating share one path. That path,
 * like removal, serialises the aliases into one XML document and passes it as a single Xml
 * parameter. On failure, a Broken or Closed connection is logged and surfaced as
 * DbHandlerException, while any other error is logged and rethrown unchanged.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlTypes;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml;

using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.LPR.Plugin.DB;
using VideoOS.LPR.Plugin.LicensePlateStyles.Specification;
using VideoOS.Platform;
using VideoOS.Utilities.Database;
using VideoOS.Utilities.Validation;
using DatabaseManager = VideoOS.LPR.Plugin.LicensePlateStyles.DB.LicensePlateStylesDatabaseManager;

namespace VideoOS.LPR.Plugin.LicensePlateStyles.DB
{
    internal sealed class AliasRepository : IRepository<LicensePlateStyleAlias>, IProvider<LicensePlateStyleAlias>
    {
        /// <summary>
        /// Source of connections; each operation creates its own connection and disposes it before
        /// returning.
        /// </summary>
        private readonly DatabaseManager _databaseManager;

        internal AliasRepository(DatabaseManager databaseManager)
        {
            // Checked once at construction, so the methods below use the manager without checking
            // it again.
            databaseManager.NullCheck(nameof(databaseManager));
            _databaseManager = databaseManager;
        }

        /// <summary>
        /// The stored procedure takes no parameters and always returns all aliases. A null filter
        /// returns the full list, otherwise rows are kept only where filter.IsSatisfiedBy is true,
        /// so three rows with one match give a list of one.
        /// </summary>
        public async Task<IEnumerable<LicensePlateStyleAlias>> GetAsync(ISpecification<LicensePlateStyleAlias> filter = null)
        {
            var aliases = new List<LicensePlateStyleAlias>();
            using (var connection = _databaseManager.CreateConnection())
            {
                try
                {
                    using (DatabaseCommand cmd = await connection.CreateCommandAsync("[LPR].[GetLicensePlateStyleAliases]"))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        using (DatabaseDataReader d = await cmd.ExecuteReaderAsync())
                        {
                            while (d.Read())
                            {
                                var f = new LicensePlateStyleAlias();
                                // Columns are looked up by name, and a NULL column leaves that
                                // property at the default value of the newly created object.
                                if (!d.IsDBNull(d.GetOrdinal("PlateStyleAliasId")))
                                {
                                    f.PlateStyleAliasId = d.GetInt32(d.GetOrdinal("PlateStyleAliasId"));
                                }
                                if (!d.IsDBNull(d.GetOrdinal("Alias")))
                                {
                                    f.Alias = d.GetString(d.GetOrdinal("Alias"));
                                }
                                aliases.Add(f);
                            }
                        }
                        // Returned inside the using blocks, so the reader and command are disposed
                        // before the caller gets the list.
                        return filter == null ? aliases : aliases.Where(filter.IsSatisfiedBy).ToList();
                    }
                }
                catch (Exception)
                {
                    // Separates a connection that never opened or dropped from a failure inside
                    // the procedure. Only the first case is wrapped in DbHandlerException; the
                    // second keeps the original exception.
                    if (connection.State == ConnectionState.Broken || connection.State == ConnectionState.Closed)
                    {
                        string exceptionMessage = "Failed to get LicensePlateStyleAlias. Sql connection failed to open.";
                        EnvironmentManager.Instance.Log(true, $"LPR.CountryModulesWithLicensePlateStylesRepository.GetAsync",
                            string.Format(CultureInfo.InvariantCulture, exceptionMessage));
                        throw new DbHandlerException(exceptionMessage);
                    }
                    string message = $"Failed to get LicensePlateStyleAlias. Error executing Stored Procedure [LPR].[GetLicensePlateStyleAliases].";
                    EnvironmentManager.Instance.Log(true, "LPR.AliasRepository.GetAsync",
                        string.Format(CultureInfo.InvariantCulture, message));
                    throw;
                }
            }
        }

        /// <summary>
        /// Create and update run the same add-or-update procedure, so which of the two happens for
        /// each alias is decided inside the database.
        /// </summary>
        public Task CreateAsync(IEnumerable<LicensePlateStyleAlias> aliases)
        {
            return CreateOrUpdateAsync(aliases);
        }

        public Task UpdateAsync(IEnumerable<LicensePlateStyleAlias> aliases)
        {
            return CreateOrUpdateAsync(aliases);
        }

        public async Task RemoveAsync(IEnumerable<LicensePlateStyleAlias> aliases)
        {
            // Checked before any XML is written, so a null sequence fails before a connection is
            // opened.
            aliases.NullCheck(nameof(aliases));
            using (var sqlXmlStream = new MemoryStream())
            {
                // The whole XML payload is written to the memory stream before SqlXml wraps it as
                // the parameter value.
                GetAliasesAsXml(sqlXmlStream, aliases);
                var dbParams = new[]
                {
                    new DatabaseParameter("@plateStylesAliases", SqlDbType.Xml) { Value = new SqlXml(sqlXmlStream) }
                };
                // The delete runs inside a transaction on this connection, which is committed only
                // after the procedure finishes without throwing.
                using (var connection = _databaseManager.CreateConnection())
                using (var transaction = connection.BeginTransaction())
                {
                    try
                    {
                        using (DatabaseCommand cmd = await connection.CreateCommandAsync("[LPR].[DeleteLicensePlateStyleAliases]"))
                        {
                            cmd.CommandType = CommandType.StoredProcedure;
                            cmd.AddParameters(dbParams);
                            await cmd.ExecuteNonQueryAsync();
                        }
                    }
                    catch (Exception)
                    {
                        if (connection.State == ConnectionState.Broken || connection.State == ConnectionState.Closed)
                        {
                            string exceptionMessage = "Failed to remove LicensePlateStyleAlias. Sql connection failed to open.";
                            EnvironmentManager.Instance.Log(true, $"LPR.AliasRepository.RemoveAsync",
                                string.Format(CultureInfo.InvariantCulture, exceptionMessage));
                            throw new DbHandlerException(exceptionMessage);
                        }
                        // Rollback is reached only when the connection is still usable; the Broken
                        // or Closed case has already thrown above.
                        transaction.Rollback();
                        string message = $"Failed to remove LicensePlateStyleAlias. Error executing Stored Procedure [LPR].[DeleteLicensePlateStyleAliases].";
                        EnvironmentManager.Instance.Log(true, "LPR.AliasRepository.RemoveAsync",
                            string.Format(CultureInfo.InvariantCulture, message));
                        throw;
                    }
                    // Placed after the try block, so the commit runs only when no exception
                    // escaped the delete.
                    transaction.Commit();
                }
            }
        }

        private async Task CreateOrUpdateAsync(IEnumerable<LicensePlateStyleAlias> aliases)
        {
            // Same null check as in RemoveAsync, made before the XML is built or a connection is
            // created.
            aliases.NullCheck(nameof(aliases));
            using (var sqlXmlStream = new MemoryStream())
            {
                GetAliasesAsXml(sqlXmlStream, aliases);
                var dbparams = new[]
                {
                    new DatabaseParameter("@plateStylesAliases", SqlDbType.Xml) { Value = new SqlXml(sqlXmlStream) }
                };
                using (var connection = _databaseManager.CreateConnection())
                {
                    try
                    {
                        using (DatabaseCommand cmd = await connection.CreateCommandAsync("[LPR].[AddOrUpdateLicensePlateStyleAliases]"))
                        {
                            cmd.CommandType = CommandType.StoredProcedure;
                            cmd.AddParameters(dbparams);
                            await cmd.ExecuteNonQueryAsync();
                        }
                    }
                    catch (Exception)
                    {
                        if (connection.State == ConnectionState.Broken || connection.State == ConnectionState.Closed)
                        {
                            // The logged text and the thrown DbHandlerException message differ, so
                            // both must be matched when searching logs for this failure.
                            EnvironmentManager.Instance.Log(true, $"LPR.AliasRepository.CreateOrUpdateAsync",
                                    string.Format(CultureInfo.InvariantCulture, "Failed to add license plates. Sql connection failed to open."));
                            throw new DbHandlerException("Failed to create or update license plates aliases. Sql connection failed to open.");
                        }
                        string message = "Failed to create or update license plates aliases. Error executing Stored Procedure [LPR].[AddOrUpdateLicensePlateStyleAliases].";
                        EnvironmentManager.Instance.Log(true, "LPR.AliasRepository.CreateOrUpdateAsync",
                            string.Format(CultureInfo.InvariantCulture, message));
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Writes the aliases as XML without a declaration, in the form
        /// &lt;Aliases&gt;&lt;Alias&gt;&lt;PlateStyleAliasId&gt;5&lt;/PlateStyleAliasId&gt;&lt;Alias&gt;North&lt;/Alias&gt;&lt;/Alias&gt;&lt;/Aliases&gt;;
        /// an empty sequence gives just &lt;Aliases /&gt;.
        /// </summary>
        private void GetAliasesAsXml(Stream sqlXmlStream, IEnumerable<LicensePlateStyleAlias> aliases)
        {
            aliases.NullCheck(nameof(aliases));
            sqlXmlStream.NullCheck(nameof(sqlXmlStream));

            Stream sink = sqlXmlStream;
            var settings = new XmlWriterSettings { OmitXmlDeclaration = true };
            // Disposing the writer flushes it into the stream. Because CloseOutput defaults to
            // false, the caller's stream stays open for the SqlXml parameter.
            using (XmlWriter writer = XmlWriter.Create(sink, settings))
            {
                writer.WriteStartElement("Aliases");
                foreach (var alias in aliases)
                {
                    writer.WriteStartElement("Alias");
                    // The id is written as its ToString text, one child element per alias, in the
                    // order the sequence yields them.
                    writer.WriteElementString("PlateStyleAliasId", alias.PlateStyleAliasId.ToString());
                    // A null Alias is written as an empty element, not left out, so every Alias
                    // entry always has both children.
                    writer.WriteElementString("Alias", alias.Alias);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
        }
    }
}
