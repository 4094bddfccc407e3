using System;
using System.IO;
using System.Threading.Tasks;

namespace VideoOS.Utilities.Database
{
    /// <summary>
    /// Base class to extract a column from a data reader
    /// </summary>
    public class DatabaseColumnBinder
    {
        /// <summary>
        /// Get the column index
        /// </summary>
        protected int Column;

        /// <summary>
        /// Get the column name
        /// </summary>
        protected string ColumnName;

        /// <summary>
        /// Initializes a new instance of the <see cref="T:VideoOS.Utilities.Database.DatabaseColumnBinder" /> class.
        /// </summary>
        /// <param name="columnName">The column name to extract data from.</param>
        public DatabaseColumnBinder(string columnName)
        {
            // -1 marks the ordinal as not yet resolved; InitColumn looks it up only while it still
            // holds this value, so the first reader passed in fixes the ordinal for the life of
            // the binder.
            Column = -1;
            ColumnName = columnName;
        }

        /// <summary>
        /// Method to grab the ordinal of the column from the data name.
        /// </summary>
        /// <param name="reader"></param>
        protected void InitColumn(DatabaseDataReader reader)
        {
            // The ordinal is cached after the first lookup. A binder reused with a reader whose
            // result set orders columns differently would read the wrong column, so a binder
            // should only serve readers of the same query shape.
            if (Column == -1)
            {
                // The null check runs only on the first call. Once the ordinal is cached, a null
                // reader passes through here and fails later at the first member access instead.
                if (reader == null)
                    throw new ArgumentNullException("reader");

                // GetOrdinal throws when no column has this name, so a misspelt name shows up on
                // first use rather than at construction.
                Column = reader.GetOrdinal(ColumnName);
            }
        }

        /// <summary>
        /// GetDateTime returns DateTime type value
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        public DateTime GetDateTime(DatabaseDataReader reader)
        {
            // With allowNulls false the default is never used; DateTime.MinValue only fills the
            // parameter.
            return GetDateTime(reader, false, DateTime.MinValue);
        }

        /// <summary>
        /// GetDateTime returns DateTime type value
        /// </summary>
        /// <param name="reader">A DatabaseDataReader wrapping an SqlDataReader.</param>
        /// <param name="allowNulls">if set to <c>true</c> [allow nulls].</param>
        /// <param name="defaultValue">The value to return in case allowNulls is true and database contains DBNull value.</param>
        /// <returns></returns>
        public DateTime GetDateTime(DatabaseDataReader reader, bool allowNulls, DateTime defaultValue)
        {
            InitColumn(reader);

            // When allowNulls is false the null check is skipped, so a DBNull column makes the
            // typed getter below throw instead of returning the default.
            if (allowNulls && reader.IsDBNull(Column))
                return defaultValue;

            // The stored value carries no kind, so it is rebuilt from its raw ticks and stamped as
            // UTC without any conversion. A value stored as local time keeps the same clock
            // reading and is simply relabelled, so 10:00 local comes back as 10:00 UTC.
            return new DateTime(reader.GetDateTime(Column).Ticks, DateTimeKind.Utc);
        }

        /// <summary>
        /// GetBoolean returns bool type value
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        public bool GetBoolean(DatabaseDataReader reader)
        {
            return GetBoolean(reader, false, false);
        }

        /// <summary>
        /// GetBoolean returns bool type value
        /// </summary>
        /// <param name="reader">A DatabaseDataReader wrapping an SqlDataReader.</param>
        /// <param name="allowNulls">if set to <c>true</c> [allow nulls].</param>
        /// <param name="defaultValue">The value to return in case allowNulls is true and database contains DBNull value.</param>
        /// <returns></returns>
        public bool GetBoolean(DatabaseDataReader reader, bool allowNulls, bool defaultValue)
        {
            InitColumn(reader);

            if (allowNulls && reader.IsDBNull(Column))
                return defaultValue;

            return reader.GetBoolean(Column);
        }

        /// <summary>
        /// GetInt16 returns short type value
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        public short GetInt16(DatabaseDataReader reader)
        {
            return GetInt16(reader, false, 0);
        }

