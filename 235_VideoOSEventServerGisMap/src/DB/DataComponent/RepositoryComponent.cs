/*
 * Writes and reads map repositories through stored procedures, one row per repository.
 * AddRepository and UpdateRepository bind the repository's fields and properties inside a
 * transaction that runs within a retryable connection call. QueryRepositoryByRepositoryId makes
 * two round trips: it first reads only the stored type name and creates an empty instance of that
 * type to learn its property names, then fetches the full row with those names bound. Every
 * database call follows the same order on this component's shared command: prepare the procedure,
 * bind its parameters, then execute.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.EventServer.GisMap.BusinessObjects;
using VideoOS.EventServer.GisMap.BusinessObjects.Interfaces;
using VideoOS.EventServer.GisMap.BusinessObjects.Repositories;
using VideoOS.EventServer.GisMap.DB.DataAccessFramework;
using VideoOS.EventServer.GisMap.DB.Converters;
using VideoOS.EventServer.GisMap.Environment;
using VideoOS.EventServer.GisMap.Extensions;
using VideoOS.GisMapSharedData.CommandExceptions;
using VideoOS.Utilities.Database;

namespace VideoOS.EventServer.GisMap.DB.DataComponent
{
    /// <summary>
    /// Service Data Layer component used for data maintenance.
    /// </summary>
    public class RepositoryComponent : BaseComponent
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RepositoryComponent"/> class.
        /// </summary>
        public RepositoryComponent()
            : base(null)
        {
        }

        /// <summary>
        /// Add map repository to the database.
        /// </summary>
        /// <param name="repository">The repository to copy the data from.</param>
        public async Task AddRepository(IRepository repository)
        {
            if (repository == null)
            {
                throw new ArgumentNullException("repository");
            }

            // Objects marked as unknown are skipped silently: the method returns without touching
            // the database and without raising an error.
            if (repository is IUnknownObject)
            {
                return;
            }

            // The whole lambda, including BeginTransaction, is what gets handed to the retry
            // helper, so each run of it opens and closes its own transaction instead of reusing
            // one left over from an earlier attempt.
            await Connection.ExecuteRetryableAsync(async () =>
            {
                await this.BeginTransaction(IsolationLevel.ReadCommitted);
                try
                {
                    this.PrepareStoredProcedureWithSchema("Add_Repository");
                    this.BindUniqueIdentifier("RepositoryId", repository.Id);
                    this.BindString("Name", repository.Name, true);
                    this.BindString("Note", repository.Note, true);
                    this.BindByteArray("Data", repository.Data, true);
                    // The concrete CLR type is stored as a converted name of at most 100
                    // characters. QueryRepositoryByRepositoryId later turns this name back into a
                    // type to choose which class to instantiate.
                    this.BindString("TypeName", DatabaseTypeNameConverter.ConvertToTypeName(repository.GetType()), 100, false, SqlDbType.NVarChar);
                    // Properties go in as extra parameters on the same procedure call, so the row
                    // and its properties are written together under one commit.
                    this.BindProperties(repository.Properties);

                    await this.ExecuteNonQueryAsync();
                    this.CommitTransaction();
                }
                catch (DatabaseException ex)
                {
                    // The rollback runs before the exception is translated or rethrown, so a
                    // failed insert leaves no partial row.
                    this.RollbackTransaction();
                    // A unique key violation means a repository with this id already exists; it is
                    // reported as a map command error carrying the id. Any other database error is
                    // rethrown unchanged.
                    if (ex.IsUniqueKeyViolation())
                    {
                        throw new MapCommandRepositoryAlreadyExistsException(repository.Id);
                    }

                    throw;
                }
                catch (Exception)
                {
                    this.RollbackTransaction();
                    throw;
                }
            });
        }

        /// <summary>
        /// Updates map repository data in the database.
        /// </summary>
        /// <param name="repository">The repository to update the model from.</param>
        public async Task UpdateRepository(IRepository repository)
        {
            if (repository == null)
            {
                throw new ArgumentNullException("repository");
            }

            if (repository is IUnknownObject)
            {
                return;
            }

            await Connection.ExecuteRetryableAsync(async () =>
            {
                await this.BeginTransaction(IsolationLevel.ReadCommitted);
                try
                {
                    this.PrepareStoredProcedureWithSchema("Update_Repository");
                    this.BindUniqueIdentifier("RepositoryId", repository.Id);
                    this.BindString("Name", repository.Name, true);
                    this.BindString("Note", repository.Note, true);
                    this.BindByteArray("Data", repository.Data, true);
                    this.BindString("TypeName", DatabaseTypeNameConverter.ConvertToTypeName(repository.GetType()), 100, false, SqlDbType.NVarChar);
                    this.BindProperties(repository.Properties);

                    // The update procedure returns the stored TypeName of the row it touched. No
                    // row means the id does not exist.
                    var reader = await this.ExecuteReaderAsync();

                    if (await reader.ReadAsync())
                    {
                        Type type = RepositoryTypeColumns.Bind(reader);
                        // The comparison is exact type equality, so even a subclass of the stored
                        // type is rejected. The update has already run at this point, and the
                        // thrown exception sends control to the rollback below, which undoes it.
                        if (type == null || type != repository.GetType())
                        {
                            throw new MapCommandInvalidTypeException(string.Format(CultureInfo.InvariantCulture, "Unable to update repository: {0} incompatible repository type found in database, actual: {1} expected: {2}", repository.Id, type != null ? type.Name : string.Empty, repository.GetType().Name));
                        }
                    }
                    else
                    {
                        // This throws inside the try, so the catch rolls back before the not-found
                        // error reaches the caller.
                        throw new MapCommandRepositoryNotFoundException(string.Format(CultureInfo.InvariantCulture, "Unable to update repository: {0} repository not found", repository.Id));
                    }

                    this.CommitTransaction();
                }
                catch (Exception)
                {
                    this.RollbackTransaction();
                    throw;
                }
            });
        }

        /// <summary>
        /// Query map repository from the database.
        /// </summary>
        /// <param name="repositoryId">The id of the repository to find.</param>
        /// <returns>The repository.</returns>
        public async Task<IRepository> QueryRepositoryByRepositoryId(Guid repositoryId)
        {
            return await Connection.ExecuteRetryableAsync(async () =>
            {
                this.PrepareStoredProcedureWithSchema("Query_Repository_Type_By_Repository_Id");
                this.BindUniqueIdentifier("RepositoryId", repositoryId);

                var reader = await this.ExecuteReaderAsync();

                if (!await reader.ReadAsync())
                {
                    // No row from the type lookup means the id is unknown; this is checked before
                    // any instance is created.
                    throw new MapCommandRepositoryNotFoundException();
                }

                var type = RepositoryTypeColumns.Bind(reader);
                if (type == null)
                {
                    // RepositoryTypeColumns.Bind has already logged the unrecognised name, so here
                    // only the command error is raised.
                    throw new MapCommandInvalidTypeException(string.Format(CultureInfo.InvariantCulture, "Unable to get repository: {0} non-existing repository type found in database", repositoryId));
                }

                // This instance serves only as a template for PropertyNames; the repository that
                // is returned is built separately in RepositoryColumns.BindAsync.
                var tmp = Activator.CreateInstance(type) as IRepository;

                this.PrepareStoredProcedureWithSchema("Query_Repository_By_Repository_Id");
                this.BindUniqueIdentifier("RepositoryId", repositoryId);
                // Only the properties that this repository type declares are requested, so the
                // second result set holds just the columns ReadProperties will look for.
                this.BindPropertyNames(tmp.PropertyNames);

                // With SequentialAccess, ADO.NET expects the columns to be read in the order they
                // are returned, so the read order in BindAsync (Id, Name, Note, Data, TypeName,
                // then properties) has to follow the procedure's column order.
                reader = await this.ExecuteReaderAsync(CommandBehavior.SequentialAccess);
                if (!await reader.ReadAsync())
                {
                    throw new MapCommandRepositoryNotFoundException();
                }

                var repository = await RepositoryColumns.BindAsync(reader);

                // Exactly one row is expected; a second row raises an error instead of being
                // ignored.
                if (await reader.ReadAsync())
                {
                    throw new MapCommandDatabaseExtraRowsException();
                }

                // This can be null when BindAsync does not recognise the type name in the second
                // result.
                return repository;
            });
        }

        /// <summary>
        /// Type column for map repository table.
        /// </summary>
        private static class RepositoryTypeColumns
        {
            private static DatabaseColumnBinder TypeName = new DatabaseColumnBinder("TypeName");

            /// <summary>
            /// Bind columns from DatabaseDataReader and return a type.
            /// </summary>
            /// <param name="reader">Reader to use.</param>
            /// <returns>A type.</returns>
            public static Type Bind(DatabaseDataReader reader)
            {
                // Turns the stored type name back into a Type. An unknown name is logged and
                // returned as null, and each caller decides which exception to raise.
                var typeName = TypeName.GetString(reader);
                var type = DatabaseTypeNameConverter.ConvertToType(typeName);

                if (type == null)
                {
                    GisMapFileLogger.Instance.Error(nameof(RepositoryTypeColumns), string.Format(CultureInfo.InvariantCulture, "Error reading map repository type from database, unknown type: {0}", typeName));
                }

                return type;
            }
        }

        /// <summary>
        /// Repository columns for map repository table.
        /// </summary>
        private static class RepositoryColumns
        {
            private static DatabaseColumnBinder Id = new DatabaseColumnBinder("Id");
            private static DatabaseColumnBinder Name = new DatabaseColumnBinder("Name");
            private static DatabaseColumnBinder Note = new DatabaseColumnBinder("Note");
            private static DatabaseColumnBinder Data = new DatabaseColumnBinder("Data");
            private static DatabaseColumnBinder TypeName = new DatabaseColumnBinder("TypeName");

            /// <summary>
            /// Load the repository from the database. Includes all properties that we are interested in.
            /// </summary>
            /// <param name="reader">The reader to read from.</param>
            /// <param name="propertyNames">The list of properties from the repository.</param>
            /// <returns>A list of property data.</returns>
            private static List<PropertyData> ReadProperties(DatabaseDataReader reader, IReadOnlyCollection<PropertyName> propertyNames)
            {
                var properties = new List<PropertyData>();

                // First pass: each declared property is read as a normal-sized column. A missing
                // column (IndexOutOfRangeException) or a null value leaves that name out of the
                // list.
                foreach (var p in propertyNames)
                {
                    var sqlPropertyColumnBinder = new SqlPropertyColumnBinder(p.Name);
                    try
                    {
                        var value = sqlPropertyColumnBinder.GetNormalProperty(reader, p.PropertyType);
                        if (value != null)
                        {
                            properties.Add(new PropertyData(p.Name, value));
                        }
                    }
                    catch (IndexOutOfRangeException)
                    {
                        // That's OK then, it's null from the DB.
                    }
                }

                // Second pass: only names still absent after the first pass are retried as large
                // columns. For example, if A was found above and B came back null, only B is read
                // here.
                foreach (var p in propertyNames.Where(x => !properties.Any(y => y.Name == x.Name)))
                {
                    var sqlPropertyColumnBinder = new SqlPropertyColumnBinder(p.Name);
                    try
                    {
                        var value = sqlPropertyColumnBinder.GetLargeProperty(reader, p.PropertyType);
                        if (value != null)
                        {
                            properties.Add(new PropertyData(p.Name, value));
                        }
                    }
                    catch (IndexOutOfRangeException)
                    {
                        // That's OK then, it's null from the DB.
                    }
                }

                // Names that are null in both passes are left out entirely, so the list can be
                // shorter than propertyNames.
                return properties;
            }

            /// <summary>
            /// Bind columns from DatabaseDataReader and return a map repository.
            /// </summary>
            /// <param name="reader">Reader to use.</param>
            /// <returns>A map repository.</returns>
            public static async Task<IRepository> BindAsync(DatabaseDataReader reader)
            {
                if (reader == null)
                {
                    throw new ArgumentNullException("reader");
                }

                var id = Id.GetGuid2(reader);
                var name = Name.GetString(reader, true);
                var note = Note.GetString(reader, true);

                // Data is read asynchronously right after Note and before TypeName, which keeps
                // the column order that the sequential reader requires.
                byte[] bytes = await Data.GetBytesAsync(reader);
                var typeName = TypeName.GetString(reader);
                var type = DatabaseTypeNameConverter.ConvertToType(typeName);

                if (type != null)
                {
                    var repository = Activator.CreateInstance(type) as IRepository;
                    repository.Id = id;
                    repository.Name = name;
                    repository.Note = note;
                    repository.Data = bytes;
                    // Properties are read last, after every fixed column, and only after the
                    // instance exists, because the names to look for come from the repository's
                    // own PropertyNames.
                    repository.UpdateProperties(ReadProperties(reader, repository.PropertyNames));

                    return repository;
                }

                // An unrecognised type name gives null here instead of an exception.
                return null;
            }
        }
    }
}
