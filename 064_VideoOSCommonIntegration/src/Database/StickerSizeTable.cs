/*
 * Turns a sequence of StickerSize items into rows of a table-valued parameter with two columns, a
 * device GUID and a 64-bit size. The base class is given the items, the type name and the shared
 * column metadata, and SetRecord fills one record per item.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.SqlServer.Server;

namespace VideoOS.Common.Integration.Database
{
    /// <summary>
    /// Represents a Table Value Parameter (TVP) collection of instances of <see cref="StickerSize"/>.
    /// </summary>
    public class StickerSizeTable : TableValueParameterCollectionBase<StickerSize>
    {
        /// <summary>
        /// The metadata fixes the column order, with IDDevice at ordinal 0 and Size at ordinal 1;
        /// SetRecord writes by these ordinals, so reordering the columns here needs the same change
        /// there.
        /// </summary>
        private static readonly SqlMetaData[] _metadataStickerSize = new[] {
                                                                               new SqlMetaData("IDDevice", SqlDbType.UniqueIdentifier),
                                                                               new SqlMetaData("Size", SqlDbType.BigInt)                                                                           };


        /// <summary>
        /// Initializes a new instance of the <see cref="StickerSizeTable"/> class.
        /// </summary>
        /// <param name="stickerSizes">The sticker sizes.</param>
        public StickerSizeTable(IEnumerable<StickerSize> stickerSizes)
            : base(stickerSizes, "tvp_StickerSizeTable", _metadataStickerSize)
        {
        }


        /// <summary>
        /// Sets a record based on the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="record">The record.</param>
        public override void SetRecord(StickerSize value, SqlDataRecord record)
        {
            // Check 
            if (value == null)
            {
                // A null item or record fails at once with ArgumentNullException, before any
                // column of the row is written.
                throw new ArgumentNullException("value");
            }

            if (record == null)
            {
                throw new ArgumentNullException("record");
            }

            record.SetGuid(0, value.DeviceId);
            record.SetInt64(1, value.Size);
        }
    }
}
