using System;
using System.Diagnostics.CodeAnalysis;
using System.Data.Common;
using System.IO;
using System.Threading.Tasks;


namespace VideoOS.EventServer.GisMap.DB.DataAccessFramework
{
	/// <summary>
	/// This class provides strongly-typed accessors for SqlDataReaders, whether called
	/// directly or indirectly, though the bound-query mechanism.
	/// </summary>
	public class SqlColumnBinder
	{
		/// <summary>
		/// Column index of this field in a SqlDataReader.
		/// </summary>
		private int _column;

		/// <summary>
		/// Name of the column, used to find the proper column index when passed
		/// a SqlDataReader.
		/// </summary>
		private string _columnName;

        /// <summary>
        /// Creates a new ColumnBinder object that can be bound to a specific column on a
        /// SqlDataReader object.
        /// </summary>
        /// <param name="columnName">Name of the column output from the SqlDataReader that is bound to this object.</param>
        public SqlColumnBinder(string columnName)
        {
            // -1 means the ordinal is not yet resolved; it is looked up on first read.
            _column = -1;
            _columnName = columnName;
        }

        /// <summary>
        /// Initializes the _column field when passed a SqlDataReader object.
        /// </summary>
        private void InitColumn(DbDataReader reader)
        {
            // The ordinal is cached from the first reader passed in. Using the same binder with a
            // reader whose column order differs reads the wrong column, so share a binder only
            // across readers of the same result shape.
            if (_column == -1)
            {
                _column = reader.GetOrdinal(_columnName);
            }
        }

		/// <summary>
		/// Gets the ColumnName for this object. Can't set it because the columnName
		/// is used to bind this object to the SqlDataReader.
		/// </summary>
		protected string ColumnName => _columnName;

        /// <summary>
        /// Gets a Date/Time value from this field.
        /// </summary>
        /// <param name="reader">SqlDataReader containing the field to be read.</param>
        /// <returns>Date/Time value.</returns>
        public DateTime GetDateTime(DbDataReader reader)
        {
            // Without allowNull a DBNull value throws from the reader instead of returning
            // MinValue.
            return GetDateTime(reader, false, DateTime.MinValue);
        }

		/// <summary>
		/// Gets a Date/Time value from this field, substituting the specified default value as 
		/// needed.
		/// </summary>
		/// <param name="reader">SqlDataReader containing the field to be read.</param>
		/// <param name="allowNull">If true, null values are supported and treated as the defaultValue.</param>
		/// <param name="defaultValue">Value to use when a null is found in the database.</param>
		/// <returns>Date/Time value.</returns>
		public DateTime GetDateTime(DbDataReader reader, bool allowNull, DateTime defaultValue)
        {
            if (reader == null)
            {
                throw new ArgumentNullException(nameof(reader));
            }

            InitColumn(reader);

            // IsDBNull is checked only when allowNull is true; otherwise a null column throws from
            // the typed getter.
            if (allowNull && reader.IsDBNull(_column))
            {
                return defaultValue;
            }

            //  re-create the DateTime to mark its kind as Utc
            return new DateTime(reader.GetDateTime(_column).Ticks, DateTimeKind.Utc);
        }

        /// <summary>
        /// Gets a Boolean value from this field.
        /// </summary>
        /// <param name="reader">SqlDataReader containing the field to be read.</param>
        /// <returns>A Boolean value.</returns>
        public bool GetBoolean(DbDataReader reader)
        {
            // Null is not allowed here, so a DBNull column throws rather than returning false.
            return GetBoolean(reader, false, false);
        }

        /// <summary>
        /// Gets a Boolean value from this field.
        /// </summary>
        /// <param name="reader">SqlDataReader containing the field to be read.</param>
        /// <param name="allowNull">If true, null values are supported and treated as the defaultValue.</param>
        /// <param name="defaultValue">Value to use when a null is found in the database.</param>
        /// <returns>A Boolean value.</returns>
        public bool GetBoolean(DbDataReader reader, bool allowNull, bool defaultValue)
        {
            if (reader == null)
            {
                throw new ArgumentNullException(nameof(reader));
            }

            InitColumn(reader);

            if (allowNull && reader.IsDBNull(_column))
            {
                return defaultValue;
            }

            return reader.GetBoolean(_column);
        }

