using System;
using System.Data.SqlClient;

namespace VideoOS.Management.Common.DataAccess
{
    /// <summary>
    /// Class to help with binding columns from a result set
    /// </summary>
    public class SqlColumnBinder
    {
        /// <summary>
        /// -1 means the ordinal has not been resolved yet. After the first read it is fixed for the
        /// lifetime of this binder.
        /// </summary>
        private int _column;
        private readonly string _columnName;

        /// <summary>
        /// Construct a new SqlColumnBinder
        /// </summary>
        /// <param name="columnName">name of column to bind to</param>
        public SqlColumnBinder(string columnName)
        {
            _column = -1;
            _columnName = columnName;
        }

        /// <summary>
        /// Initialize the column.
        /// </summary>
        /// <param name="reader">The reader to bind to</param>
        /// <remarks>The column can be passed around since the result sets generally will be the same during a single invocation of reader.Read()</remarks>
        private void InitColumn(SqlDataReader reader)
        {
            // GetOrdinal throws IndexOutOfRangeException when the name is absent. Only the first
            // reader is ever consulted. A later reader with columns in a different order is read
            // at the cached position, so use one binder per query shape.
            if (_column == -1) _column = reader.GetOrdinal(_columnName);
        }
        /// <summary>
        /// Fetch a date time value from the result set. Does not allow for null values in the database.
        /// </summary>
        /// <param name="reader">The reader that holds the result set</param>
        /// <returns></returns>
        public DateTime GetDateTime(SqlDataReader reader)
        {
            // With allowNulls false, a NULL in the column throws SqlNullValueException, and the
            // DateTime.MinValue default is never returned.
            return GetDateTime(reader, false, DateTime.MinValue);
        }

        /// <summary>
        /// Fetch a date time value from the result set. Allows for specifying a value to return if a null value is encountered.
        /// </summary>
        /// <param name="reader">The reader that holds the result set</param>
        /// <param name="allowNulls">allow null values in the database column</param>
        /// <param name="defaultValue">value to return if the database has a null value for this column</param>
        /// <returns></returns>
        public DateTime GetDateTime(SqlDataReader reader, bool allowNulls, DateTime defaultValue)
        {
            InitColumn(reader);
            // IsDBNull is checked only when allowNulls is true. Otherwise the typed getter runs
            // directly and throws on NULL.
            if (allowNulls && reader.IsDBNull(_column))
            {
                return defaultValue;
            }
            var dt = reader.GetDateTime(_column);
            // The ticks are copied unchanged and only Kind is set to Utc. No time-zone conversion
            // happens, so the column must already hold UTC.
            return new DateTime(dt.Ticks, DateTimeKind.Utc);
        }

        /// <summary>
        /// Fetch a boolean value from the result set. Does not allow for null values in the database.
        /// </summary>
        /// <param name="reader">The reader that holds the result set</param>
        /// <returns></returns>
        public bool GetBoolean(SqlDataReader reader)
        {
            return GetBoolean(reader, false, false);
        }

        /// <summary>
        /// Fetch a boolean value from the result set. Allows for specifying a value to return if a null value is encountered.
        /// </summary>
        /// <param name="reader">The reader that holds the result set</param>
        /// <param name="allowNulls">allow null values in the database column</param>
        /// <param name="defaultValue">value to return if the database has a null value for this column</param>
        /// <returns></returns>
        public bool GetBoolean(SqlDataReader reader, bool allowNulls, bool defaultValue)
        {
            InitColumn(reader);
            if (allowNulls && reader.IsDBNull(_column)) return defaultValue;
            // GetBoolean does no conversion and needs a bit column. Any other SQL type throws
            // InvalidCastException.
            return reader.GetBoolean(_column);
        }

        /// <summary>
        /// Fetch a Int16 value from the result set. Does not allow for null values in the database.
        /// </summary>
        /// <param name="reader">The reader that holds the result set</param>
        /// <returns></returns>
        public short GetInt16(SqlDataReader reader)
        {
            return GetInt16(reader, false, 0);
        }