        /// <summary>
        /// GetInt16 returns short type value
        /// </summary>
        /// <param name="reader">A DatabaseDataReader wrapping an SqlDataReader.</param>
        /// <param name="allowNulls">if set to <c>true</c> [allow nulls].</param>
        /// <param name="defaultValue">The value to return in case allowNulls is true and database contains DBNull value.</param>
        /// <returns></returns>
        public short GetInt16(DatabaseDataReader reader, bool allowNulls, short defaultValue)
        {
            InitColumn(reader);

            if (allowNulls && reader.IsDBNull(Column))
                return defaultValue;

            return reader.GetInt16(Column);
        }

        /// <summary>
        /// GetInt32 returns int type value
        /// </summary>
        /// <param name="reader">A DatabaseDataReader wrapping an SqlDataReader.</param>
        /// <returns></returns>
        public int GetInt32(DatabaseDataReader reader)
        {
            return GetInt32(reader, false, 0);
        }

        /// <summary>
        /// GetInt32 returns int type value
        /// </summary>
        /// <param name="reader">A DatabaseDataReader wrapping an SqlDataReader.</param>
        /// <param name="allowNulls">if set to <c>true</c> [allow nulls].</param>
        /// <param name="defaultValue">The value to return in case allowNulls is true and database contains DBNull value.</param>
        /// <returns></returns>
        public int GetInt32(DatabaseDataReader reader, bool allowNulls, int defaultValue)
        {
            InitColumn(reader);

            if (allowNulls && reader.IsDBNull(Column))
                return defaultValue;

            return reader.GetInt32(Column);
        }

        /// <summary>
        /// GetInt64 returns long type value
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        public long GetInt64(DatabaseDataReader reader)
        {
            return GetInt64(reader, false, 0);
        }

        /// <summary>
        /// GetInt64 returns long type value
        /// </summary>
        /// <param name="reader">A DatabaseDataReader wrapping an SqlDataReader.</param>
        /// <param name="allowNulls">if set to <c>true</c> [allow nulls].</param>
        /// <param name="defaultValue">The value to return in case allowNulls is true and database contains DBNull value.</param>
        /// <returns></returns>
        public long GetInt64(DatabaseDataReader reader, bool allowNulls, long defaultValue)
        {
            InitColumn(reader);

            if (allowNulls && reader.IsDBNull(Column))
                return defaultValue;

            return reader.GetInt64(Column);
        }

        /// <summary>
        /// GetFloat returns float type value
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        public float GetFloat(DatabaseDataReader reader)
        {
            return GetFloat(reader, false, 0.0f);
        }

        /// <summary>
        /// GetFloat returns float type value
        /// </summary>
        /// <param name="reader">A DatabaseDataReader wrapping an SqlDataReader.</param>
        /// <param name="allowNulls">if set to <c>true</c> [allow nulls].</param>
        /// <param name="defaultValue">The value to return in case allowNulls is true and database contains DBNull value.</param>
        /// <returns></returns>
        public float GetFloat(DatabaseDataReader reader, bool allowNulls, float defaultValue)
        {
            InitColumn(reader);

            if (allowNulls && reader.IsDBNull(Column))
                return defaultValue;

            return reader.GetFloat(Column);
        }

        /// <summary>
        /// GetDouble returns double type value
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        public double GetDouble(DatabaseDataReader reader)
        {
            return GetDouble(reader, false, 0.0d);
        }

        /// <summary>
        /// GetDouble returns double type value
        /// </summary>
        /// <param name="reader">A DatabaseDataReader wrapping an SqlDataReader.</param>
        /// <param name="allowNulls">if set to <c>true</c> [allow nulls].</param>
        /// <param name="defaultValue">The value to return in case allowNulls is true and database contains DBNull value.</param>
        /// <returns></returns>
        public double GetDouble(DatabaseDataReader reader, bool allowNulls, double defaultValue)
        {
            InitColumn(reader);

            if (allowNulls && reader.IsDBNull(Column))
                return defaultValue;

            return reader.GetDouble(Column);
        }

        /// <summary>
        /// GetDecimal returns decimal type value
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        public decimal GetDecimal(DatabaseDataReader reader)
        {
            return GetDecimal(reader, false, 0.0M);
        }