        /// <summary>
        /// Gets a Int16 value from this field.
        /// </summary>
        /// <param name="reader">SqlDataReader containing the field to be read.</param>
        /// <returns>An Int16 value.</returns>
        public Int16 GetInt16(DbDataReader reader)
	    {
            // Null is not allowed here, so a DBNull column throws.
            return GetInt16(reader, false, 0);
    	}

        /// <summary>
        /// Gets a Int16 value from this field.
		/// </summary>
		/// <param name="reader">SqlDataReader containing the field to be read.</param>
        /// <param name="allowNull">If true, null values are supported and treated as the defaultValue.</param>
        /// <param name="defaultValue">Value to use when a null is found in the database.</param>
        /// <returns>An Int16 value.</returns>
        public Int16 GetInt16(DbDataReader reader, bool allowNull, Int16 defaultValue)
        {
            if (reader == null)
            {
                throw new ArgumentNullException(nameof(reader));
            }

            InitColumn(reader);

            if (allowNull && reader.IsDBNull(_column))
            {
                return defaultValue;
            }

            // The reader's GetInt16 does not convert, so the column must be smallint; int or
            // tinyint throws InvalidCastException.
            return reader.GetInt16(_column);
        }

        /// <summary>
        /// Gets a Int32 value from this field.
        /// </summary>
        /// <param name="reader">SqlDataReader containing the field to be read.</param>
        /// <returns>An Int32 value.</returns>
        public Int32 GetInt32(DbDataReader reader)
        {
            // Null is not allowed here, so a DBNull column throws.
            return GetInt32(reader, false, 0);
        }

        /// <summary>
        /// Gets a Int32 value from this field.
        /// </summary>
        /// <param name="reader">SqlDataReader containing the field to be read.</param>
        /// <param name="allowNull">If true, null values are supported and treated as the defaultValue.</param>
        /// <param name="defaultValue">Value to use when a null is found in the database.</param>
        /// <returns>An Int32 value.</returns>
        public Int32 GetInt32(DbDataReader reader, bool allowNull, Int32 defaultValue)
        {
            if (reader == null)
            {
                throw new ArgumentNullException(nameof(reader));
            }

            InitColumn(reader);

            if (allowNull && reader.IsDBNull(_column))
            {
                return defaultValue;
            }

            // The column must be int; bigint or smallint throws instead of converting.
            return reader.GetInt32(_column);
        }

        /// <summary>
        /// Gets a Int64 value from this field.
        /// </summary>
        /// <param name="reader">SqlDataReader containing the field to be read.</param>
        /// <returns>An Int64 value.</returns>
        public Int64 GetInt64(DbDataReader reader)
        {
            // Null is not allowed here, so a DBNull column throws.
            return GetInt64(reader, false, 0);
        }

        /// <summary>
        /// Gets a Int64 value from this field.
        /// </summary>
        /// <param name="reader">SqlDataReader containing the field to be read.</param>
        /// <param name="allowNull">If true, null values are supported and treated as the defaultValue.</param>
        /// <param name="defaultValue">Value to use when a null is found in the database.</param>
        /// <returns>An Int64 value.</returns>
        public Int64 GetInt64(DbDataReader reader, bool allowNull, Int64 defaultValue)
        {
            if (reader == null)
            {
                throw new ArgumentNullException(nameof(reader));
            }

            InitColumn(reader);

            if (allowNull && reader.IsDBNull(_column))
            {
                return defaultValue;
            }

            // The column must be bigint; int throws instead of widening.
            return reader.GetInt64(_column);
        }

        /// <summary>
        /// Gets a String value from this field.
        /// </summary>
        /// <param name="reader">SqlDataReader containing the field to be read.</param>
        /// <returns>An String value.</returns>
        public string GetString(DbDataReader reader)
        {
            // With allowNull false, a DBNull column throws instead of returning null.
            return GetString(reader, false);
        }

        /// <summary>
        /// Gets a String value from this field.
        /// </summary>
        /// <param name="reader">SqlDataReader containing the field to be read.</param>
        /// <param name="allowNull">If true, null values are supported and treated as the defaultValue.</param>
        /// <returns>An String value.</returns>
        public string GetString(DbDataReader reader, bool allowNull)
        {
            // When null is allowed the default is null, so callers get a null string for DBNull.
            return GetString(reader, allowNull, null);
        }