        /// <summary>
        /// Fetch a Int16 value from the result set. Allows for specifying a value to return if a null value is encountered.
        /// </summary>
        /// <param name="reader">The reader that holds the result set</param>
        /// <param name="allowNulls">allow nulls from the database</param>
        /// <param name="defaultValue">default value to return</param>
        /// <returns></returns>
        public short GetInt16(SqlDataReader reader, bool allowNulls, short defaultValue)
        {
            InitColumn(reader);
            if (allowNulls && reader.IsDBNull(_column)) return defaultValue;
            // This needs a smallint column. SqlDataReader neither widens nor narrows, so int or
            // tinyint columns throw InvalidCastException.
            return reader.GetInt16(_column);
        }

        /// <summary>
        /// Fetch a Int32 value from the result set. Does not allow for null values in the database.
        /// </summary>
        /// <param name="reader">The reader that holds the result set</param>
        /// <returns></returns>
        public int GetInt32(SqlDataReader reader)
        {
            return GetInt32(reader, false, 0);
        }

        /// <summary>
        /// Fetch a Int32 value from the result set. Allows for specifying a value to return if a null value is encountered.
        /// </summary>
        /// <param name="reader">The reader that holds the result set</param>
        /// <param name="allowNulls">allow null values in the database column</param>
        /// <param name="defaultValue">value to return if the database has a null value for this column</param>
        /// <returns></returns>
        public int GetInt32(SqlDataReader reader, bool allowNulls, int defaultValue)
        {
            InitColumn(reader);
            if (allowNulls && reader.IsDBNull(_column)) return defaultValue;
            // This needs an int column. A bigint or smallint column throws InvalidCastException.
            return reader.GetInt32(_column);
        }

        /// <summary>
        /// Fetch a Int64 value from the result set. Does not allow for null values in the database.
        /// </summary>
        /// <param name="reader">The reader that holds the result set</param>
        /// <returns></returns>
        public long GetInt64(SqlDataReader reader)
        {
            return GetInt64(reader, false, 0);
        }

        /// <summary>
        /// Fetch a Int64 value from the result set. Allows for specifying a value to return if a null value is encountered.
        /// </summary>
        /// <param name="reader">The reader that holds the result set</param>
        /// <param name="allowNulls">allow null values in the database column</param>
        /// <param name="defaultValue">value to return if the database has a null value for this column</param>
        /// <returns></returns>
        public long GetInt64(SqlDataReader reader, bool allowNulls, long defaultValue)
        {
            InitColumn(reader);
            if (allowNulls && reader.IsDBNull(_column)) return defaultValue;
            // This needs a bigint column.
            return reader.GetInt64(_column);
        }

        internal float GetFloat(SqlDataReader reader)
        {
            return GetFloat(reader, false, 0);
        }

        internal float GetFloat(SqlDataReader reader, bool allowNulls, float defaultValue)
        {
            InitColumn(reader);
            if (allowNulls && reader.IsDBNull(_column)) return defaultValue;
            // GetFloat maps to the SQL real type. A SQL float column holds a double and must be
            // read with GetDouble.
            return reader.GetFloat(_column);
        }

        /// <summary>
        /// Fetch a Double value from the result set. Does not allow for null values in the database.
        /// </summary>
        /// <param name="reader">The reader that holds the result set</param>
        public double GetDouble(SqlDataReader reader)
        {
            return GetDouble(reader, false, 0);
        }

        /// <summary>
        /// Fetch a Double value from the result set. Allows for specifying a value to return if a null value is encountered.
        /// </summary>
        /// <param name="reader">The reader that holds the result set</param>
        /// <param name="allowNulls">allow null values in the database column</param>
        /// <param name="defaultValue">value to return if the database has a null value for this column</param>
        public double GetDouble(SqlDataReader reader, bool allowNulls, double defaultValue)
        {
            InitColumn(reader);
            if (allowNulls && reader.IsDBNull(_column)) return defaultValue;
            // This needs a SQL float column. Real or decimal columns throw InvalidCastException.
            return reader.GetDouble(_column);
        }

        /// <summary>
        /// Fetch a string value from the result set. Does not allow for null values in the database.
        /// </summary>
        /// <param name="reader">The reader that holds the result set</param>
        /// <returns></returns>
        public string GetString(SqlDataReader reader)
        {
            // The null default is never returned here, because allowNulls is false and a NULL
            // column throws.
            return GetString(reader, false, null);
        }

