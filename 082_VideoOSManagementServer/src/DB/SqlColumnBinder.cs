/*
 * Reads typed values for one named column from a DbDataReader result. The column's ordinal is
 * looked up by name on the first read and kept in _column, so later rows and later readers reuse
 * it without another lookup. Because of that, one binder suits only results whose column order
 * matches the first reader it saw. Each getter has a short overload that disallows nulls and a
 * full overload taking allowNulls and a default. When nulls are allowed, a NULL returns the
 * default; otherwise the reader's own typed getter receives the column.
 */
using System;
using System.Data.Common;
using System.Linq;
using System.Text;
using VideoOS.Management.Common;
using VideoOS.Common.Integration;
using System.Security.Cryptography;

namespace VideoOS.Management.Server.DB
{
    /// <summary>
    /// This class contains code used to read column values from a SqlDataReader
    /// </summary>
    internal class SqlColumnBinder
    {
        /// <summary>
        /// Cached ordinal of the column; -1 means it has not been resolved yet.
        /// </summary>
        private int _column;
        private string _columnName;

        /// <summary>
        /// Create a binder to access a particular field in a Sql result.
        /// </summary>
        /// <param name="columnName">
        /// Name of column in a Sql result (optionally including leading table reference).
        /// </param>
        public SqlColumnBinder(string columnName)
        {
            // -1 marks the ordinal as unresolved, so the first getter call resolves it by name.
            _column = -1;
            _columnName = columnName;
        }

        private void InitColumn(DbDataReader reader)
        {
            // GetOrdinal runs only once per binder, and any column name the reader does not know
            // fails here on that first read.
            if (_column == -1)
                _column = reader.GetOrdinal(_columnName);
        }

        public DateTime GetDateTime(DbDataReader reader)
        {
            // allowNulls is false here, so DateTime.MinValue is never returned, and a NULL reaches
            // reader.GetDateTime unchecked.
            return GetDateTime(reader, false, DateTime.MinValue);
        }

        public DateTime GetDateTime(DbDataReader reader, bool allowNulls, DateTime defaultValue)
        {
            InitColumn(reader);

            // allowNulls is tested first, so IsDBNull is called only when the caller has opted
            // into defaults.
            if (allowNulls && reader.IsDBNull(_column))
                return defaultValue;

            // Rebuilding from Ticks keeps the stored clock value and only marks it Utc. For
            // example, a stored 12:00 becomes 12:00 UTC with no offset applied.
            return new DateTime(reader.GetDateTime(_column).Ticks, DateTimeKind.Utc);
        }

        public bool GetBoolean(DbDataReader reader)
        {
            return GetBoolean(reader, false, false);
        }

        public bool GetBoolean(DbDataReader reader, bool allowNulls, bool defaultValue)
        {
            InitColumn(reader);

            if (allowNulls && reader.IsDBNull(_column))
                return defaultValue;

            return reader.GetBoolean(_column);
        }

        public short GetInt16(DbDataReader reader)
        {
            return GetInt16(reader, false, 0);
        }

        public short GetInt16(DbDataReader reader, bool allowNulls, short defaultValue)
        {
            InitColumn(reader);

            if (allowNulls && reader.IsDBNull(_column))
                return defaultValue;

            return reader.GetInt16(_column);
        }

        public int GetInt32(DbDataReader reader)
        {
            return GetInt32(reader, false, 0);
        }

        public int GetInt32(DbDataReader reader, bool allowNulls, int defaultValue)
        {
            InitColumn(reader);

            if (allowNulls && reader.IsDBNull(_column))
                return defaultValue;

            return reader.GetInt32(_column);
        }

        public long GetInt64(DbDataReader reader)
        {
            return GetInt64(reader, false, 0);
        }

        public long GetInt64(DbDataReader reader, bool allowNulls, long defaultValue)
        {
            InitColumn(reader);

            if (allowNulls && reader.IsDBNull(_column))
                return defaultValue;

            return reader.GetInt64(_column);
        }

        public decimal GetDecimal(DbDataReader reader)
        {
            return GetDecimal(reader, false, 0);
        }