        /// <summary>
        /// Gets a String value from this field.
        /// </summary>
        /// <param name="reader">SqlDataReader containing the field to be read.</param>
        /// <param name="allowNull">If true, null values are supported and treated as the defaultValue.</param>
        /// <param name="defaultValue">Value to use when a null is found in the database.</param>
        /// <returns>A String value.</returns>
        public string GetString(DbDataReader reader, bool allowNull, string defaultValue)
        {
            if (reader == null)
            {
                throw new ArgumentNullException(nameof(reader));
            }

            InitColumn(reader);

            if (allowNull && reader.IsDBNull(_column))
            {
                return defaultValue;
            }

            // The column must be a character type; other types throw instead of converting.
            return reader.GetString(_column);
        }

        /// <summary>
        /// Gets a Byte value from this field.
        /// </summary>
        /// <param name="reader">SqlDataReader containing the field to be read.</param>
        /// <returns>A Byte value.</returns>
        public Byte GetByte(DbDataReader reader)
        {
            // Null is not allowed here, so a DBNull column throws.
            return GetByte(reader, false, 0);
        }

        /// <summary>
        /// Gets a Byte value from this field.
        /// </summary>
        /// <param name="reader">SqlDataReader containing the field to be read.</param>
        /// <param name="allowNull">If true, null values are supported and treated as the defaultValue.</param>
        /// <param name="defaultValue">Value to use when a null is found in the database.</param>
        /// <returns>A Byte value.</returns>
        public Byte GetByte(DbDataReader reader, bool allowNull, Byte defaultValue)
        {
            if (reader == null)
            {
                throw new ArgumentNullException(nameof(reader));
            }

            InitColumn(reader);

            if (allowNull && reader.IsDBNull(_column))
            {
                return defaultValue;
            }

            // The column must be tinyint.
            return reader.GetByte(_column);
        }

        /// <summary>
        /// Gets a Guid value from this field.
        /// </summary>
        /// <param name="reader">SqlDataReader containing the field to be read.</param>
        /// <returns>A Guid value.</returns>
        public Guid GetUniqueIdentifier(DbDataReader reader)
        {
            // Null is not allowed here, so a DBNull column throws instead of returning Guid.Empty.
            return GetUniqueIdentifier(reader, false, Guid.Empty);
        }

        /// <summary>
        /// Gets a Guid value from this field.
        /// </summary>
        /// <param name="reader">SqlDataReader containing the field to be read.</param>
        /// <param name="allowNull">If true, null values are supported and treated as the defaultValue.</param>
        /// <param name="defaultValue">Value to use when a null is found in the database.</param>
        /// <returns>A Guid value.</returns>
        public Guid GetUniqueIdentifier(DbDataReader reader, bool allowNull, Guid defaultValue)
        {
            if (reader == null)
            {
                throw new ArgumentNullException(nameof(reader));
            }

            InitColumn(reader);

            if (allowNull && reader.IsDBNull(_column))
            {
                return defaultValue;
            }

            // The column must be uniqueidentifier.
            return reader.GetGuid(_column);
        }

        /// <summary>
        /// Gets a Float value from this field.
        /// </summary>
        /// <param name="reader">SqlDataReader containing the field to be read.</param>
        /// <returns>A Float value.</returns>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "float", Justification = "To know exactly what is returned by looking at the name")]
        public Single GetFloat(DbDataReader reader)
        {
            // Null is not allowed here, so a DBNull column throws.
            return GetFloat(reader, false, 0f);
        }

        /// <summary>
        /// Gets a Float value from this field.
        /// </summary>
        /// <param name="reader">SqlDataReader containing the field to be read.</param>
        /// <param name="allowNull">If true, null values are supported and treated as the defaultValue.</param>
        /// <param name="defaultValue">Value to use when a null is found in the database.</param>
        /// <returns>A Float value.</returns>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "float", Justification = "To know exactly what is returned by looking at the name")]
        public Single GetFloat(DbDataReader reader, bool allowNull, float defaultValue)
        {
            if (reader == null)
            {
                throw new ArgumentNullException(nameof(reader));
            }

            InitColumn(reader);

            if (allowNull && reader.IsDBNull(_column))
            {
                return defaultValue;
            }

            // The column must be SQL real; float(53) columns map to double and throw here.
            return reader.GetFloat(_column);
        }

        /// <summary>
        /// Gets a Double value from this field.
        /// </summary>
        /// <param name="reader">SqlDataReader containing the field to be read.</param>
        /// <returns>A Double value.</returns>
        public Double GetDouble(DbDataReader reader)
        {
            // Null is not allowed here, so a DBNull column throws.
            return GetDouble(reader, false, 0d);
        }

