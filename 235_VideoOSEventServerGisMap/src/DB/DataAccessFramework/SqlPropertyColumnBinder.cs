using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using VideoOS.EventServer.GisMap.Environment;
using VideoOS.Utilities.Database;

namespace VideoOS.EventServer.GisMap.DB.DataAccessFramework
{
    /// <summary>
    /// Typeless property data binder, allowing reading of properties off the properties
    /// database without requiring a type known in advance.
    /// </summary>
    public class SqlPropertyColumnBinder : DatabaseColumnBinder
    {
        /// <summary>
        /// This prefix must equal the one BaseComponent uses when it writes large properties.
        /// </summary>
        private const string LARGE_PROPERTY_FIELD_NAME_PREPEND_STRING = "Large_";

        private int _largeColumn;
        private readonly string _largeColumnName;
        /// <summary>
        /// This list is also the allow-list passed to TypeFilteringBinder, so it must match the
        /// array types BaseComponent serializes.
        /// </summary>
        internal readonly Type[] DeserializationNecessaryTypes = new[] { typeof(string[]), typeof(double[]), typeof(float[]), typeof(decimal[]), typeof(int[]), typeof(bool[]) };

        /// <summary>
        /// construction.
        /// </summary>
        /// <param name="columnName"> the column name to look for. </param>
        public SqlPropertyColumnBinder(string columnName)
            : base(columnName)
        {
            _largeColumnName = string.Format(CultureInfo.InvariantCulture, "{0}{1}", LARGE_PROPERTY_FIELD_NAME_PREPEND_STRING, columnName);
            _largeColumn = -1;
        }

        /// <summary>
        /// Utility method to initialize the large column if it's not already initialized.
        /// </summary>
        /// <param name="reader"> the reader to look through. </param>
        private void InitLargeColumn(DatabaseDataReader reader)
        {
            // The ordinal is cached after the first lookup. One binder instance therefore assumes
            // every reader it sees has the same column layout.
            if (_largeColumn == -1)
            {
                _largeColumn = reader.GetOrdinal(_largeColumnName);
            }
        }

        /// <summary>
        /// Deserializes object if it's one of the legit list types.
        /// </summary>
        /// <param name="typeHint"> the type that the binary array represents. </param>
        /// <param name="value"> the object that represents the binary(byte) array. </param>
        /// <returns> a deserialized object. </returns>
        private object DeserializeArrayIfNessecary(byte[] value, Type typeHint)
        {
            // Byte arrays for other type hints are returned raw. This is also how plain byte[]
            // properties come back.
            if (DeserializationNecessaryTypes.Contains(typeHint))
            {
                using (var stream = new MemoryStream())
                {
                    stream.Write(value, 0, value.Length);
                    stream.Seek(0, SeekOrigin.Begin);
                    var binaryFormatter = new BinaryFormatter();
                    // The filter rejects any type in the stream that is not one of the listed
                    // array types, before the formatter creates it.
                    binaryFormatter.Binder = new TypeFilteringBinder(binaryFormatter.Binder, DeserializationNecessaryTypes);
                    try
                    {
                        return binaryFormatter.Deserialize(stream);
                    }
                    catch (SerializationException e)
                    {
                        GisMapFileLogger.Instance.Error("SqlPropertyColumnBinder", string.Format(CultureInfo.InvariantCulture, "Error deserializing property: {0} type: {1} with message: {2}", ColumnName, typeHint, e.Message));
                        throw;
                    }
                }
            }

            return value;
        }

        /// <summary>
        /// Returns the matching normal property if it can ( not large ).
        /// </summary>
        /// <param name="reader"> the reader to fetch the property from. </param>
        /// <param name="typeHint"> the expected type. </param>
        /// <returns> the object that was retrieved. </returns>
        public object GetNormalProperty(DatabaseDataReader reader, Type typeHint)
        {
            if (reader == null)
                throw new ArgumentNullException("reader");

            // This reads the normal column named by the binder; large values are read from the
            // "Large_" column instead.
            object value = GetVariant(reader);
            if (value is DBNull)
            {
                // Work around framework bug where it returns a dbnull from GetVariant.
                return null;
            }

            if (value != null && value.GetType() == typeof(byte[]))
            {
                return DeserializeArrayIfNessecary((byte[])value, typeHint);
            }

            return value;
        }

        /// <summary>
        /// Returns the matching large property if it exist.
        /// </summary>
        /// <param name="reader"> the database reader to retrieve from. </param>
        /// <param name="typeHint"> the hint as to what type it is. </param>
        /// <returns> the object. </returns>
        public object GetLargeProperty(DatabaseDataReader reader, Type typeHint)
        {
            if (reader == null)
                throw new ArgumentNullException("reader");

            // Lazy initialization of large column.
            InitLargeColumn(reader);

            object value = reader.GetValue(_largeColumn);
            if (value is DBNull)
            {
                return null;
            }

            if (value != null && value.GetType() == typeof(byte[]))
            {
                return DeserializeArrayIfNessecary((byte[])value, typeHint);
            }

            return value;
        }

        /// <summary>
        /// Test both for properties and if it finds one, returns the first one found.
        /// </summary>
        /// <param name="reader"> the reader to be read from. </param>
        /// <param name="typeHint"> the type that the property is supposed to be. </param>
        /// <returns> the found property. </returns>
        public object GetProperty(DatabaseDataReader reader, Type typeHint)
        {
            if (reader == null)
                throw new ArgumentNullException("reader");

            // A null from the normal column makes the large column be tried next. A value stored
            // as null in both columns therefore yields null.
            object value = GetNormalProperty(reader, typeHint);
            if (value != null)
            {
                return value;
            }

            return GetLargeProperty(reader, typeHint);
        }
    }
}
