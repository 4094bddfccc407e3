/*
 * Reads typed values from one named column of SqlDataReader rows. The column's ordinal is looked
 * up by name on first use and then cached. Each type has two overloads. The short overload does
 * not allow nulls and hands the column straight to the reader's typed getter. The long overload
 * returns the caller's default when `allowNulls` is set and the field is DBNull. Date values come
 * back stamped as UTC.
 */
using System;
using System.Data.SqlClient;

namespace VideoOS.Server
{
	internal class SqlColumnBinder
	{
		/// <summary>
		/// Ordinal of the column, or -1 until InitColumn first resolves it.
		/// </summary>
		private int		_column;
		private string	_columnName;

		internal SqlColumnBinder(string columnName)
		{
			_column = -1;
			_columnName = columnName;
		}

		/// <summary>
		/// Resolves the ordinal only once. Later calls reuse it even when a different reader is
		/// passed in, so one instance fits only result sets that share the same column layout.
		/// </summary>
		private void InitColumn(SqlDataReader reader)
		{
			if (_column == -1)
			{
				_column = reader.GetOrdinal(_columnName);
			}
		}

		internal DateTime GetDateTime(SqlDataReader reader)
		{
			return GetDateTime(reader, false, DateTime.MinValue);
		}

		/// <summary>
		/// The ticks are copied unchanged and only the kind is set, with no time-zone conversion.
		/// For example, a stored 10:00 comes back as 10:00 with Kind Utc.
		/// </summary>
		internal DateTime GetDateTime(SqlDataReader reader, bool allowNulls, DateTime defaultValue)
		{
			InitColumn(reader);

			// When `allowNulls` is false, IsDBNull is not checked, so a null field is left to the
			// reader's typed getter.
			if (allowNulls && reader.IsDBNull(_column))
			{
				return defaultValue;
			}

			// We store as Utc, so force Utc kind and return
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

		internal Int16 GetInt16(SqlDataReader reader)
		{
			return GetInt16(reader, false, 0);
		}

		internal Int16 GetInt16(SqlDataReader reader, bool allowNulls, Int16 defaultValue)
		{
			InitColumn(reader);

			if (allowNulls && reader.IsDBNull(_column))
			{
				return defaultValue;
			}

			return reader.GetInt16(_column);
		}

		internal Int32 GetInt32(SqlDataReader reader)
		{
			return GetInt32(reader, false, 0);
		}

		internal Int32 GetInt32(SqlDataReader reader, bool allowNulls, Int32 defaultValue)
		{
			InitColumn(reader);

			if (allowNulls && reader.IsDBNull(_column))
			{
				return defaultValue;
			}

			return reader.GetInt32(_column);
		}

		internal Int64 GetInt64(SqlDataReader reader)
		{
			return GetInt64(reader, false, 0);
		}

		internal Int64 GetInt64(SqlDataReader reader, bool allowNulls, Int64 defaultValue)
		{
			InitColumn(reader);

			if (allowNulls && reader.IsDBNull(_column))
			{
				return defaultValue;
			}

			return reader.GetInt64(_column);
		}

		internal String GetString(SqlDataReader reader)
		{
			// `allowNulls` is false here, so the null default is never returned.
			return GetString(reader, false, null);
		}

		internal String GetString(SqlDataReader reader, bool allowNulls)
		{
			return GetString(reader, allowNulls, null);
		}


		internal String GetString(SqlDataReader reader, bool allowNulls, String defaultValue)
		{
			InitColumn(reader);

			if ( allowNulls && reader.IsDBNull(_column))
			{
				return defaultValue;
			}

			return reader.GetString(_column);
		}

		internal Guid GetStringAsGuid(SqlDataReader reader)
		{
			return GetStringAsGuid(reader, false, Guid.Empty);
		}

		/// <summary>
		/// Parses the column text with the Guid(string) constructor, so the text must be in a
		/// format that constructor accepts.
		/// </summary>
		internal Guid GetStringAsGuid(SqlDataReader reader, bool allowNulls, Guid defaultValue)
		{
			InitColumn(reader);

			if (allowNulls && reader.IsDBNull(_column))
			{
				return defaultValue;
			}
			return new Guid(reader.GetString(_column));
		}

		/// <summary>
		/// Reads a native uniqueidentifier column through GetGuid, unlike GetStringAsGuid, which
		/// parses text.
		/// </summary>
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

			return reader.GetGuid(_column);
		}

		internal Byte GetByte(SqlDataReader reader)
		{
			return GetByte(reader, false, 0);
		}

		internal Byte GetByte(SqlDataReader reader, bool allowNulls, Byte defaultValue)
		{
			InitColumn(reader);

			if (allowNulls && reader.IsDBNull(_column))
			{
				return defaultValue;
			}

			return reader.GetByte(_column);
		}
	}
}