        public decimal GetDecimal(DbDataReader reader, bool allowNulls, decimal defaultValue)
        {
            InitColumn(reader);

            if (allowNulls && reader.IsDBNull(_column))
                return defaultValue;

            return reader.GetDecimal(_column);
        }

        public string GetString(DbDataReader reader)
        {
            return GetString(reader, false);
        }

        public string GetString(DbDataReader reader, bool allowNulls)
        {
            // The default passed is null, so a NULL column gives a null string when allowNulls is
            // true.
            return GetString(reader, allowNulls, null);
        }

        public string GetString(DbDataReader reader, bool allowNulls, string defaultValue)
        {
            InitColumn(reader);

            if (allowNulls && reader.IsDBNull(_column))
                return defaultValue;

            return reader.GetString(_column);
        }

        /// <summary>
        /// Nulls are allowed here, so a NULL in the column returns this default value.
        /// </summary>
        public string GetGeographyString(DbDataReader reader)
        {
            // If the geography is not defined, the empty one is returned 
            return GetGeographyString(reader, true, CommonIds.GisPointEmpty);
        }

        public string GetGeographyString(DbDataReader reader, bool allowNulls, string defaultValue)
        {
            InitColumn(reader);

            if (allowNulls && reader.IsDBNull(_column))
                return defaultValue;

            return reader.GetString(_column);
        }

        public string GetGuid(DbDataReader reader)
        {
            // The short form passes allowNulls as false, so the Guid.Empty text is never returned
            // from here.
            return GetGuid(reader, false, Guid.Empty.ToString());
        }

        public string GetGuid(DbDataReader reader, bool allowNulls, string defaultValue)
        {
            InitColumn(reader);

            if (allowNulls && reader.IsDBNull(_column))
                return defaultValue;

            // The value is read as text with GetString, and the caller receives a string rather
            // than a Guid.
            return reader.GetString(_column);
        }

        public byte GetByte(DbDataReader reader)
        {
            return GetByte(reader, false, 0);
        }

        public byte GetByte(DbDataReader reader, bool allowNulls, byte defaultValue)
        {
            InitColumn(reader);

            if (allowNulls && reader.IsDBNull(_column))
                return defaultValue;

            return reader.GetByte(_column);
        }

        public Guid GetUniqueidentifier(DbDataReader reader)
        {
            return GetUniqueidentifier(reader, false, Guid.Empty);
        }

        public Guid GetUniqueidentifier(DbDataReader reader, bool allowNulls, Guid defaultValue)
        {
            InitColumn(reader);

            if (allowNulls && reader.IsDBNull(_column))
                return defaultValue;

            // This getter reads the column with GetGuid and returns a Guid value, unlike GetGuid
            // above, which returns a string.
            return reader.GetGuid(_column);
        }

        public float GetFloat(DbDataReader reader)
        {
            return GetFloat(reader, false, 0.0f);
        }

        public float GetFloat(DbDataReader reader, bool allowNulls, float defaultValue)
        {
            InitColumn(reader);

            if (allowNulls && reader.IsDBNull(_column))
                return defaultValue;

            return reader.GetFloat(_column);
        }

        public double GetDouble(DbDataReader reader)
        {
            return GetDouble(reader, false, 0.0);
        }

        public double GetDouble(DbDataReader reader, bool allowNulls, double defaultValue)
        {
            InitColumn(reader);

            if (allowNulls && reader.IsDBNull(_column))
                return defaultValue;

            return reader.GetDouble(_column);
        }

        public byte[] GetBinary(DbDataReader reader, bool allowNulls)
        {
            // The ordinal is still resolved here because IsDBNull needs it, even though the value
            // itself is fetched by name below.
            InitColumn(reader);

            if (allowNulls && reader.IsDBNull(_column))
                return null;
            // The value is read through the name indexer rather than the cached ordinal. The "as"
            // cast yields null for any value that is not a byte array, including DBNull when
            // allowNulls is false.
            return reader[_columnName] as byte[];
        }
    }
}
