/*
 * Reads one named column of a SqlDataReader as a typed value, looking up the ordinal by name once
 * and reusing it for every later read. Each type has a short overload and a long one taking
 * allowNulls and a default. GetGeographyString's short form is the only short one that allows
 * nulls. The query row classes keep one static instance per column, so the cached ordinal lasts
 * for the whole process, and every reader passed to an instance must have that column at the same
 * position. With allowNulls false, a NULL goes straight to the reader's typed getter, which
 * throws.
 */
using System;
using System.Data.SqlClient;
using VideoOS.Common.Integration;

namespace VideoOS.Management.Server.GetConfiguration
{
    internal class SqlColumnBinder
    {
        /// <summary>
        /// -1 marks an ordinal that has not been looked up yet; ordinals returned by GetOrdinal are
        /// zero or greater.
        /// </summary>
        int _column;
        string _columnName;

        internal SqlColumnBinder(string columnName)
        {
            _column = -1;
            _columnName = columnName;
        }

        private void InitColumn(SqlDataReader reader)
        {
            // After the first lookup, a later reader's column layout is never checked again. A
            // missing column name makes GetOrdinal throw IndexOutOfRangeException on that first
            // call.
            if (_column == -1)
            {
                // Initialize the column ordinal when first used.
                _column = reader.GetOrdinal(_columnName);
            }
        }

        internal DateTime GetDateTime(SqlDataReader reader)
        {
            return GetDateTime(reader, false, DateTime.MinValue);
        }

        internal DateTime GetDateTime(SqlDataReader reader, bool allowNulls, DateTime defaultValue)
        {
            InitColumn(reader);
            if (allowNulls && reader.IsDBNull(_column))
            {
                return defaultValue;
            }
            // Keeps the stored ticks and only marks the kind as Utc, so no time zone shift is
            // applied. A value with N ticks comes back with N ticks and Kind Utc.
            return new DateTime(reader.GetDateTime(_column).Ticks, DateTimeKind.Utc);
        }

        internal bool GetBoolean(SqlDataReader reader)
        {
            return GetBoolean(reader, false, false);
        }

        internal bool GetBoolean(SqlDataReader reader, bool allowNulls, bool defaultValue)
        {
            InitColumn(reader);
            if (allowNulls && reader.IsDBNull(_column))
            {
                return defaultValue;
            }
            return reader.GetBoolean(_column);
        }

        internal short GetInt16(SqlDataReader reader)
        {
            return GetInt16(reader, false, 0);
        }

        internal short GetInt16(SqlDataReader reader, bool allowNulls, short defaultValue)
        {
            InitColumn(reader);
            if (allowNulls && reader.IsDBNull(_column))
            {
                return defaultValue;
            }
            return reader.GetInt16(_column);
        }

        internal int GetInt32(SqlDataReader reader)
        {
            return GetInt32(reader, false, 0);
        }

        internal int GetInt32(SqlDataReader reader, bool allowNulls, int defaultValue)
        {
            InitColumn(reader);
            if (allowNulls && reader.IsDBNull(_column))
            {
                return defaultValue;
            }
            // SqlDataReader's typed getters do no conversion between SQL types, so the column must
            // match the method exactly. For example, a smallint column read through GetInt32
            // throws.
            return reader.GetInt32(_column);
        }

        internal long GetInt64(SqlDataReader reader)
        {
            return GetInt64(reader, false, 0);
        }

        internal long GetInt64(SqlDataReader reader, bool allowNulls, long defaultValue)
        {
            InitColumn(reader);
            if (allowNulls && reader.IsDBNull(_column))
            {
                return defaultValue;
            }
            return reader.GetInt64(_column);
        }

        internal string GetString(SqlDataReader reader)
        {
            return GetString(reader, false, null);
        }

        /// <summary>
        /// Used for nullable text columns such as Description. With allowNulls true, a NULL gives
        /// null because that is the default passed here.
        /// </summary>
        internal string GetString(SqlDataReader reader, bool allowNulls)
        {
            return GetString(reader, allowNulls, null);
        }

        internal string GetString(SqlDataReader reader, bool allowNulls, string defaultValue)
        {
            InitColumn(reader);
            if (allowNulls && reader.IsDBNull(_column))
            {
                return defaultValue;
            }
            return reader.GetString(_column);
        }

        internal string GetGeographyString(SqlDataReader reader)
        {
            // If the geography is not defined, the empty one is returned.
            return GetGeographyString(reader, true, CommonIds.GisPointEmpty);
        }

        internal string GetGeographyString(SqlDataReader reader, bool allowNulls, string defaultValue)
        {
            InitColumn(reader);
            if (allowNulls && reader.IsDBNull(_column))
            {
                return defaultValue;
            }
            return reader.GetString(_column);
        }

        internal Guid GetStringAsGuid(SqlDataReader reader)
        {
            return GetStringAsGuid(reader, false, Guid.Empty);
        }

        internal Guid GetStringAsGuid(SqlDataReader reader, bool allowNulls, Guid defaultValue)
        {
            InitColumn(reader);
            if (allowNulls && reader.IsDBNull(_column))
            {
                return defaultValue;
            }
            // The column holds text, which the Guid constructor parses. Text that is not a valid
            // Guid, such as "abc", throws FormatException.
            return new Guid(reader.GetString(_column));
        }

        internal Guid GetGuid2(SqlDataReader reader)
        {
            return GetGuid2(reader, false, Guid.Empty);
        }

        internal Guid GetGuid2(SqlDataReader reader, bool allowNulls, Guid defaultValue)
        {
            InitColumn(reader);
            if (allowNulls && reader.IsDBNull(_column))
            {
                return defaultValue;
            }
            // Reads a native uniqueidentifier column. A text column here makes GetGuid throw,
            // which is why ids stored as strings go through GetStringAsGuid.
            return reader.GetGuid(_column);
        }

        internal byte GetByte(SqlDataReader reader)
        {
            return GetByte(reader, false, 0);
        }

        internal byte GetByte(SqlDataReader reader, bool allowNulls, byte defaultValue)
        {
            InitColumn(reader);
            if (allowNulls && reader.IsDBNull(_column))
            {
                return defaultValue;
            }
            return reader.GetByte(_column);
        }

        internal double GetDouble(SqlDataReader reader)
        {
            return GetDouble(reader, false, 0.0);
        }

        internal double GetDouble(SqlDataReader reader, bool allowNulls, double defaultValue)
        {
            InitColumn(reader);
            if (allowNulls && reader.IsDBNull(_column))
            {
                return defaultValue;
            }
            return reader.GetDouble(_column);
        }
    }
}