        /// <summary>
        /// Gets a Double value from this field.
        /// </summary>
        /// <param name="reader">SqlDataReader containing the field to be read.</param>
        /// <param name="allowNull">If true, null values are supported and treated as the defaultValue.</param>
        /// <param name="defaultValue">Value to use when a null is found in the database.</param>
        /// <returns>A Double value.</returns>
        public Double GetDouble(DbDataReader reader, bool allowNull, double defaultValue)
        {
            if (reader == null)
            {
                throw new ArgumentNullException(nameof(reader));
            }

            InitColumn(reader);

            if (allowNull && reader.IsDBNull(_column))
            {
                return defaultValue;
            }

            // The column must be SQL float; real columns throw here.
            return reader.GetDouble(_column);
        }

        /// <summary>
        /// Gets a sql_variant from the specified reader
        /// </summary>
        /// <param name="reader">SqlDataReader containing the field to be read.</param>
        /// <returns>An object containing the variant.</returns>
        public object GetVariant(DbDataReader reader)
        {
            // if reader is null, throw exception
            if (reader == null)
            {
                throw new ArgumentNullException(nameof(reader));
            }

            // There is no allowNull option: a null column comes back as DBNull.Value, not null, so
            // callers must test for it.
            InitColumn(reader);

            return reader.GetValue(_column);
        }

        /// <summary>
        /// Gets a byte array from the specified reader
        /// </summary>
        /// <param name="reader">SqlDataReader containing the field to be read.</param>
        /// <returns>A byte array with the field's content.</returns>
        public byte[] GetBytes(DbDataReader reader)
        {
            // With allowNull false, a DBNull column throws instead of returning null.
            return GetBytes(reader, false, null);
        }

        /// <summary>
        /// Gets a byte array from the specified reader
        /// </summary>
        /// <param name="reader">SqlDataReader containing the field to be read.</param>
        /// <param name="allowNull">If true, null values are supported and treated as the defaultValue.</param>
        /// <param name="defaultValue">Value to use when a null is found in the database.</param>
        /// <returns>A byte array with the field's content.</returns>
        public byte[] GetBytes(DbDataReader reader, bool allowNull, byte[] defaultValue)
        {
            if (reader == null)
            {
                throw new ArgumentNullException(nameof(reader));
            }

            InitColumn(reader);

            if (allowNull && reader.IsDBNull(_column))
            {
                return defaultValue;
            }

            // The column is copied through a stream into a new array, so the result does not
            // depend on the reader staying open.
            using (MemoryStream target = new MemoryStream())
            {
                using (var stream = reader.GetStream(_column))
                {
                    stream.CopyTo(target);
                    return target.ToArray();
                }
            }
        }

        /// <summary>
        /// Gets a byte array from the specified reader asynchronously
        /// </summary>
        /// <param name="reader">SqlDataReader containing the field to be read.</param>
        /// <returns>A byte array with the field's content.</returns>
        public async Task<byte[]> GetBytesAsync(DbDataReader reader)
        {
            // With allowNull false, a DBNull column throws instead of returning null.
            return await GetBytesAsync(reader, false, null);
        }

        /// <summary>
        /// Gets a byte array from the specified reader asynchronously
        /// </summary>
        /// <param name="reader">SqlDataReader containing the field to be read.</param>
        /// <param name="allowNull">If true, null values are supported and treated as the defaultValue.</param>
        /// <param name="defaultValue">Value to use when a null is found in the database.</param>
        /// <returns>A byte array with the field's content.</returns>
        public async Task<byte[]> GetBytesAsync(DbDataReader reader, bool allowNull, byte[] defaultValue)
        {
            if (reader == null)
            {
                throw new ArgumentNullException(nameof(reader));
            }

            InitColumn(reader);

            // The async null check keeps a sequential-access reader from blocking here.
            if (allowNull && await reader.IsDBNullAsync(_column))
            {
                return defaultValue;
            }

            using (MemoryStream memoryStream = new MemoryStream())
            {
                // GetStream is synchronous; only the copy runs asynchronously.
                using (System.IO.Stream stream = reader.GetStream(_column))
                {
                    await stream.CopyToAsync(memoryStream);
                    return memoryStream.ToArray();
                }
            }
         }
    }
}
