/*
 * Persists country modules and their license plate styles in SQL Server through stored procedures
 * in the LPR schema, and stores a checksum value for the country modules file. CreateAsync and
 * UpdateAsync both run CreateOrUpdateAsync, which, like RemoveAsync, serializes the input with
 * GetCountryModulesXml into one XML document sent as a single Xml parameter. GetAsync reads flat
 * rows, one per style, regroups them by country code and then applies an optional in-memory
 * filter. Each database method gets its own connection from the database manager. On failure it
 * logs, then throws DbHandlerException if the connection is broken or closed, or otherwise
 * rethrows the original exception.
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
using System.Xml.Schema;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.LPR.Plugin.DB;
using VideoOS.LPR.Plugin.LicensePlateStyles.Specification;
using VideoOS.Platform;
using VideoOS.Utilities.Database;
using VideoOS.Utilities.Validation;
using DatabaseManager = VideoOS.LPR.Plugin.LicensePlateStyles.DB.LicensePlateStylesDatabaseManager;

namespace VideoOS.LPR.Plugin.LicensePlateStyles.DB
{
    internal sealed class CountryModulesWithLicensePlateStylesRepository : ICountryModulesRepository
    {
        /// <summary>
        /// This is the only source of connections, and the repository holds no other state, so each
        /// call stands on its own.
        /// </summary>
        private readonly DatabaseManager _databaseManager;

        internal CountryModulesWithLicensePlateStylesRepository(DatabaseManager databaseManager)
        {
            databaseManager.NullCheck(nameof(databaseManager));
            _databaseManager = databaseManager;
        }

        /// <inheritdoc />
        public Task CreateAsync(IEnumerable<CountryModuleWithLicensePlateStyles> countriesWithLicensePlateStyles)
        {
            // Create and update are not told apart here: both send the same XML to the same
            // procedure, [LPR].[AddOrUpdateLicensePlateStyles].
            return CreateOrUpdateAsync(countriesWithLicensePlateStyles);
        }

        /// <inheritdoc />
        public Task UpdateAsync(IEnumerable<CountryModuleWithLicensePlateStyles> countriesWithLicensePlateStyles)
        {
            return CreateOrUpdateAsync(countriesWithLicensePlateStyles);
        }

        /// <inheritdoc />
        public async Task<IEnumerable<CountryModuleWithLicensePlateStyles>> GetAsync(ISpecification<CountryModuleWithLicensePlateStyles> filter = null)
        {
            var flatCountriesWithLicensePlateStyles = new List<FlatCountryWithLicensePlateStyles>();

            // The using declaration keeps the connection undisposed until the method exits, so the
            // catch block can still read its State.
            using var sqlConnection = _databaseManager.CreateConnection();

            try
            {
                {
                    // The inner block scopes the command and reader, so both are disposed once the
                    // rows are read and before the grouping runs, while the connection lives on to
                    // the end of the method.
                    using var cmd = await sqlConnection.CreateCommandAsync("[LPR].[GetLicensePlateStyles]").ConfigureAwait(false);

                    cmd.CommandType = CommandType.StoredProcedure;

                    using var reader = await cmd.ExecuteReaderAsync().ConfigureAwait(false);

                    while (reader.Read())
                    {
                        var flatCountryWithLicensePlateStyle = new FlatCountryWithLicensePlateStyles();

                        // Each column is checked for DBNull first. A null leaves the property at
                        // its default, so strings stay null and the alias id stays without a
                        // value.
                        if (!reader.IsDBNull(reader.GetOrdinal("PlateStyleId")))
                        {
                            flatCountryWithLicensePlateStyle.LicensePlateStyleCode = reader.GetString(reader.GetOrdinal("PlateStyleId"));
                        }

                        if (!reader.IsDBNull(reader.GetOrdinal("CountryModule")))
                        {
                            flatCountryWithLicensePlateStyle.CountryCode = reader.GetString(reader.GetOrdinal("CountryModule"));
                        }

                        if (!reader.IsDBNull(reader.GetOrdinal("PlateStyleAliasId")))
                        {
                            // The alias id goes into a nullable int, which the grouping below
                            // tests with HasValue to decide whether to build an alias object.
                            flatCountryWithLicensePlateStyle.LicensePlateStyleAlias = reader.GetInt32(reader.GetOrdinal("PlateStyleAliasId"));
                        }

                        if (!reader.IsDBNull(reader.GetOrdinal("Description")))
                        {
                            flatCountryWithLicensePlateStyle.LicensePlateStyleDescription = reader.GetString(reader.GetOrdinal("Description"));
                        }

                        if (!reader.IsDBNull(reader.GetOrdinal("Alias")))
                        {
                            flatCountryWithLicensePlateStyle.Alias = reader.GetString(reader.GetOrdinal("Alias"));
                        }

                        flatCountriesWithLicensePlateStyles.Add(flatCountryWithLicensePlateStyle);
                    }
                }

                // Example: rows (DK, A), (DK, B) and (SE, C) give two countries, DK with styles A
                // and B, and SE with style C. Rows whose CountryModule is null are grouped under a
                // null Code. An Alias text whose alias id is null is dropped, because no alias
                // object is built for it.
                var countriesWithLicensePlateStyles = flatCountriesWithLicensePlateStyles.GroupBy(f => f.CountryCode).Select(g => new CountryModuleWithLicensePlateStyles
                {
                    Code = g.Key,
                    LicensePlateStyles = g.Select(v => new LicensePlateStyle
                    {
                        Code = v.LicensePlateStyleCode,
                        LicensePlateStyleAlias = !v.LicensePlateStyleAlias.HasValue ? null : new LicensePlateStyleAlias { PlateStyleAliasId = v.LicensePlateStyleAlias.Value, Alias = v.Alias },
                        Description = v.LicensePlateStyleDescription
                    }).ToArray()
                }).ToList();

                // Filtering happens in memory after every row is loaded; with no filter, all
                // countries are returned.
                return filter == null
                    ? countriesWithLicensePlateStyles
                    : countriesWithLicensePlateStyles.Where(filter.IsSatisfiedBy).ToList();
            }
            catch (Exception)
            {
                // The catch also covers errors from the grouping and filter above. A broken or
                // closed connection is reported as a failure to open and replaced by
                // DbHandlerException, which drops the original exception. Any other failure is
                // logged and rethrown unchanged with its stack trace.
                var exceptionMessage = string.Empty;
                if (sqlConnection.State == ConnectionState.Broken || sqlConnection.State == ConnectionState.Closed)
                {
                    exceptionMessage = "Failed to get CountryModuleWithLicensePlateStyles. Sql connection failed to open.";
                    EnvironmentManager.Instance.Log(true, "LPR.CountryModulesWithLicensePlateStylesRepository.GetAsync", string.Format(CultureInfo.InvariantCulture, exceptionMessage));
                    throw new DbHandlerException(exceptionMessage);
                }

                exceptionMessage = "Failed to get CountryModuleWithLicensePlateStyles. Error executing Stored Procedure [LPR].[GetLicensePlateStyles].";
                EnvironmentManager.Instance.Log(true, "LPR.CountryModulesWithLicensePlateStylesRepository.GetAsync", string.Format(CultureInfo.InvariantCulture, exceptionMessage));
                throw;
            }
        }

        /// <inheritdoc />
        public async Task RemoveAsync(IEnumerable<CountryModuleWithLicensePlateStyles> countriesWithLicensePlateStyles)
        {
            countriesWithLicensePlateStyles.NullCheck(nameof(countriesWithLicensePlateStyles));

            using (var sqlXmlStream = new MemoryStream())
            {
                // The XML is built before a connection is made and outside the try, so
                // serialization errors propagate without the logging below. Empty input still
                // yields an empty CountryModulesStyles root and a procedure call.
                GetCountryModulesXml(sqlXmlStream, countriesWithLicensePlateStyles);

                // All styles travel in this one parameter, so removal takes a single procedure
                // call however many entries are given.
                var sqlParams = new[] { new DatabaseParameter("@countryCodeStyles", SqlDbType.Xml) { Value = new SqlXml(sqlXmlStream) } };

                using var sqlConnection = _databaseManager.CreateConnection();

                try
                {
                    {
                        using var cmd = await sqlConnection.CreateCommandAsync("[LPR].[DeleteLicensePlateStyles]").ConfigureAwait(false);

                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.AddParameters(sqlParams);

                        await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);
                    }
                }
                catch (Exception)
                {
                    var exceptionMessage = string.Empty;
                    // This follows the same failure handling as GetAsync: a connection failure
                    // becomes DbHandlerException, and other errors are logged and rethrown.
                    if (sqlConnection.State == ConnectionState.Broken || sqlConnection.State == ConnectionState.Closed)
                    {
                        exceptionMessage = "Failed to remove CountryModuleWithLicensePlateStyles. Sql connection failed to open.";
                        EnvironmentManager.Instance.Log(true, "LPR.CountryModulesWithLicensePlateStylesRepository.RemoveAsync", string.Format(CultureInfo.InvariantCulture, exceptionMessage));
                        throw new DbHandlerException(exceptionMessage);
                    }

                    exceptionMessage = "Failed to remove CountryModuleWithLicensePlateStyles. Error executing Stored Procedure [LPR].[DeleteLicensePlateStyles].";
                    EnvironmentManager.Instance.Log(true, "LPR.CountryModulesWithLicensePlateStylesRepository.RemoveAsync", string.Format(CultureInfo.InvariantCulture, exceptionMessage));
                    throw;
                }
            }
        }

        /// <inheritdoc />
        public async Task<string> GetCheckSumAsync()
        {
            // This stays empty when the procedure returns no rows or only a null Value.
            var checkSum = string.Empty;

            using var sqlConnection = _databaseManager.CreateConnection();

            try
            {
                {
                    using var cmd = await sqlConnection.CreateCommandAsync("[LPR].[GetCountryModulesFileCheckSum]").ConfigureAwait(false);

                    cmd.CommandType = CommandType.StoredProcedure;

                    using var reader = await cmd.ExecuteReaderAsync().ConfigureAwait(false);

                    // If several rows come back, the last non-null Value wins.
                    while (reader.Read())
                    {
                        if (!reader.IsDBNull(reader.GetOrdinal("Value")))
                        {
                            checkSum = reader.GetString(reader.GetOrdinal("Value"));
                        }
                    }
                }

                return checkSum;
            }
            catch (Exception)
            {
                var exceptionMessage = string.Empty;
                if (sqlConnection.State == ConnectionState.Broken || sqlConnection.State == ConnectionState.Closed)
                {
                    exceptionMessage = "Failed to get CountryModulesFileCheckSum. Sql connection failed to open.";
                    EnvironmentManager.Instance.Log(true, "LPR.CountryModulesWithLicensePlateStylesRepository.GetCheckSumAsync", string.Format(CultureInfo.InvariantCulture, exceptionMessage));
                    throw new DbHandlerException(exceptionMessage);
                }

                exceptionMessage = "Failed to get CountryModulesFileCheckSum. Error executing Stored Procedure [LPR].[GetCountryModulesFileCheckSum].";
                EnvironmentManager.Instance.Log(true, "LPR.CountryModulesWithLicensePlateStylesRepository.GetCheckSumAsync", string.Format(CultureInfo.InvariantCulture, exceptionMessage));
                throw;
            }
        }

        /// <inheritdoc />
        public async Task SetCheckSumAsync(string checkSum)
        {
            // The checksum is passed on as given, with no null or empty check in this method.
            var sqlParams = new[] { new DatabaseParameter("@checkSum", SqlDbType.NVarChar, -1) { Value = checkSum } };

            using var sqlConnection = _databaseManager.CreateConnection();

            try
            {
                {
                    using var cmd = await sqlConnection.CreateCommandAsync("[LPR].[SetCountryModulesFileCheckSum]").ConfigureAwait(false);

                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.AddParameters(sqlParams);

                    await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);
                }
            }
            catch (Exception)
            {
                var exceptionMessage = string.Empty;
                if (sqlConnection.State == ConnectionState.Broken || sqlConnection.State == ConnectionState.Closed)
                {
                    exceptionMessage = "Failed to set CountryModulesFileCheckSum. Sql connection failed to open.";
                    EnvironmentManager.Instance.Log(true, "LPR.CountryModulesWithLicensePlateStylesRepository.SetCheckSumAsync", string.Format(CultureInfo.InvariantCulture, exceptionMessage));
                    throw new DbHandlerException(exceptionMessage);
                }

                exceptionMessage = "Failed to set CountryModulesFileCheckSum. Error executing Stored Procedure [LPR].[SetCountryModulesFileCheckSum].";
                EnvironmentManager.Instance.Log(true, "LPR.CountryModulesWithLicensePlateStylesRepository.SetCheckSumAsync", string.Format(CultureInfo.InvariantCulture, exceptionMessage));
                throw;
            }
        }

        /// <summary>
        /// Writes one flat Style element per country and style pair, matching the one-row-per-style
        /// shape GetAsync reads back. Example: country DK with style A, description x and alias id
        /// 3 gives
        /// &lt;CountryModulesStyles&gt;&lt;Style&gt;&lt;CountryCode&gt;DK&lt;/CountryCode&gt;&lt;LicensePlateStyle&gt;A&lt;/LicensePlateStyle&gt;&lt;Description&gt;x&lt;/Description&gt;&lt;PlateStyleAliasId&gt;3&lt;/PlateStyleAliasId&gt;&lt;/Style&gt;&lt;/CountryModulesStyles&gt;.
        /// </summary>
        private void GetCountryModulesXml(Stream sqlXmlStream, IEnumerable<CountryModuleWithLicensePlateStyles> countriesWithLicensePlateStyles)
        {
            countriesWithLicensePlateStyles.NullCheck(nameof(countriesWithLicensePlateStyles));
            sqlXmlStream.NullCheck(nameof(sqlXmlStream));

            // Without this setting the writer would put an <?xml ...?> declaration at the start of
            // the stream.
            var sqlWriteSettings = new XmlWriterSettings { OmitXmlDeclaration = true };

            // Disposing the writer at the end of this block flushes it, so the stream holds the
            // full document only after this method returns, which is when the callers wrap it in
            // SqlXml.
            using (var wText = XmlWriter.Create(sqlXmlStream, sqlWriteSettings))
            {
                wText.WriteStartElement("CountryModulesStyles");

                foreach (var countryWithLicensePlateStyles in countriesWithLicensePlateStyles)
                {
                    // Styles with a null or empty Code are skipped, so a country whose styles all
                    // lack a code adds no element.
                    foreach (var licensePlateStyle in countryWithLicensePlateStyles.LicensePlateStyles.Where(x => !string.IsNullOrEmpty(x.Code)))
                    {
                        wText.WriteStartElement("Style");
                        wText.WriteElementString("CountryCode", countryWithLicensePlateStyles.Code);
                        wText.WriteElementString("LicensePlateStyle", licensePlateStyle.Code);

                        // A null Description is written as an empty element, so null and empty
                        // descriptions look the same, unlike the alias id below.
                        wText.WriteElementString("Description", licensePlateStyle.Description);

                        // An alias id of 0 is treated as no alias and written as a nil element, so
                        // the value 0 is never sent.
                        if (licensePlateStyle.LicensePlateStyleAlias != null && licensePlateStyle.LicensePlateStyleAlias.PlateStyleAliasId != 0)
                        {
                            wText.WriteElementString("PlateStyleAliasId", licensePlateStyle.LicensePlateStyleAlias.PlateStyleAliasId.ToString());
                        }
                        else
                        {
                            wText.WriteStartElement("PlateStyleAliasId");
                            // Marks the element as nil so the procedure can tell a null alias from
                            // a value. The xsi prefix is bound to the XML Schema instance
                            // namespace here.
                            wText.WriteAttributeString("xsi", "nil", XmlSchema.InstanceNamespace, "true");
                            wText.WriteEndElement();
                        }

                        wText.WriteEndElement();
                    }
                }

                wText.WriteEndElement();
            }
        }

        /// <summary>
        /// This is the shared body of CreateAsync and UpdateAsync. It takes the same steps as
        /// RemoveAsync but calls the add-or-update procedure.
        /// </summary>
        private async Task CreateOrUpdateAsync(IEnumerable<CountryModuleWithLicensePlateStyles> countriesWithLicensePlateStyles)
        {
            countriesWithLicensePlateStyles.NullCheck(nameof(countriesWithLicensePlateStyles));

            using (var sqlXmlStream = new MemoryStream())
            {
                GetCountryModulesXml(sqlXmlStream, countriesWithLicensePlateStyles);

                var sqlParams = new[] { new DatabaseParameter("@countryCodeStyles", SqlDbType.Xml) { Value = new SqlXml(sqlXmlStream) } };

                using var sqlConnection = _databaseManager.CreateConnection();

                try
                {
                    {
                        using var cmd = await sqlConnection.CreateCommandAsync("[LPR].[AddOrUpdateLicensePlateStyles]").ConfigureAwait(false);

                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.AddParameters(sqlParams);

                        await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);
                    }
                }
                catch (Exception)
                {
                    // The messages are written inline here, but the flow matches the other
                    // methods: DbHandlerException on a broken or closed connection, otherwise log
                    // and rethrow.
                    if (sqlConnection.State == ConnectionState.Broken || sqlConnection.State == ConnectionState.Closed)
                    {
                        EnvironmentManager.Instance.Log(true, "LPR.CountryModulesWithLicensePlateStylesRepository.CreateOrUpdateAsync", string.Format(CultureInfo.InvariantCulture, "Failed to add license plates. Sql connection failed to open."));
                        throw new DbHandlerException("Failed to create or update license plates. Sql connection failed to open.");
                    }

                    var exceptionMessage = "Failed to create license plates. Error executing Stored Procedure [LPR].[AddOrUpdateLicensePlateStyles].";
                    EnvironmentManager.Instance.Log(true, "LPR.CountryModulesWithLicensePlateStylesRepository.CreateOrUpdateAsync", string.Format(CultureInfo.InvariantCulture, exceptionMessage));
                    throw;
                }
            }
        }
    }
}