        /// <summary>
        /// GetDecimal returns decimal type value
        /// </summary>
        /// <param name="reader">A DatabaseDataReader wrapping an SqlDataReader.</param>
        /// <param name="allowNulls">if set to <c>true</c> [allow nulls].</param>
        /// <param name="defaultValue">The value to return in case allowNulls is true and database contains DBNull value.</param>
        /// <returns></returns>
        public decimal GetDecimal(DatabaseDataReader reader, bool allowNulls, decimal defaultValue)
        {
            InitColumn(reader);

            if (allowNulls && reader.IsDBNull(Column))
                return defaultValue;

            return reader.GetDecimal(Column);
        }

        /// <summary>
        /// GetString returns string type value
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        public string GetString(DatabaseDataReader reader)
        {
            return GetString(reader, false, null);
        }

        /// <summary>
        /// GetString returns string type value
        /// </summary>
        /// <param name="reader">A DatabaseDataReader wrapping an SqlDataReader.</param>
        /// <param name="allowNulls">if set to <c>true</c> [allow nulls].</param>
        /// <returns></returns>
        public string GetString(DatabaseDataReader reader, bool allowNulls)
        {
            return GetString(reader, allowNulls, null);
        }

        /// <summary>
        /// GetString returns string type value
        /// </summary>
        /// <param name="reader">A DatabaseDataReader wrapping an SqlDataReader.</param>
        /// <param name="allowNulls">if set to <c>true</c> [allow nulls].</param>
        /// <param name="defaultValue">The value to return in case allowNulls is true and database contains DBNull value.</param>
        /// <returns></returns>
        public string GetString(DatabaseDataReader reader, bool allowNulls, string defaultValue)
        {
            InitColumn(reader);

            if (allowNulls && reader.IsDBNull(Column))
                return defaultValue;

            return reader.GetString(Column);
        }

        /// <summary>
        /// Gets the string as Guid
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        public Guid GetStringAsGuid(DatabaseDataReader reader)
        {
            return GetStringAsGuid(reader, false, Guid.Empty);
        }

        /// <summary>
        /// Gets the string as Guid.
        /// </summary>
        /// <param name="reader">A DatabaseDataReader wrapping an SqlDataReader.</param>
        /// <param name="allowNulls">if set to <c>true</c> [allow nulls].</param>
        /// <param name="defaultValue">The value to return in case allowNulls is true and database contains DBNull value.</param>
        /// <returns></returns>
        public Guid GetStringAsGuid(DatabaseDataReader reader, bool allowNulls, Guid defaultValue)
        {
            InitColumn(reader);

            if (allowNulls && reader.IsDBNull(Column))
                return defaultValue;

            // The column must hold text that the Guid constructor accepts. Malformed text throws
            // FormatException, and an empty string throws too, because only a DBNull value reaches
            // the default.
            return new Guid(reader.GetString(Column));
        }

        /// <summary>
        /// Gets the Guid
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        public Guid GetGuid2(DatabaseDataReader reader)
        {
            return GetGuid2(reader, false, Guid.Empty);
        }

        /// <summary>
        /// Gets the Guid
        /// </summary>
        /// <param name="reader">A DatabaseDataReader wrapping an SqlDataReader.</param>
        /// <param name="allowNulls">if set to <c>true</c> [allow nulls].</param>
        /// <param name="defaultValue">The value to return in case allowNulls is true and database contains DBNull value.</param>
        /// <returns></returns>
        public Guid GetGuid2(DatabaseDataReader reader, bool allowNulls, Guid defaultValue)
        {
            InitColumn(reader);

            if (allowNulls && reader.IsDBNull(Column))
                return defaultValue;

            // Reads a native uniqueidentifier column. GetStringAsGuid is for text columns and
            // GetGuid returns the text unparsed.
            return reader.GetGuid(Column);
        }

        /// <summary>
        /// GetByte returns byte type value
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        public byte GetByte(DatabaseDataReader reader)
        {
            return GetByte(reader, false, 0);
        }

        /// <summary>
        /// GetByte returns byte type value
        /// </summary>
        /// <param name="reader">A DatabaseDataReader wrapping an SqlDataReader.</param>
        /// <param name="allowNulls">if set to <c>true</c> [allow nulls].</param>
        /// <param name="defaultValue">The value to return in case allowNulls is true and database contains DBNull value.</param>
        /// <returns></returns>
        public byte GetByte(DatabaseDataReader reader, bool allowNulls, byte defaultValue)
        {
            InitColumn(reader);

            if (allowNulls && reader.IsDBNull(Column))
                return defaultValue;

            return reader.GetByte(Column);
        }

