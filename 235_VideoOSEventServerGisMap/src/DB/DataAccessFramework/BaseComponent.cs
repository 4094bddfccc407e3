using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.SqlServer.Types;
using VideoOS.EventServer.GisMap.BusinessObjects;
using VideoOS.EventServer.GisMap.Environment;
using DBConnectionManager = VideoOS.EventServer.Common.Infrastructure.Repository.DBConnectionManager;
using VideoOS.GisMapSharedData;
using VideoOS.Utilities.Database;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace VideoOS.EventServer.GisMap.DB.DataAccessFramework
{
    /// <summary>
    /// Base for stored-procedure components. It keeps one shared transaction, counted by nesting
    /// depth, so that only the outermost commit or rollback reaches the database.
    /// </summary>
    public class BaseComponent : SqlResourceComponent
    {
        private const int MAXIMUM_SQL_VARIANT_SIZE = 4000;
        private const string LARGE_PROPERTY_FIELD_NAME_PREPEND_STRING = "Large_";

        private IServiceContainer _serviceContainer;
        private int _transactionCounter;

        /// <summary>
        /// The current database transaction.
        /// </summary>
        protected DatabaseTransaction Transaction { get; private set; }

        /// <summary>
        /// Base class for DB communication.
        /// </summary>
        /// <param name="serviceContainer"></param>
        /// <param name="transaction"></param>
        public BaseComponent(IServiceContainer serviceContainer, DatabaseTransaction transaction)
            : base(DBConnectionManager.SqlConnectionManager.GetSqlConnection())
        {
            _serviceContainer = serviceContainer;
            Transaction = transaction;
            // A component given an existing transaction starts at a count of one. The caller's own
            // commit or rollback is then the one that closes that transaction.
            _transactionCounter = 1;
        }

        /// <summary>
        /// Base class for DB communication.
        /// </summary>
        public BaseComponent(IServiceContainer serviceContainer)
            : base(DBConnectionManager.SqlConnectionManager.GetSqlConnection())
        {
            _serviceContainer = serviceContainer;
        }

        /// <summary>
        /// Service container.
        /// </summary>
        protected IServiceContainer ServiceContainer
        {
            get { return _serviceContainer; }
        }

        /// <summary>
        /// Flag used by framework to determine whether or not to trace debug information.
        /// </summary>
        protected override bool IsDebugEnabled
        {
            get { return false; }
        }

        /// <summary>
        /// Add log entry that database connection has been lost.
        /// </summary>
        protected override void AddLogEntryDatabaseConnectionLost()
        {
        }

        /// <summary>
        /// Log debug information.
        /// </summary>
        /// <param name="entry">Free text.</param>
        protected override void LogDebug(string entry)
        {
        }

        /// <summary>
        /// Log warning information (not critical to server operations but also not desired).
        /// </summary>
        /// <param name="entryFormat">Free text.</param>
        /// <param name="args">Variables to replace format holders with.</param>
        protected override void LogWarning(string entryFormat, params object[] args)
        {
        }

        /// <summary>
        /// Each sub-class can define its own specialized mappings.
        /// </summary>
        /// <param name="ex">the database layer exception object.</param>
        protected override void MapException(DatabaseException ex)
        {
        }

        /// <summary>
        /// Trace with free text.
        /// </summary>
        /// <param name="entry"></param>
        protected override void Trace(string entry)
        {
        }

        /// <summary>
        /// Trace with an exception.
        /// </summary>
        /// <param name="ex">Exception object.</param>
        protected override void Trace(Exception ex)
        {
        }

        /// <summary>
        /// Begin transaction on database.
        /// </summary>
        /// <param name="isolationLevel">Isolation level of transaction to perform.</param>
        protected async Task BeginTransaction(IsolationLevel isolationLevel)
        {
            // This will ensure at least one transaction is in place.
            DisposeReader();

            // Nested BeginTransaction calls reuse the open transaction and pass no new isolation
            // level down. Only the first call's level takes effect.
            if (Transaction == null)
            {
                Transaction = Connection.BeginTransaction(isolationLevel);
            }

            // Add transaction to this commands counter.
            _transactionCounter++;

            await Task.CompletedTask;
        }

        /// <summary>
        /// Commit transaction.
        /// </summary>
        protected void CommitTransaction()
        {
            // Subtract transaction from this commands counter.
            var counterResult = _transactionCounter - 1;

            //Ensure transaction counter doesn't go below zero - this is for development errors.
            if (counterResult < 0)
                throw new InvalidOperationException("Transaction counter can't be less then zero.");

            // Close any open reader.
            DisposeReader();

            // If partial transaction level is above zero, don't do anything - last caller will perform
            // the actual commit.
            if (Transaction != null && counterResult == 0)
            {
                // Dispose runs and the field is cleared even if Commit throws. A failed commit
                // therefore cannot leave a stale transaction for later calls.
                try
                {
                    Transaction.Commit();
                }
                finally
                {
                    Transaction.Dispose();
                    Transaction = null;
                }
            }

            // Update transaction counter.
            _transactionCounter = counterResult;
        }

        /// <summary>
        /// Roll back transaction.
        /// </summary>
        protected void RollbackTransaction()
        {
            // Subtract transaction from this commands counter.
            var counterResult = _transactionCounter - 1;

            // Ensure transaction counter doesn't go below zero - this is for development errors.
            if (counterResult < 0)
                throw new InvalidOperationException("Transaction counter can't be less then zero.");

            // Close any open reader.
            DisposeReader();

            // If partial transaction level is above zero, don't do anything - last caller will perform
            // the actual rollback.
            if (Transaction != null && counterResult == 0)
            {
                // Dispose runs and the field is cleared even if Rollback throws, for the same
                // reason as the commit path.
                try
                {
                    Transaction.Rollback();
                }
                finally
                {
                    Transaction.Dispose();
                    Transaction = null;
                }
            }

            // Update transaction counter.
            _transactionCounter = counterResult;
        }

        /// <summary>
        /// Utillity method to dispose of an open reader.
        /// </summary>
        protected void DisposeReader()
        {
            if (DataReader != null)
            {
                DataReader.Dispose();
                DataReader = null;
            }
        }

        /// <summary>
        /// Sorts each property into one of six table-valued parameters by the runtime type of its
        /// value. A stored procedure writes these tables, so every table is bound, even when it is
        /// empty.
        /// </summary>
        protected void BindProperties(IEnumerable<PropertyData> propertyData)
        {
            if (propertyData == null)
                throw new ArgumentNullException("propertyData");

            var stringTable = new DataTable();
            stringTable.Columns.Add("Field", typeof(string));
            stringTable.Columns.Add("Value", typeof(string));
            stringTable.Columns.Add("PropertyType", typeof(Guid));

            var doubleTable = new DataTable();
            doubleTable.Columns.Add("Field", typeof(string));
            doubleTable.Columns.Add("Value", typeof(double));
            doubleTable.Columns.Add("PropertyType", typeof(Guid));

            var intTable = new DataTable();
            intTable.Columns.Add("Field", typeof(string));
            intTable.Columns.Add("Value", typeof(int));
            intTable.Columns.Add("PropertyType", typeof(Guid));

            var boolTable = new DataTable();
            boolTable.Columns.Add("Field", typeof(string));
            boolTable.Columns.Add("Value", typeof(bool));
            boolTable.Columns.Add("PropertyType", typeof(Guid));

            var byteTable = new DataTable();
            byteTable.Columns.Add("Field", typeof(string));
            byteTable.Columns.Add("Value", typeof(byte[]));
            byteTable.Columns.Add("PropertyType", typeof(Guid));

            var largeTable = new DataTable();
            largeTable.Columns.Add("Field", typeof(string));
            largeTable.Columns.Add("LargeField", typeof(string));
            largeTable.Columns.Add("LargeValue", typeof(byte[]));
            largeTable.Columns.Add("PropertyType", typeof(Guid));

            foreach (var property in propertyData)
            {
                // Null values get no row in any table.
                if (property.Value == null)
                    continue;

                var value = property.Value as string;
                if (value != null)
                {
                    // Strings longer than 4000 characters are serialized to bytes and go to the
                    // large table. For example, a 5000-character string becomes a LargeValue row
                    // under the field "Large_" plus its name.
                    if (value.Length > MAXIMUM_SQL_VARIANT_SIZE)
                        AddLargePropertyRow(largeTable, property.Name, SerializeArray(property.Name, value), property.PropertyType);
                    else
                        AddPropertyRow(stringTable, property.Name, value, property.PropertyType);
                }
                else if (property.Value is Guid)
                {
                    // Guid values share the string table and are sent as their string form.
                    AddPropertyRow(stringTable, property.Name, property.Value, property.PropertyType);
                }
                else if (property.Value is double || property.Value is float || property.Value is decimal)
                {
                    // Float and decimal values are stored as double, so decimal precision beyond a
                    // double is lost.
                    AddPropertyRow(doubleTable, property.Name, property.Value, property.PropertyType);
                }
                else if (property.Value is int)
                {
                    AddPropertyRow(intTable, property.Name, property.Value, property.PropertyType);
                }
                else if (property.Value is bool)
                {
                    AddPropertyRow(boolTable, property.Name, property.Value, property.PropertyType);
                }
                else if (property.Value.GetType() == typeof(byte[]))
                {
                    var bytes = property.Value as byte[];
                    if (bytes.Length > MAXIMUM_SQL_VARIANT_SIZE)
                        AddLargePropertyRow(largeTable, property.Name, bytes, property.PropertyType);
                    else
                        AddPropertyRow(byteTable, property.Name, bytes, property.PropertyType);
                }
                else if (property.Value.GetType() == typeof(string[]) ||
                         property.Value.GetType() == typeof(double[]) || property.Value.GetType() == typeof(float[]) || property.Value.GetType() == typeof(decimal[]) ||
                         property.Value.GetType() == typeof(int[]) ||
                         property.Value.GetType() == typeof(bool[]))
                {
                    var bytes = SerializeArray(property.Name, property.Value);
                    if (bytes.Length > MAXIMUM_SQL_VARIANT_SIZE)
                        AddLargePropertyRow(largeTable, property.Name, bytes, property.PropertyType);
                    else
                        AddPropertyRow(byteTable, property.Name, bytes, property.PropertyType);
                }
                else
                {
                    // Unsupported value types are logged and dropped, not thrown, and the
                    // remaining properties are still bound.
                    GisMapFileLogger.Instance.Error(this, string.Format(CultureInfo.InvariantCulture, "Unable to bind parameter type for property: {0} type: {1}", property.Name, property.Value.GetType()));
                }
            }

            BindDataTable("StringProperties", stringTable);
            BindDataTable("DoubleProperties", doubleTable);
            BindDataTable("IntProperties", intTable);
            BindDataTable("BoolProperties", boolTable);
            BindDataTable("ByteArrayProperties", byteTable);
            BindDataTable("LargeProperties", largeTable);
        }

        /// <summary>
        /// Every name is bound twice: once as given, and once with the "Large_" prefix that matches
        /// how AddLargePropertyRow names large fields.
        /// </summary>
        protected void BindPropertyNames(IEnumerable<PropertyName> propertyNames)
        {
            if (propertyNames == null)
                throw new ArgumentNullException("propertyNames");

            DataTable nameTable = new DataTable();
            nameTable.Columns.Add("Name", typeof(string));

            DataTable largeNameTable = new DataTable();
            largeNameTable.Columns.Add("Name", typeof(string));

            foreach (var property in propertyNames)
            {
                DataRow nameRow = nameTable.NewRow();
                nameRow["Name"] = property.Name;
                nameTable.Rows.Add(nameRow);
                nameRow = largeNameTable.NewRow();
                nameRow["Name"] = string.Format(CultureInfo.InvariantCulture, "{0}{1}", LARGE_PROPERTY_FIELD_NAME_PREPEND_STRING, property.Name);
                largeNameTable.Rows.Add(nameRow);
            }

            BindDataTable("PropertyNames", nameTable);
            BindDataTable("LargePropertyNames", largeNameTable);
        }

        /// <summary>
        /// Binds a geography SQL object.
        /// </summary>
        /// <param name="parameterName">Name of the parameter on the stored procedure where value is used.</param>
        /// <param name="geography">The actual value/object.</param>
        /// <returns>A reference to the databaseParameter.</returns>
        protected DatabaseParameter BindGeography(string parameterName, SqlGeography geography)
        {
            return BindGeography(parameterName, geography, false);
        }

        /// <summary>
        /// Binds a geography SQL object.
        /// </summary>
        /// <param name="parameterName">Name of the parameter on the stored procedure where value is used.</param>
        /// <param name="geography">The actual value/object.</param>
        /// <param name="allowNull"> Is a null value allowed? </param>
        /// <returns>A reference to the databaseParameter.</returns>
        protected DatabaseParameter BindGeography(string parameterName, SqlGeography geography, bool allowNull)
        {
            DatabaseParameter parameter;
            // A null geography is sent as DBNull only when allowNull is true. Otherwise the null
            // goes through as the UDT value.
            if (allowNull && geography == null)
            {
                parameter = new DatabaseParameter(parameterName, DBNull.Value) { IsNullable = true };
            }
            else
            {
                parameter = new DatabaseParameter(parameterName, geography) { Value = geography };
            }
            // The UDT type name and SqlDbType.Udt are set on both paths, so the parameter keeps
            // its geography typing even when it is null.
            parameter.UdtTypeName = "Geography";
            parameter.SqlDbType = SqlDbType.Udt;
            Command.AddParameter(parameter);
            return parameter;
        }

        /// <summary>
        /// Overloads Base string bind to account for larger values.
        /// </summary>
        /// <param name="parameterName">Name of the parameter in stored procedure where value is bind (excluding @ prefix).</param>
        /// <param name="parameterValue">The value to bind to parameter.</param>
        /// <param name="allowNull">Determines if value parameter can be null</param>
        /// <returns>Database parameter</returns>
        protected DatabaseParameter BindString(string parameterName, string parameterValue, bool allowNull)
        {
            // The string parameter is NVarChar with a size of 4000, the same limit BindProperties
            // uses to split off large values.
            return BindString(parameterName, parameterValue, MAXIMUM_SQL_VARIANT_SIZE, allowNull, SqlDbType.NVarChar);
        }

        /// <summary>
        /// Adds a new row to a propert data table.
        /// </summary>
        /// <param name="dataTable"> the data table to be added to. </param>
        /// <param name="name"> the name of the property. </param>
        /// <param name="value"> the value of the property. </param>
        /// <param name="propertyType"> the property type Guid. </param>
        private static void AddPropertyRow(DataTable dataTable, string name, object value, Guid propertyType)
        {
            var row = dataTable.NewRow();
            row["Field"] = name;
            row["Value"] = value;
            row["PropertyType"] = propertyType;
            dataTable.Rows.Add(row);
        }

        /// <summary>
        /// Adds a new row to the large properties data table.
        /// </summary>
        /// <param name="largeDataTable"> the data table to be added to. </param>
        /// <param name="name"> the name of the property. </param>
        /// <param name="value"> the value of the property. </param>
        /// <param name="propertyType"> the property type Guid. </param>
        private static void AddLargePropertyRow(DataTable largeDataTable, string name, object value, Guid propertyType)
        {
            var largeRow = largeDataTable.NewRow();
            largeRow["Field"] = name;
            // This field name must match the column the reader looks up, which is "Large_" plus
            // the column name in SqlPropertyColumnBinder.
            largeRow["LargeField"] = string.Format(CultureInfo.InvariantCulture, "{0}{1}", LARGE_PROPERTY_FIELD_NAME_PREPEND_STRING, name);
            largeRow["LargeValue"] = value;
            largeRow["PropertyType"] = propertyType;
            largeDataTable.Rows.Add(largeRow);
        }

        /// <summary>
        /// Seralize an array.
        /// </summary>
        /// <param name="name"> the name of the property. </param>
        /// <param name="value"> the value of the property. </param>
        /// <returns> a byte array. </returns>
        private static byte[] SerializeArray(string name, object value)
        {
            using (var stream = new MemoryStream())
            {
                var binaryFormatter = new BinaryFormatter();
                try
                {
                    binaryFormatter.Serialize(stream, value);
                    stream.Seek(0, SeekOrigin.Begin);
                    return stream.ToArray();
                }
                catch (SerializationException e)
                {
                    GisMapFileLogger.Instance.Error("SqlPropertyComponent", string.Format(CultureInfo.InvariantCulture, "Error binding property parameter: {0} type: {1} with message: {2}", name, value.GetType(), e.Message));
                    throw;
                }
            }
        }

        protected DatabaseCommand PrepareStoredProcedureWithSchema(string storedProcedure)
        {
            return PrepareStoredProcedure(GetStoredProcedureNameWithSchema("GisMap", storedProcedure));
        }
        protected DatabaseCommand PrepareStoredProcedureWithSchema(string schema, string storedProcedure)
        {
            return PrepareStoredProcedure(GetStoredProcedureNameWithSchema(schema, storedProcedure));
        }

        /// <summary>
        /// Brackets are trimmed before the name is re-wrapped, so "[GisMap]" and "GisMap" both
        /// become "[GisMap]". Only the outer ends are trimmed; inner brackets are kept.
        /// </summary>
        private static string GetStoredProcedureNameWithSchema(string schema, string storedProcedure)
        {
            return string.Format(CultureInfo.InvariantCulture, "[{0}].[{1}]",
                                 schema.TrimStart(new[] { '[' }).TrimEnd(new[] { ']' }),
                                 storedProcedure.TrimStart(new[] { '[' }).TrimEnd(new[] { ']' }));
        }

        /// <summary>
        /// This data column binder class is shared so a mapping is in place for WCF publishers
        /// </summary>
        protected static class BrowseMapColumns
        {
            private static readonly DatabaseColumnBinder Id = new DatabaseColumnBinder("Id");
            private static readonly DatabaseColumnBinder Name = new DatabaseColumnBinder("Name");
            private static readonly DatabaseColumnBinder Note = new DatabaseColumnBinder("Note");

            /// <summary>
            /// Databind the items to the columns.
            /// </summary>
            /// <param name="reader">The database datareader.</param>
            /// <returns>The browse map.</returns>
            public static BusinessObjects.Maps.IBrowseMap Bind(DatabaseDataReader reader)
            {
                // Name and Note may be null in the row; the id is read as a Guid.
                var id = Id.GetGuid2(reader);
                var name = Name.GetString(reader, true);
                var note = Note.GetString(reader, true);

                return new BusinessObjects.Maps.BrowseMap
                {
                    Id = id,
                    Name = name,
                    Note = note
                };
            }
        }
    }
}
