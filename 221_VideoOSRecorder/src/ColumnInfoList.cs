using System;
using System.Collections.ObjectModel;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Type used for events and manipulating column information.
    /// </summary>
    public class ColumnInfoList : KeyedCollection<Guid, ColumnInfo>
    {
        /// <summary>
        /// Items are keyed by ColumnId, so adding two columns with the same id throws; a null item
        /// throws here instead of yielding a key.
        /// </summary>
        protected override Guid GetKeyForItem(ColumnInfo columnInfo)
        {
            if (columnInfo == null)
            {
                throw new ArgumentNullException("columnInfo");
            }
            return columnInfo.ColumnId;
        }
    }
}