        /// <summary>
        /// Gets the byte array value from the column.  Column is expected to be varbinary.
        /// </summary>
        /// <param name="reader">A DatabaseDataReader wrapping an SqlDataReader.</param>
        /// <param name="allowNulls">if set to <c>true</c> [allow nulls].</param>
        /// <returns></returns>
        public byte[] GetBinary(DatabaseDataReader reader, bool allowNulls)
        {
            InitColumn(reader);

            if (allowNulls && reader.IsDBNull(Column))
                return null;

            // The 'as' cast yields null rather than throwing when the value is not a byte array,
            // so a DBNull read with allowNulls false also comes back as null.
            return reader[Column] as byte[];
        }

        /// <summary>
        /// GetGuid gets the string representation of a Guid.
        /// </summary>
        /// <param name="reader">A DatabaseDataReader wrapping an SqlDataReader.</param>
        /// <returns>String representation of the Guid.</returns>
        public string GetGuid(DatabaseDataReader reader)
        {
            return GetGuid(reader, false, Guid.Empty.ToString());
        }

        /// <summary>
        /// GetGuid gets the string representation of a Guid.
        /// </summary>
        /// <param name="reader">A DatabaseDataReader wrapping an SqlDataReader.</param>
        /// <param name="allowNulls">if set to <c>true</c> [allow nulls].</param>
        /// <param name="defaultValue">The value to return in case allowNulls is true and database contains DBNull value.</param>
        /// <returns>String representation of the Guid.</returns>
        public string GetGuid(DatabaseDataReader reader, bool allowNulls, string defaultValue)
        {
            InitColumn(reader);

            if (allowNulls && reader.IsDBNull(Column))
                return defaultValue;

            // Returns the raw column text without checking that it parses as a Guid. The
            // Guid.Empty text passed in by the one-argument overload is only returned when
            // allowNulls is true, which that overload never sets.
            return reader.GetString(Column);
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <param name="reader">A DatabaseDataReader wrapping an SqlDataReader.</param>
        /// <returns></returns>
        public object GetVariant(DatabaseDataReader reader)
        {
            InitColumn(reader);
            // No null handling here: a null column returns DBNull.Value rather than null.
            return reader.GetValue(Column);
        }

        /// <summary>
        /// Asynchronously gets the byte array value from the column.  Column is expected to be binary (maximum size 2gb)
        /// </summary>
        /// <param name="reader">A DatabaseDataReader wrapping an SqlDataReader.</param>
        /// <returns>A byte array holding the entire contents of the binary column from the database.</returns>
        public async Task<byte[]> GetBytesAsync(DatabaseDataReader reader)
        {
            // The null default is unused because allowNull is false; a DBNull column instead
            // reaches GetStream.
            return await GetBytesAsync(reader, false, null);
        }

        /// <summary>
        /// Asynchronously gets the byte array value from the column.  Column is expected to be binary (maximum size 2gb)
        /// </summary>
        /// <param name="reader">A DatabaseDataReader wrapping an SqlDataReader.</param>
        /// <param name="allowNull">If set to true and the database value is DBNull, then defaultValue is returned.</param>
        /// <param name="defaultValue">The value to return in case allowNull is true and database contains DBNull value.</param>
        /// <returns>A byte array holding the entire contents of the binary column from the database, or defaultValude.</returns>
        public async Task<byte[]> GetBytesAsync(DatabaseDataReader reader, bool allowNull, byte[] defaultValue)
        {
            InitColumn(reader);

            // Uses the async null check so the whole read stays asynchronous, including when the
            // reader was opened with sequential access.
            if (allowNull && await reader.IsDBNullAsync(Column))
                return defaultValue;

            // Streams the column into memory and returns the whole value as one array, so the
            // result must fit in a single byte array.
            using (MemoryStream ms = new MemoryStream())
            using (Stream s = reader.GetStream(Column))
            {
                // With sequential access the stream must be read before any later column of the
                // row; reading an earlier column afterwards fails.
                await s.CopyToAsync(ms);
                return ms.ToArray();
            }
        }
    }
}
