/*
 * Sorts a collection of named property values into six typed DataTables by the exact runtime type
 * of each value, and hands each table to the inherited BindDataTable under a fixed parameter name,
 * so a command receives all properties of an item in one call. Strings and byte arrays over a size
 * limit, and serialized arrays over it, go to a separate large table whose rows also carry the
 * name with a prefix. A second method binds a list of property names, each paired with its
 * prefixed large-table name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
using VideoOS.EventServer.GisMap.BusinessObjects;

namespace VideoOS.EventServer.GisMap.DB.DataAccessFramework
{
    /// <summary>
    /// Binds item properties as table-valued parameters, grouped by value type.
    /// </summary>
    public abstract class SqlPropertyComponent : SqlResourceComponent
    {
        /// <summary>
        /// Length threshold for routing values to the large table: strings above this many
        /// characters, and byte arrays above this many bytes (raw or serialized), go there. A value
        /// of exactly 4000 still fits the regular tables.
        /// </summary>
        private const int MAXIMUM_SQL_VARIANT_SIZE = 4000;
        /// <summary>
        /// Prefix added to a property name to form its large-table name, so "Color" becomes
        /// "Large_Color". BindProperties and BindPropertyNames must build it the same way so the
        /// two sides match.
        /// </summary>
        private const string LARGE_PROPERTY_FIELD_NAME_PREPEND_STRING = "Large_";

        protected SqlPropertyComponent()
        {
        }

        protected SqlPropertyComponent(SqlConnection connection, SqlTransaction transaction)
            : base(connection, transaction)
        {
        }

        /// <summary>
        /// Appends one row to a regular table. The column names must match those created in
        /// BindProperties, or the row indexer throws.
        /// </summary>
        private static void AddPropertyRow(DataTable dataTable, string name, object value, Guid propertyType)
        {
            var dataRow = dataTable.NewRow();
            dataRow["Field"] = name;
            dataRow["Value"] = value;
            dataRow["PropertyType"] = propertyType;
            dataTable.Rows.Add(dataRow);
        }

        /// <summary>
        /// Appends one row to the large table, storing both the plain name in Field and the
        /// prefixed name built from LARGE_PROPERTY_FIELD_NAME_PREPEND_STRING in LargeField.
        /// </summary>
        private static void AddLargePropertyRow(DataTable largeDataTable, string name, object value, Guid propertyType)
        {
            var dataRow = largeDataTable.NewRow();
            dataRow["Field"] = name;
            dataRow["LargeField"] = string.Format(CultureInfo.InvariantCulture, "{0}{1}", LARGE_PROPERTY_FIELD_NAME_PREPEND_STRING, name);
            dataRow["LargeValue"] = value;
            dataRow["PropertyType"] = propertyType;
            largeDataTable.Rows.Add(dataRow);
        }

        /// <summary>
        /// Turns a value into bytes with BinaryFormatter; used for long strings and for the
        /// supported array types. On a SerializationException the property name and runtime type
        /// are logged and the exception is rethrown. One failing property therefore ends
        /// BindProperties before any table is bound.
        /// </summary>
        private static byte[] SerializeArray(string name, object value)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                var serializer = new BinaryFormatter();
                try
                {
                    serializer.Serialize(stream, value);
                    stream.Seek(0, SeekOrigin.Begin);
                    return stream.ToArray();
                }
                catch (SerializationException e)
                {
                    Interface.FileLogger.Instance.Error(nameof(SqlPropertyComponent), string.Format(CultureInfo.InvariantCulture, "Error binding property parameter: {0} type: {1} with message: {2}", name, value.GetType(), e.Message));
                    throw;
                }
            }
        }

        [SuppressMessage("Microsoft.Globalization", "CA1306:SetLocaleForDataTypes", Justification = "No need to set local on this data table")]
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "Being passed to the SqlCommand")]
        protected void BindProperties(IEnumerable<PropertyData> propertyData)
        {
            if (propertyData == null)
            {
                throw new ArgumentNullException(nameof(propertyData));
            }

            // Six tables are built, one per storage kind. Each regular table has the same Field,
            // Value, PropertyType shape and differs only in the type of its Value column.
            DataTable stringData = new DataTable();
            stringData.Columns.Add("Field", typeof(string));
            stringData.Columns.Add("Value", typeof(string));
            stringData.Columns.Add("PropertyType", typeof(Guid));

            DataTable doubleData = new DataTable();
            doubleData.Columns.Add("Field", typeof(string));
            doubleData.Columns.Add("Value", typeof(double));
            doubleData.Columns.Add("PropertyType", typeof(Guid));

            DataTable intData = new DataTable();
            intData.Columns.Add("Field", typeof(string));
            intData.Columns.Add("Value", typeof(int));
            intData.Columns.Add("PropertyType", typeof(Guid));

            DataTable boolData = new DataTable();
            boolData.Columns.Add("Field", typeof(string));
            boolData.Columns.Add("Value", typeof(bool));
            boolData.Columns.Add("PropertyType", typeof(Guid));            

            DataTable binaryData = new DataTable();
            binaryData.Columns.Add("Field", typeof(string));
            binaryData.Columns.Add("Value", typeof(byte[]));
            binaryData.Columns.Add("PropertyType", typeof(Guid));

            // The large table keeps every oversized value as bytes, whatever its original type,
            // alongside the prefixed LargeField name.
            DataTable largeData = new DataTable();
            largeData.Columns.Add("Field", typeof(string));
            largeData.Columns.Add("LargeField", typeof(string));
            largeData.Columns.Add("LargeValue", typeof(byte[]));
            largeData.Columns.Add("PropertyType", typeof(Guid));

            foreach (PropertyData currentPropertyData in propertyData)
            {
                // Properties with a null value get no row in any table and are skipped without a
                // log entry.
                if (currentPropertyData.Value != null)
                {
                    // Types are compared exactly with GetType, so a value of any other type, such
                    // as long or short, falls through to the final branch.
                    if (currentPropertyData.Value.GetType() == typeof(string))
                    {
                        var str = currentPropertyData.Value as string;

                        // A 4001-character string is serialized and placed in the large table; a
                        // string of 4000 characters goes into the string table unchanged.
                        if (str.Length > MAXIMUM_SQL_VARIANT_SIZE)
                        {
                            AddLargePropertyRow(largeData, currentPropertyData.Name, SerializeArray(currentPropertyData.Name, str),
                                currentPropertyData.PropertyType);
                        }
                        else
                        {
                            AddPropertyRow(stringData, currentPropertyData.Name, str, currentPropertyData.PropertyType);
                        }
                    }
                    else if (currentPropertyData.Value.GetType() == typeof(Guid))
                    {
                        // Guid values share the string table with strings.
                        AddPropertyRow(stringData, currentPropertyData.Name, currentPropertyData.Value, currentPropertyData.PropertyType);
                    }
                    else if (currentPropertyData.Value.GetType() == typeof(double) ||
                        currentPropertyData.Value.GetType() == typeof(float) ||
                        currentPropertyData.Value.GetType() == typeof(decimal))
                    {
                        // float and decimal values are stored in the double table alongside double
                        // values.
                        AddPropertyRow(doubleData, currentPropertyData.Name, currentPropertyData.Value, currentPropertyData.PropertyType);
                    }
                    else if (currentPropertyData.Value.GetType() == typeof(int))
                    {
                        AddPropertyRow(intData, currentPropertyData.Name, currentPropertyData.Value, currentPropertyData.PropertyType);
                    }
                    else if (currentPropertyData.Value.GetType() == typeof(bool))
                    {
                        AddPropertyRow(boolData, currentPropertyData.Name, currentPropertyData.Value, currentPropertyData.PropertyType);
                    }
                    else if (currentPropertyData.Value.GetType() == typeof(byte[]))
                    {
                        var bytes = currentPropertyData.Value as byte[];

                        // Byte arrays are compared on their raw length and stored as they are,
                        // never serialized.
                        if (bytes.Length > MAXIMUM_SQL_VARIANT_SIZE)
                        {
                            AddLargePropertyRow(largeData, currentPropertyData.Name, bytes, currentPropertyData.PropertyType);
                        }
                        else
                        {
                            AddPropertyRow(binaryData, currentPropertyData.Name, bytes, currentPropertyData.PropertyType);
                        }
                    }
                    else if (currentPropertyData.Value.GetType() == typeof(string[]) ||
                        currentPropertyData.Value.GetType() == typeof(double[]) ||
                        currentPropertyData.Value.GetType() == typeof(float[]) ||
                        currentPropertyData.Value.GetType() == typeof(decimal[]) ||
                        currentPropertyData.Value.GetType() == typeof(int[]) ||
                        currentPropertyData.Value.GetType() == typeof(bool[]))
                    {
                        // Arrays are serialized first, so the threshold applies to the serialized
                        // length, which includes formatter overhead, and not to the element count.
                        var bytes = SerializeArray(currentPropertyData.Name, currentPropertyData.Value);

                        if (bytes.Length > MAXIMUM_SQL_VARIANT_SIZE)
                        {
                            AddLargePropertyRow(largeData, currentPropertyData.Name, bytes, currentPropertyData.PropertyType);
                        }
                        else
                        {
                            AddPropertyRow(binaryData, currentPropertyData.Name, bytes, currentPropertyData.PropertyType);
                        }
                    }
                    else
                    {
                        // Values of unsupported types are logged and left out, and binding
                        // continues with the remaining properties.
                        Interface.FileLogger.Instance.Error(this, string.Format(CultureInfo.InvariantCulture, "Unable to bind parameter type for property: {0} type: {1}", currentPropertyData.Name, currentPropertyData.Value.GetType()));
                    }
                }
            }

            // All six tables are bound on every call, including any that stayed empty.
            BindDataTable("StringProperties", stringData);
            BindDataTable("DoubleProperties", doubleData);
            BindDataTable("IntProperties", intData);
            BindDataTable("BoolProperties", boolData);
            BindDataTable("ByteArrayProperties", binaryData);
            BindDataTable("LargeProperties", largeData);
        }

        [SuppressMessage("Microsoft.Globalization", "CA1306:SetLocaleForDataTypes", Justification = "No need to set local on this data table")]
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "Being passed to the SqlCommand")]
        protected void BindPropertyNames(IEnumerable<PropertyName> propertyNames)
        {
            if (propertyNames == null)
            {
                throw new ArgumentNullException(nameof(propertyNames));
            }

            // Both single-column tables receive one row per input name, in input order, so they
            // always have the same row count.
            DataTable propertyTable = new DataTable();
            propertyTable.Columns.Add("Name", typeof(string));

            DataTable largePropertyTable = new DataTable();
            largePropertyTable.Columns.Add("Name", typeof(string));

            foreach (var propertyName in propertyNames)
            {
                var dataRow = propertyTable.NewRow();
                dataRow["Name"] = propertyName.Name;
                propertyTable.Rows.Add(dataRow);

                dataRow = largePropertyTable.NewRow();
                // The large-table name is the prefix plus the plain name, which matches the
                // LargeField value written by AddLargePropertyRow.
                dataRow["Name"] = string.Format(CultureInfo.InvariantCulture, "{0}{1}", LARGE_PROPERTY_FIELD_NAME_PREPEND_STRING, propertyName.Name);
                largePropertyTable.Rows.Add(dataRow);
            }

            // Both tables are bound even when the input is empty.
            BindDataTable("PropertyNames", propertyTable);
            BindDataTable("LargePropertyNames", largePropertyTable);
        }
    }
}
