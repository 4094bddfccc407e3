/*
 * Sends a sequence of strings as a one-column table-valued parameter, choosing an NVARCHAR or
 * VARCHAR column and the matching type name at construction. The two shorter constructors chain
 * down to the four-argument one, defaulting to NVARCHAR, no null replacement and int.MaxValue as
 * the length limit. Each value is then cut to that limit and written to column 0, and the stored
 * null flag picks which helper writes it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.SqlServer.Server;

namespace VideoOS.Common.Integration.Database
{
    /// <summary>
    /// Represents a Table Value Parameter (TVP) collection of instances of <see cref="String"/>.
    /// </summary>
    public class StringTable : TableValueParameterCollectionBase<string>
    {
        /// <summary>
        /// A length of -1 in SqlMetaData means MAX, so the column is NVARCHAR(MAX) or VARCHAR(MAX)
        /// and imposes no length of its own; any limit comes from _maxLength.
        /// </summary>
        private static readonly SqlMetaData[] _metadataNvarchar = new[] {
                                                                            new SqlMetaData("Data", SqlDbType.NVarChar, -1)                                                                           };
        private static readonly SqlMetaData[] _metadataVarchar = new[] {
                                                                           new SqlMetaData("Data", SqlDbType.VarChar, -1)                                                                          };

        /// <summary>
        /// Set once in the constructor and read for every row; the default of int.MaxValue means
        /// truncation never happens, since no string can be longer.
        /// </summary>
        private int _maxLength;
        private bool _treatNullAsEmpty;


        /// <summary>
        /// Initializes a new instance of the <see cref="StringTable"/> class.
        /// </summary>
        /// <param name="strings">The strings.</param>
        public StringTable(IEnumerable<string> strings)
            : this(strings, false, int.MaxValue)
        {
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="StringTable"/> class.
        /// </summary>
        /// <param name="strings">The strings.</param>
        /// <param name="treatNullAsEmpty">if set to <c>true</c> all null strings will be treated as string.Empty.</param>
        /// <param name="maxLength">The max length.</param>
        public StringTable(IEnumerable<string> strings, bool treatNullAsEmpty, int maxLength)
            : this(strings, treatNullAsEmpty, maxLength, true)
        {
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="StringTable"/> class.
        /// </summary>
        /// <param name="strings">The strings.</param>
        /// <param name="treatNullAsEmpty">if set to <c>true</c> all null strings will be treated as string.Empty.</param>
        /// <param name="maxLength">The max length.</param>
        /// <param name="isNvarchar">if set to <c>true</c> and NVARCHAR type will be used, if set to <c>false</c> a VARCHAR type will be used.</param>
        public StringTable(IEnumerable<string> strings, bool treatNullAsEmpty, int maxLength, bool isNvarchar)
            : base(strings, isNvarchar ? "tvp_StringTableNvarchar" : "tvp_StringTableVarchar", isNvarchar ? _metadataNvarchar : _metadataVarchar, false)
        {
            _treatNullAsEmpty = treatNullAsEmpty;
            _maxLength = maxLength;
        }


        /// <summary>
        /// Sets a record based on the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="record">The record.</param>
        public override void SetRecord(string value, SqlDataRecord record)
        {
            // Truncate the value if needed
            if (!string.IsNullOrEmpty(value) && value.Length > _maxLength)
            {
                // Example: with _maxLength 3, "abcdef" becomes "abc"; null and empty skip this
                // step because of the IsNullOrEmpty check, so a null still reaches the branch
                // below as null.
                value = value.Substring(0, _maxLength);
            }
            // Truncation runs first, so whichever helper is chosen always receives a string no
            // longer than _maxLength.
            if (_treatNullAsEmpty)
            {
                this.SetNullableStringAsEmpty(record, 0, value);
            }
            else
            {
                this.SetNullableString(record, 0, value);
            }
        }
    }
}
