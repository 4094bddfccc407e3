using System;

namespace VideoOS.Platform.Data
{
    /// <summary>
    /// Modified and (or) deleted metadata event 
    /// </summary>
    public class MetadataSupplierMetadataInvalidatedEventArgs : EventArgs
    {
        /// <summary>
        /// Invalid data start time 
        /// </summary>
        public DateTime InvalidDataDateTime { get; internal set; }

        /// <summary>
        /// Only the start time of the invalid range is carried, with no end time.
        /// </summary>
        internal MetadataSupplierMetadataInvalidatedEventArgs(DateTime invalidDataDateTime)
        {
            InvalidDataDateTime = invalidDataDateTime;
        }
    }
}