        /// <summary>
        /// Fetch a string value from the result set.
        /// </summary>
        /// <param name="reader">The reader that holds the result set</param>
        /// <param name="allowNulls">allow null values in the database column</param>
        /// <returns></returns>
        public string GetString(SqlDataReader reader, bool allowNulls)
        {
            // With allowNulls true, a NULL column comes back as null.
            return GetString(reader, allowNulls, null);
        }

        /// <summary>
        /// Fetch a string value from the result set. Allows for specifying a value to return if a null value is encountered.
        /// </summary>
        /// <param name="reader">The reader that holds the result set</param>
        /// <param name="allowNulls">allow null values in the database column</param>
        /// <param name="defaultValue">value to return if the database has a null value for this column</param>
        /// <returns></returns>
        public string GetString(SqlDataReader reader, bool allowNulls, string defaultValue)
        {
            InitColumn(reader);
            if (allowNulls && reader.IsDBNull(_column)) return defaultValue;
            // This needs a char, varchar, nchar or nvarchar column. Other types are not converted
            // to text.
            return reader.GetString(_column);
        }

        /// <summary>
        /// Fetch a Guid value from the result set that is formatted as a string.
        /// Does not allow for null values in the database.
        /// </summary>
        /// <param name="reader">The reader that holds the result set</param>
        /// <returns></returns>
        public Guid GetStringAsGuid(SqlDataReader reader)
        {
            return GetStringAsGuid(reader, false, Guid.Empty);
        }

        /// <summary>
        /// Fetch a Guid value from the result set that is formatted as a string.
        /// Allows for specifying a value to return if a null value is encountered.
        /// </summary>
        /// <param name="reader">The reader that holds the result set</param>
        /// <param name="allowNulls">allow null values in the database column</param>
        /// <param name="defaultValue">value to return if the database has a null value for this column</param>
        /// <returns></returns>
        public Guid GetStringAsGuid(SqlDataReader reader, bool allowNulls, Guid defaultValue)
        {
            InitColumn(reader);
            if (allowNulls && reader.IsDBNull(_column))
            {
                return defaultValue;
            }
            // The text must be in a format the Guid constructor accepts. Malformed text throws
            // FormatException, even when allowNulls is true.
            return new Guid(reader.GetString(_column));
        }

        /// <summary>
        /// Fetch a binary Guid value from the result set.
        /// Does not allow for null values in the database.
        /// </summary>
        /// <param name="reader">The reader that holds the result set</param>
        /// <returns></returns>
        public Guid GetGuid2(SqlDataReader reader)
        {
            return GetGuid2(reader, false, Guid.Empty);
        }

        /// <summary>
        /// Fetch a binary Guid value from the result set.
        /// Allows for specifying a value to return if a null value is encountered.
        /// </summary>
        /// <param name="reader">The reader that holds the result set</param>
        /// <param name="allowNulls">allow null values in the database column</param>
        /// <param name="defaultValue">value to return if the database has a null value for this column</param>
        /// <returns></returns>
        public Guid GetGuid2(SqlDataReader reader, bool allowNulls, Guid defaultValue)
        {
            InitColumn(reader);
            if (allowNulls && reader.IsDBNull(_column))
            {
                return defaultValue;
            }
            // This needs a uniqueidentifier column. A GUID stored as text must be read with
            // GetStringAsGuid instead.
            return reader.GetGuid(_column);
        }

        /// <summary>
        /// Fetch a byte value from the result set.
        /// Does not allow for null values in the database.
        /// </summary>
        /// <param name="reader">The reader that holds the result set</param>
        /// <returns></returns>
        public byte GetByte(SqlDataReader reader)
        {
            return GetByte(reader, false, 0);
        }

        /// <summary>
        /// Fetch a byte value from the result set.
        /// Allows for specifying a value to return if a null value is encountered.
        /// </summary>
        /// <param name="reader">The reader that holds the result set</param>
        /// <param name="allowNulls">allow null values in the database column</param>
        /// <param name="defaultValue">value to return if the database has a null value for this column</param>
        /// <returns></returns>
        public byte GetByte(SqlDataReader reader, bool allowNulls, byte defaultValue)
        {
            InitColumn(reader);
            if (allowNulls && reader.IsDBNull(_column))
            {
                return defaultValue;
            }
            // This needs a tinyint column, which holds 0 to 255.
            return reader.GetByte(_column);
        }
    }
}
